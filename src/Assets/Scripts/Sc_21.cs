/*
 * Shop screen with five shot packs. In the editor a purchase is simulated, while on a device it
 * goes to Billing.s. A simulated purchase reports the shots to StatServer, adds them locally and
 * shows a panel. Update then waits for StatServer.s.error.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sc_21: MonoBehaviour {
	public	GameObject	oEditorBuy;
	public	Text		tEditorBuy;
	public	bool		waitStatServer;
	public	Text		tTimer;
	public	Text		tShots;
	public	Text		tPlay;
	public	Text		tNews;
	public	Text		tArsenal;
	public	Text[]		tBuys;
	public	string[]	sBuys;

	//-------------------------------
	void Start () {
		Camera.main.orthographicSize	= p.CameraSize;
		tTimer.text		= g.s.Label(LabelId.ShotTimer);
		tShots.text		= g.s.Label(LabelId.NumberOfShots);
		tPlay.text		= g.s.Label(LabelId.Play);
		tNews.text		= g.s.Label(LabelId.News);
		tArsenal.text	= g.s.Label(LabelId.Arsenal);
		for (int i = 0; i < 5; i++) {
			// Texts are stored in pairs by language, so item i uses sBuys[2*i+g.lang]. Item 2 with
			// g.lang 1 reads sBuys[5].
			tBuys[i].text	= sBuys[2*i+g.lang];
		}
	}
	
	//-------------------------------
	void Update () {
		if (waitStatServer) {
			// "Ok" hides the panel, an empty string keeps waiting, and any other value shows the
			// error and stops waiting with the panel left open.
			switch (StatServer.s.error) {
			case "Ok":
				oEditorBuy.SetActive(false);
				waitStatServer	= false;
				break;
			case "":
				break;
			default:
				tEditorBuy.text	= "Ошибка-"+StatServer.s.error;
				waitStatServer	= false;
				break;
			}
		}
	}

	//-------------------------------
	public	void	Buy200() {
		if (Application.isEditor) {
			BuyInEditor(200);
		} else {
			Billing.s.Buy200();
		}
	}

	//-------------------------------
	public	void	Buy1000() {
		if (Application.isEditor) {
			BuyInEditor(1000);
		} else {
			Billing.s.Buy1000();
		}
	}

	//-------------------------------
	public	void	Buy2000() {
		if (Application.isEditor) {
			BuyInEditor(2000);
		} else {
			Billing.s.Buy2000();
		}
	}

	//-------------------------------
	public	void	Buy3000() {
		if (Application.isEditor) {
			BuyInEditor(3000);
		} else {
			Billing.s.Buy3000();
		}
	}

	//-------------------------------
	public	void	Buy5000() {
		if (Application.isEditor) {
			BuyInEditor(5000);
		} else {
			Billing.s.Buy5000();
		}
	}

	//-------------------------------
	private void	BuyInEditor(int shots_) {
		// The shots are added locally right away, before the server result is known.
		StatServer.s.AddShotsFromShop(shots_);
		g.s.AddShots(shots_);
		oEditorBuy.SetActive(true);
		tEditorBuy.text	= "Покупка = "+shots_;
		waitStatServer	= true;
	}
}
