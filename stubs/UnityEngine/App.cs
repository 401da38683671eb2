// Stand-in for Unity's application, camera, logging, web requests, audio and canvas components.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum SystemLanguage { English, Russian }
	public enum AudioType { WAV }

	public static class Application {
		/// <summary>
		/// Fixed values: never the editor and always Android, whatever the machine runs.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage {
			get { return Environment.GetEnvironmentVariable("UNITY_LANGUAGE") == "Russian" ? SystemLanguage.Russian : SystemLanguage.English; }
		}
		public static string persistentDataPath {
			get {
				string d = Environment.GetEnvironmentVariable("UNITY_DATA");
				if (string.IsNullOrEmpty(d)) d = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".seabattle");
				Directory.CreateDirectory(d);
				return d;
			}
		}
		public static int loadedLevel { get { return EngineHost.loadedLevel; } }
		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { EngineHost.quit = true; }
	}

	public static class Debug {
		public static void Log(object message) { File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), message + "\n"); }
		public static void LogException(Exception e) { Console.Error.WriteLine(e); Log(e); }
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public static Camera main { get { return EngineHost.objects.Where(o => !o.destroyed && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }
		float Scale { get { return 2 * orthographicSize / Screen.height; } }
		public Vector3 ScreenToWorldPoint(Vector3 s) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) * Scale, c.y + (s.y - Screen.height / 2f) * Scale, c.z + s.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / Scale + Screen.width / 2f, (w.y - c.y) / Scale + Screen.height / 2f, w.z - c.z);
		}
	}

	public class WWW {
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public bool isDone;
		public string text = "";
		public byte[] bytes = new byte[0];
		public string error;

		// WWW_HOSTS=host=ip:port,... sends a named host to another address.
		static string Route(string url) {
			var u = new UriBuilder(url);
			foreach (string pair in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries)) {
				string[] kv = pair.Split('=');
				if (kv[0] != u.Host) continue;
				string[] hp = kv[1].Split(':');
				u.Host = hp[0];
				if (hp.Length > 1) u.Port = int.Parse(hp[1]);
			}
			return u.Uri.AbsoluteUri;
		}

		readonly string url;

		/// <summary>
		/// The request runs to completion inside the constructor, so isDone is already true on
		/// return, unlike Unity's WWW, which downloads in the background.
		/// </summary>
		public WWW(string url) {
			this.url = url;
			try {
				HttpResponseMessage r = http.GetAsync(Route(url)).Result;
				if (!r.IsSuccessStatusCode) error = ((int)r.StatusCode).ToString();
				else {
					bytes = r.Content.ReadAsByteArrayAsync().Result;
					text = System.Text.Encoding.UTF8.GetString(bytes);
				}
			} catch (Exception e) { error = e.GetBaseException().Message; }
			isDone = true;
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type) {
			var clip = new AudioClip { name = Path.GetFileName(new Uri(url).AbsolutePath) };
			// Reads only the WAV header's rate and bytes-per-second fields at offsets 24 and 28 to
			// set length and readiness; no samples are decoded.
			if (bytes.Length >= 44) {
				int rate = BitConverter.ToInt32(bytes, 24), perSecond = BitConverter.ToInt32(bytes, 28);
				clip.length = perSecond > 0 ? (bytes.Length - 44) / (float)perSecond : 0;
				clip.isReadyToPlay = rate > 0;
			}
			return clip;
		}
	}

	public class AudioClip : Object {
		public float length;
		public bool isReadyToPlay;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = lengthSamples / (float)frequency, isReadyToPlay = true };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake = true;
		float started = -1;
		public void Play() { started = clip != null ? Time.time : -1; }
		public void Stop() { started = -1; }
		public bool isPlaying { get { return started >= 0 && clip != null && (loop || Time.time - started < clip.length / pitch); } }
	}

	public class Animation : Behaviour {
		bool playing;
		/// <summary>
		/// Play only sets a flag; nothing is animated.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class CanvasRenderer : Component {
		Color color = Color.white;
		public void SetColor(Color c) { color = c; }
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1;
	}

	public class RectTransform : Transform {
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta;
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}
}
