/*
 * Plays the game's music, alert sounds and a clip loaded from a URL through one AudioSource per
 * channel. Start adds these sources to the object, so every other method relies on Start having
 * run. Each channel's volume is a nominal level times a shared sound or music option, applied by
 * SetVolumeToAll. Music volume can fade to a new level over one second, driven from Update. A
 * loaded clip, once ready and requested, is replayed with a three-second gap after each play.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sound : MonoBehaviour
{
    public float     debF1, debF2;
    float t, tLoadClip;
    float VolNew, VolPrev;
    bool trans;

    public bool playLoadClip, playLoadClipPause;
    WWW www;
    public AudioSource sMusic, sDanger, sScaner, sScaner2, sTimer, sMissileTreck, sLoadedClip;   
    public AudioClip cMusic, cDanger, cScaner, cScaner2, cTimer, cLoadedClip;

    /// <summary>
    /// Set only by the first instance whose Start runs.
    /// </summary>
    public static Sound s;

    /// <summary>
    /// Opt values are user settings, Nom values per-channel levels, and Cur values their products
    /// stored by SetVolumeToAll.
    /// </summary>
    public static float     vSoundsOpt = 0.5f;
    public static float     vDangerNom = 1.0f;
    public static float     vScanerNom = 0.25f;
    public static float     vScaner2Nom = 1.0f;
    public static float     vTimerNom = 1.0f;
    public static float     vMissileTreckNom = 0.2f;
    public static float     vLoadedClipNom = 1.0f;

    public static float     vDangerCur = 1.0f;
    public static float     vScanerCur = 0.25f;
    public static float     vScaner2Cur = 1.0f;
    public static float     vTimerCur = 1.0f;
    public static float     vMissileTreckCur = 1.0f;
    public static float     vLoadedClipCur = 1.0f;

    public static float vMusicOpt = 0.75f;
    public static float vMusicNom = 1.0f;
    public static float vMusicCur = 1.0f;

    void Awake()
    {
    }
    void Start()
    {
        if (s == null)
        {
            s = this;
        }

        // The music and scanner channels loop; the others play once.
        sMusic = gameObject.AddComponent<AudioSource>(); sMusic.playOnAwake = false; sMusic.loop = true; sMusic.clip = cMusic;
        sDanger = gameObject.AddComponent<AudioSource>(); sDanger.playOnAwake = false; sDanger.clip = cDanger;
        sScaner = gameObject.AddComponent<AudioSource>(); sScaner.playOnAwake = false; sScaner.loop = true; sScaner.clip = cScaner;
        sScaner2 = gameObject.AddComponent<AudioSource>(); sScaner2.playOnAwake = false; sScaner2.loop = false; sScaner2.clip = cScaner2;
        sTimer = gameObject.AddComponent<AudioSource>(); sTimer.playOnAwake = false; sTimer.clip = cTimer;
        // The missile channel reuses the timer clip, played three times faster.
        sMissileTreck = gameObject.AddComponent<AudioSource>(); sMissileTreck.playOnAwake = false; sMissileTreck.clip = cTimer; sMissileTreck.pitch = 3.0f;
        sLoadedClip = gameObject.AddComponent<AudioSource>(); sLoadedClip.playOnAwake = false;
    }
    void Update()
    {
        debF1 = vSoundsOpt; debF2 = vMusicOpt;
        if (trans) MusicVolumeTransition();

        // When the loaded clip has stopped, the first frame starts a three-second pause and a
        // later frame plays it again, so it repeats with gaps until StopLoadClip.
        if (playLoadClip && cLoadedClip != null && cLoadedClip.isReadyToPlay)
            if (!sLoadedClip.isPlaying)
                if (!playLoadClipPause)
                {
                    tLoadClip = Time.time + 3.0f; playLoadClipPause = true;
                }
                else if (tLoadClip < Time.time) { playLoadClipPause = false; sLoadedClip.Play(); }
    }
    public void SetVolumeToAll()
    {
        // For example, scanner volume is 0.25 × 0.5 = 0.125 with the default options.
        vMusicCur = vMusicNom * vMusicOpt; sMusic.volume = vMusicCur;
        vDangerCur = vDangerNom * vSoundsOpt; sDanger.volume = vDangerCur;
        vScanerCur = vScanerNom * vSoundsOpt; sScaner.volume = vScanerCur;
        vScaner2Cur = vScaner2Nom * vSoundsOpt; sScaner2.volume = vScaner2Cur;
        vTimerCur = vTimerNom * vSoundsOpt; sTimer.volume = vTimerCur;
        vLoadedClipCur = vLoadedClipNom * vSoundsOpt; sLoadedClip.volume = vLoadedClipCur;
        vMissileTreckCur = vMissileTreckNom * vSoundsOpt; sMissileTreck.volume = vMissileTreckCur;

    }
    public void AllStop()
    {
        sMusic.Stop(); sDanger.Stop(); sScaner.Stop(); sScaner2.Stop(); sTimer.Stop(); sLoadedClip.Stop(); sMissileTreck.Stop();
    }

    public void SetVolume(AudioSource as_, float v_)
    {
    }
    public void SetMusicVolume(float v_)
    {
        // The target is scaled by the music option, e.g. SetMusicVolume(1) with vMusicOpt 0.75
        // fades toward 0.75, starting from the singleton's current music volume.
        trans = true; VolNew = v_ * vMusicOpt; VolPrev = s.sMusic.volume; t = Time.time;
    }
    void MusicVolumeTransition()
    {
        if (Time.time - t < 1.0f)
        {
            // Elapsed seconds serve directly as the lerp factor, so half a second in the volume is
            // halfway to the target.
            sMusic.volume = Mathf.Lerp(VolPrev, VolNew, Time.time - t);
        }
        else { sMusic.volume = VolNew; trans = false; }
    }
    public void LoadClip(string _url)
    {
        www = new WWW(_url);
        // Asks for a WAV, not 3D and not streamed; the clip may not be ready yet, which Update and
        // PlayLoadClip check.
        cLoadedClip = www.GetAudioClip(false, false, AudioType.WAV);
        sLoadedClip.clip = cLoadedClip;

    }
    public void PlayLoadClip()
    {
        playLoadClip = true;
        // If the clip is not ready yet, Update starts it after it loads and the three-second pause
        // passes.
        if (cLoadedClip != null && cLoadedClip.isReadyToPlay)
            sLoadedClip.Play();
    }
    public void StopLoadClip()
    {
        playLoadClip = false;
        sLoadedClip.Stop();
    }
}
