/*
 * Leaderboard screen showing up to 100 players. Each sort button sets the column, asks StatServer
 * for the top list and sets state 10. Update then polls Get100Ok until "Ok" and rebuilds the rows
 * from StatServer.s.gams. After OnTempButton, temp stays true, so later sorts use the period stats
 * and the period title.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sc_13 : MonoBehaviour {
	public	int				debI;
	public	int				state;
	public	int				column;
	public	bool			temp;
	public	GameObject		oRatingRow;
	public	GameObject[]	oColumn;
	public	CanvasRenderer[]oColumnButton;
	public	Color			col;
	public	Transform		rrParent;
	public	Vector3			rrPos;
	public	float			rrStep;
	public	RectTransform	panel;
	public	ScrollRect		scroll;
	public	Text			title;
	public	Text			tTimer;
	public	Text			tShots;
	public	Text			tPlay;
	public	Text			tNews;
	public	Text			tLeaderboard;
	/// <summary>
	/// Fixed at 100 slots, so StatServer.s.gamsMax must not exceed 100.
	/// </summary>
	public	RatingRow[]		rr	= new RatingRow[100];

	//------------------------------
	void Start () {
		// Clears the highlight on all five column buttons before the first list arrives.
		for (int i = 0; i < 5; i++) {
			oColumnButton[i].SetColor(new Color(1f,1f,1f,0f));
		}
		Camera.main.orthographicSize	= p.CameraSize;
		tTimer.text			= g.s.Label(LabelId.ShotTimer);
		tShots.text			= g.s.Label(LabelId.NumberOfShots);
		tPlay.text			= g.s.Label(LabelId.Play);
		tNews.text			= g.s.Label(LabelId.News);
		tLeaderboard.text	= g.s.Label(LabelId.Leaderboard);
		title.text			= g.s.Label(LabelId.Top100);
		SortByVictory();
	}
	
	//------------------------------
	void Update () {
		switch (state) {
		case 0:
			break;
		case 10:
			switch (StatServer.s.Get100Ok()) {
			case "Ok":
				DestroyRows();
				BuildRows();
				if (temp) {
					title.text	= StatServer.s.intervalStatTitle;
				}
				state	= 0;
				break;
			case "":
				break;
			default:
				// State 90 has no case, so after a server error the screen stays idle until
				// another sort is pressed.
				state	= 90;
				break;
			}
			break;
		default:
			break;
		}
	}

	//------------------------------
	public	void	OnTempButton() {
		// Nothing here resets temp, so every later sort also requests the period stats.
		temp	= true;
		SortByVictory();
	}

	//------------------------------
	public	void	SortByVictory() {
		column	= 0;
		StatServer.s.Get100Victory(temp);
		state	= 10;
	}
	public	void	SortByBattles() {
		column	= 1;
		StatServer.s.Get100Battles(temp);
		state	= 10;
	}
	public	void	SortByShots() {
		column	= 2;
		StatServer.s.Get100Shots(temp);
		state	= 10;
	}
	public	void	SortByTime() {
		column	= 3;
		StatServer.s.Get100Time(temp);
		state	= 10;
	}
	public	void	SortByPercent() {
		column	= 4;
		StatServer.s.Get100Percent(temp);
		state	= 10;
	}

	//--------------------------------
	private void	DestroyRows() {
		for (int i = 0; i < 100; i++) {
			if (rr[i] != null) {
				Destroy (rr[i].gameObject);
			}
		}
		for (int i = 0; i < 5; i++) {
			oColumn[i].SetActive(false);
		}
	}
	//--------------------------------
	private void	BuildRows() {
		// Row i goes at rrPos shifted by rrStep*i. With rrStep=-40 and 10 players the rows run 40
		// units apart downward, and the panel height below is 440.
		for (int i = 0; i < StatServer.s.gamsMax; i++) {
			GameObject	o	= Instantiate(oRatingRow) as GameObject;
			o.transform.SetParent(rrParent, false);
			o.GetComponent<RectTransform>().anchoredPosition3D	= rrPos + new Vector3(0f, rrStep*i, 0f);
			rr[i]	= o.GetComponent<RatingRow>();
			if (temp) {
				rr[i].Init(StatServer.s.gams[i].nickname,
							StatServer.s.gams[i].totalWinsT,
							StatServer.s.gams[i].totalGamesT,
							StatServer.s.gams[i].totalMadeShotsT,
							StatServer.s.gams[i].totalPlayTimeT,
							StatServer.s.gams[i].winstofightsT);
			} else {
				rr[i].Init(StatServer.s.gams[i].nickname,
							StatServer.s.gams[i].totalWins,
							StatServer.s.gams[i].totalGames,
							StatServer.s.gams[i].totalMadeShots,
							StatServer.s.gams[i].totalPlayTime,
							StatServer.s.gams[i].winstofights);
			}
		}
		// The extra row in the panel height leaves room below the last row. The minus sign expects
		// a negative rrStep.
		panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -(StatServer.s.gamsMax+1)*rrStep);
		oColumn[column].SetActive(true);
		ShowButton(column);
		// Scrolls back to the top after each rebuild.
		scroll.verticalNormalizedPosition	= 1f;
	}
	//--------------------------------
	private	void	ShowButton(int ind_) {
		// Every button is made transparent, and only the selected column gets col.
		for (int i = 0; i < 5; i++) {
			oColumnButton[i].SetColor(new Color(1f,1f,1f,0f));
		}
		oColumnButton[ind_].SetColor(col);
		debI	= ind_;
	}
	//--------------------------------
	public	void	ShowGoogleLiderboard() {
		g.quitOnPause	= false;
		MyLeaderboard.s.ShowLB(column);
	}
}
