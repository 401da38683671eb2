/*
 * Options screen: sliders set and save music and sound volume, a tap sets the aiming offset, and a
 * pair of toggles sets p.TextOTO. Every change is saved at once with sFile.SaveOptions.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Sc_12_options : MonoBehaviour, IPointerUpHandler {
	public	int		debI;
	public	Vector3	debV;

	public	Transform	tSight;
	public	GameObject	oFinger;
	public	Slider	music;
	public	Slider	sound;
	public	Text	tTimer;
	public	Text	tShots;
	public	Text	tPlay;
	public	Text	tNews;
	public	Text	tMusic;
	public	Text	tSound;
	public	Text	tComments;
	public	Toggle[]	TextOTO;
	public	bool		toggleTrig;

	//----------------------------
	void Start () {
		Camera.main.orthographicSize	= p.CameraSize;
		music.value		= Sound.vMusicOpt;
		sound.value		= Sound.vSoundsOpt;
		// The finger marker sits at the sight minus the saved offset, the inverse of OnPointerUp.
		// With the sight at (0,2) and a tap at (0.5,1) the offset is (-0.5,1), and the marker
		// returns to (0.5,1).
		oFinger.transform.position	= tSight.position - new Vector3(p.SightOffset.x, p.SightOffset.y, 0f);
		tTimer.text		= g.s.Label(LabelId.ShotTimer);
		tShots.text		= g.s.Label(LabelId.NumberOfShots);
		tPlay.text		= g.s.Label(LabelId.Play);
		tNews.text		= g.s.Label(LabelId.News);
		tMusic.text		= g.s.Label(LabelId.Music);
		tSound.text		= g.s.Label(LabelId.Sounds);
		tComments.text	= g.s.Label(LabelId.Comments);
		// Toggle 0 stands for TextOTO 1 and toggle 1 for TextOTO 0, matching OnToggleTextOTO.
		TextOTO[0].isOn	= p.TextOTO == 1;
		TextOTO[1].isOn	= p.TextOTO == 0;
	}
	
	//----------------------------
	void Update () {
	}

	//----------------------------
	public	void	OnVolumeMusic() {
		Sound.vMusicOpt	= music.value;
		Sound.s.SetVolumeToAll();
		sFile.SaveOptions();
	}

	//----------------------------
	public	void	OnVolumeSound() {
		Sound.vSoundsOpt	= sound.value;
		Sound.s.SetVolumeToAll();
		sFile.SaveOptions();
	}

	//----------------------------
	public	void OnPointerUp (PointerEventData eventData) {
		// z=100 is the distance from the camera used to turn the screen point into a world point.
		Vector3	sight	= Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100f));
		debV	= sight;
		oFinger.transform.position	= sight;
		p.SightOffset.x	= tSight.position.x - sight.x;
		p.SightOffset.y	= tSight.position.y - sight.y;
		sFile.SaveOptions();
	}

	//----------------------------
	public	void OnToggleTextOTO(int i) {
		// Forces exclusive selection of the two toggles: i=0 stores 1 and i=1 stores 0.
		TextOTO[i].isOn		= true;
		TextOTO[(i+1)%2].isOn	= false;
		p.TextOTO			= (i+1)%2;
		sFile.SaveOptions();
	}
}
