/*
 * Keeps one persistent global object: the first instance survives scene loads and picks the
 * language and touch mode, and later copies destroy themselves. On Start it sizes the camera,
 * loads saved options, shows the shot count and opens the news scene. It also quits on Escape and
 * serves localized labels from a paired array.
 */
using UnityEngine;
using UnityEngine.UI;

public class g : MonoBehaviour {
	public bool debB;
	public int debI;
	public float debF;
	public string debS;
	public bool editorBot0;

// === INSPECTOR VALUE ======
	public float CamSize;

// === STATIC PARAMS ========
	public static int lang=1;		// 0- Eng,  1- Rus
	public static int modeTU=1;		// 0-без сервера,  1- с сервером

	public static int scene;
	public static int mode;

	public static int autoBot=-1; 	// -1-all off (TUxxMode=0)   0- only local off,   1-all on  
	public static int botNum=16;
	public static float timeWaitMin=10.0f;
	public static float timeWaitMax=20.0f;
	public static bool modeChange;
	public static string langD;
	public static bool quitOnPause;

	public static bool touch;
	public static bool FirstLaunch;
	public static string path;

	public static g s;
	public int phase;
	public float tmr;
	public string[] WarningShots;
	public string[] label;
	public int state;
	public Text tShots;
	public Text tTimer;
	public GameObject oCanvas;

	void Awake() {
		// The first instance claims s and survives scene loads; any later copy destroys its own
		// GameObject.
		if(s==null) {
			s=this;
			DontDestroyOnLoad(transform.gameObject);
			// language -->
			if(Application.systemLanguage.ToString()=="Russian") {
				lang=1;
				langD="rus";
			}
			else {
				lang=0;
				langD="eng";
			}
			// debB forces lang to 0, but langD keeps the value picked above.
			if(debB) lang=0;
			if( // for Handheld device
				Application.platform == RuntimePlatform.IPhonePlayer
				|| Application.platform == RuntimePlatform.Android
				) touch=true; else touch=false;
		}
		else Destroy(gameObject);
	}
	
	void Start () {
		CameraScaling();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Camera.main.orthographicSize=p.CameraSize;
		path=Application.persistentDataPath+"/";
		deb.s.Deb("PATH="+g.path);
		// FirstLaunch is true when LoadOptions returns false.
		if(sFile.LoadOptions()) FirstLaunch=false;
		else FirstLaunch=true;
		SetShots();

		Application.LoadLevel("Sc_11_news");
	}

	void Update () {
		debI++;
		// OnQuit runs first so the network session is left before Application.Quit.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			OnQuit();
			Application.Quit();    
		}

		switch(state) {
		case     0:	break;
		case  1000:	break;

		}
	}

	public void SetShots() {
		// With modeTU 0 the shot count is replaced by dashes.
		if(modeTU==0) tShots.text="- - -";
		else tShots.text=StatServer.s.gam.shots.ToString();
	}
	public void SetTimer(string timer_) {
		tTimer.text=timer_;
	}
	public void AddShots(int shotsAdded_) {
		StatServer.s.gam.shots+=shotsAdded_;
		tShots.text= StatServer.s.gam.shots.ToString();
	}
	
// === UTILITES ================================
	void OnLevelWasLoaded() {
		tTimer.text=string.Empty;
	}

	public void CanvasOn() {
		if(oCanvas.activeSelf) oCanvas.SetActive(false);
	}

	void CameraScaling() {
		// screen 9:16;   1.6=16:10   np:9     1.6 > np
		if(1.0f*Screen.width>=1.6f*Screen.height) {
			p.CameraSize=CamSize*(Screen.height*1.6f)/Screen.width;

		} else {							//  higher screen value from  540*960 (defalt- aspect=1.6)
			float camK=119.999954f;
			// camMax is about 608, so the size is about 608+120*width/height. An aspect of 1.6
			// gives 800, and 9:16 gives about 675.5.
			float camMax=800-1.6f*camK;				// model for camera   800=1.6*x + y;
			p.CameraSize=camMax+camK*Screen.width/Screen.height;
		}
		debF=p.CameraSize;
		deb.s.Deb("G=> W="+Screen.width.ToString()+"  H="+Screen.height.ToString()+"  R="+(1.0f*Screen.width/Screen.height).ToString());
		deb.s.Deb("G=> Cam="+p.CameraSize.ToString());
	}
	void OnQuit() {
		if(Net.s.pl!=null && Net.s.pl.InGame()) Net.s.Exit();
		Net.s.SignOut();
	}

	/// <summary>
	/// On resume, audio is restarted. If Net.s.state is 15 or more, the game is left and the news
	/// scene is reloaded.
	/// </summary>
	void OnApplicationPause1(bool pause) {
		if(!pause) {
			Sound.s.AllStop();
			Sound.s.SetVolumeToAll();
			Sound.s.StopLoadClip();
			Sound.s.sMusic.Play();
			if(Net.s.state>=15) {
				if(Net.s.pl!=null) Net.s.Exit();
				Application.LoadLevel("Sc_11_news");
			}
		}

	}

// === LOCALIZATION ===
	public string Label(LabelId id_) {
		// Two entries are stored per id, English then Russian. For example, id 3 with lang 1 reads
		// label[7], with each '|' turned into a line break.
		return label[2*(int)id_+lang].Replace('|','\n');
	}
}
