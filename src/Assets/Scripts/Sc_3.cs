/*
 * Drives a pre-battle menu scene. Start fills every label from g.s.Label. It then either restores
 * the mode captions after a scene reload, or resets Net.s arrays and starts the hint cycle. Update
 * runs two state machines: stateTU waits for StatServer.s interval info to decide whether the
 * tournament choice can be selected, and state rotates hint texts every five seconds. The public
 * handlers change g.mode and g.modeTU and restart the hint cycles. Choosing mode 1 reloads this
 * scene with g.modeChange set, so Start and OnDestroy take their reload paths.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sc_3 : MonoBehaviour
{
	public int debI1;
	/// <summary>
	/// Update XORs this flag with the end-date check, so setting it inverts whether the tournament
	/// choice is enabled.
	/// </summary>
	public bool debB;

	public GameObject[] 	oShip = new GameObject[4];
	/// <summary>
	/// Hint-cycle state: 0 is idle, 1000-1300 rotate tInSettingsTU and 2000-2400 rotate
	/// tInSettings. Each step waits for t to pass.
	/// </summary>
	public int		state;
	/// <summary>
	/// 0 while waiting for StatServer.s, 1 when the tournament choice is enabled, 2 when it is not;
	/// OnModeTU accepts the tournament choice only in state 1.
	/// </summary>
	public int		stateTU;
	/// <summary>
	/// Time.time deadline for the next hint change.
	/// </summary>
	public float	t;

	public int[]	player;
	public float[]	timer;
	public bool		turn;

	public float	alphaV;

	public		ShipHandle[] ships;

	public	GameObject[] 	oRightPanel;
	public 	GameObject[]	Player;
	public	GameObject[]	oEnemyPanel;

	public RectTransform[]	lineGameMode;

	public Text[]	txTimer;
	public Text	tTimer;
	public Text tShots;

	public Text tBuy;
	public Text tNews;
	public Text tPlay3;
	public Text tNews3;
	public Text tNews30;
	public Text tBuy30;
	public Text tAuto;
	public Text tAttack;
	public Text tPassword;
	public Text tTemporarilyUnavailable;
	public Text tForPrivateGame;

	public Text tVictory;
	public Text tDefeat;

	public Text tWGameTime;
	public Text tWShots;
	public Text tWWins;
	public Text tWTotalShots;
	public Text tWTotalGames;

	public Text tWarningTitle;
	public Text tWarningMessage;
	public Text tYes;
	public Text tNo;

	public Text tGameMode;
	public Text tClassic;
	public Text tDuel;
	public Text tInSettings;

	public Text tGameModeTU;
	public Text tTutorial;
	public Text tTournament;
	public Text tInSettingsTU;
	public Text[] tMode;
	public GameObject oPanelMode;
	public GameObject oPanelModeTU;

	public PlayerMy		sPlayerMy;
	public PlayerOTO	sPlayerOTO;

	public static Sc_3	s;

	void Awake ()
	{

	}

	void Start ()
	{
		// OnMode sets g.modeChange just before reloading this scene. It is cleared here so a later
		// load takes the normal path.
		if(g.modeChange)
		{
			g.modeChange = false;
			oPanelMode.SetActive(false);
			oPanelModeTU.SetActive(false);
			if(g.modeTU == 0)
			{
				tMode[0].text = g.s.Label(LabelId.Tutorial);
				// Slot 1 shows a dash in both branches. Slot 2 is always Duel, because the reload
				// happens only after mode 1 is chosen.
				tMode[1].text = "-";
				tMode[2].text = g.s.Label(LabelId.Duel);
			}
			else
			{
				tMode[0].text = g.s.Label(LabelId.Tournament);
				tMode[1].text = "-";
				tMode[2].text = g.s.Label(LabelId.Duel);
			}
		}
		else
		{
			// A normal entry resets the Net.s arrays and starts the TU hint cycle at 1000. After a
			// mode reload, state is left as it is.
			Net.s.ResetArraysBeforeBattle();
			state = 1000;
		}

		if(g.lang == 0)
		{
			// For g.lang 0, both mode underline bars are narrowed to 94% of their width.
			lineGameMode[0].localScale = new Vector3(0.94f, 1.0f, 1.0f);
			lineGameMode[1].localScale = new Vector3(0.94f, 1.0f, 1.0f);
		}

		tTimer.text = g.s.Label(LabelId.ShotTimer);
		tShots.text = g.s.Label(LabelId.NumberOfShots);
		tBuy.text = g.s.Label(LabelId.Arsenal);
		tNews.text = g.s.Label(LabelId.News);
		tPlay3.text = g.s.Label(LabelId.Play);
		tNews3.text = g.s.Label(LabelId.News);
		tNews30.text = g.s.Label(LabelId.News);
		tBuy30.text = g.s.Label(LabelId.Arsenal);
		tAuto.text = g.s.Label(LabelId.Auto);
		tAttack.text = g.s.Label(LabelId.Attack);
		tPassword.text = g.s.Label(LabelId.Password);
		// The unavailable notice depends on g.modeTU; OnModeTU rewrites it whenever the mode
		// changes.
		if(g.modeTU == 1)
		{
			tTemporarilyUnavailable.text = g.s.Label(LabelId.NoPassInTournament);
		}
		else
		{
			tTemporarilyUnavailable.text = g.s.Label(LabelId.TemporarilyUnavailable);
		}

		tForPrivateGame.text = g.s.Label(LabelId.ForPrivateGame);

		tVictory.text = g.s.Label(LabelId.Victory);
		tDefeat.text = g.s.Label(LabelId.Defeat);

		tWGameTime.text = g.s.Label(LabelId.WGameTime);
		tWShots.text = g.s.Label(LabelId.WShots);
		tWWins.text = g.s.Label(LabelId.WWins);
		tWTotalShots.text = g.s.Label(LabelId.WTotalShots);
		tWTotalGames.text = g.s.Label(LabelId.WTotalGames);

		tWarningTitle.text = g.s.Label(LabelId.Attention);
		tWarningMessage.text = g.s.Label(LabelId.LeaveBattle);
		tYes.text = g.s.Label(LabelId.Yes);
		tNo.text = g.s.Label(LabelId.No);

		tGameMode.text = g.s.Label(LabelId.GameMode);
		tClassic.text = g.s.Label(LabelId.Classic);
		tDuel.text = g.s.Label(LabelId.Duel);
		tInSettings.text = g.s.Label(LabelId.InSettings);

		tGameModeTU.text = g.s.Label(LabelId.GameMode);
		tTutorial.text = g.s.Label(LabelId.Tutorial);
		tTournament.text = g.s.Label(LabelId.Tournament);
		tInSettingsTU.text = g.s.Label(LabelId.InSettingsTU1);

		// Starts the interval info fetch that stateTU case 0 polls in Update.
		StatServer.s.GetIntervalStatInfo();
	}
	
	void Update()
	{
		switch(stateTU)
		{
		case 0:
			// Polled every frame; stateTU stays 0 until the call returns "Ok".
			if(StatServer.s.GetIntervalStatInfoOk() == "Ok")
			{
				// A non-empty end date gives stateTU 2. An empty one gives 1 and whitens the
				// Tournament label. Example: empty date with debB false gives false ^ false =
				// false, so stateTU becomes 1.
				if((StatServer.s.intervalStatEndDate != string.Empty) ^ debB)
				{
					stateTU = 2;
				}
				else
				{
					stateTU = 1;
					tTournament.color = Color.white;
				}
			}
			break;

		}

		switch (state)
		{
		case 0:
			break;

		// Entry step: arms the five-second timer and shows hint 1. The cycle then runs 1100, 1200,
		// 1300 and back to 1100, swapping the text each time t passes.
		case 1000:
			t = Time.time + 5.0f;
			tInSettingsTU.text = g.s.Label(LabelId.InSettingsTU1);
			state = 1100;
			break;

		case 1100:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettingsTU.text = g.s.Label(LabelId.InSettingsTU2);
				state = 1200;
			}
			break;

		case 1200:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettingsTU.text = g.s.Label(LabelId.InSettingsTU3);
				state = 1300;
			}
			break;

		case 1300:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettingsTU.text = g.s.Label(LabelId.InSettingsTU1);
				state = 1100;
			}
			break;

		// Second cycle, entered from OnModeTU or OnGameModeMain's later choice. States 2100, 2200,
		// 2300 and 2400 show hints 2, 3, 4 and 1, then loop back to 2100.
		case 2000:
			t = Time.time + 5.0f;
			tInSettings.text = g.s.Label(LabelId.InSettings1);
			state = 2100;
			break;
		
		case 2100:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettings.text = g.s.Label(LabelId.InSettings2);
				state = 2200;
			}
			break;

		case 2200:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettings.text = g.s.Label(LabelId.InSettings3);
				state = 2300;
			}
			break;
		
		case 2300:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettings.text = g.s.Label(LabelId.InSettings4);
				state = 2400;
			}
			break;
		
		case 2400:
			if(t < Time.time)
			{
				t = Time.time + 5.0f;
				tInSettings.text = g.s.Label(LabelId.InSettings1);
				state = 2100;
			}
			break;
		}
	}

	/// <summary>
	/// An m_ of 0 applies mode 0 in place: it hides the panel, rewrites the captions and sets
	/// Net.s.pl.state to 100. Any other value applies mode 1 and reloads the scene. Both paths stop
	/// the hint cycle.
	/// </summary>
	public void OnMode(int m_)
	{
		if(m_ == 0)
		{
			g.mode = 0;
			oPanelMode.SetActive(false);
			if(g.modeTU == 0)
			{
				tMode[0].text = g.s.Label(LabelId.Tutorial);
				tMode[1].text = "-";
				tMode[2].text = g.s.Label(LabelId.Classic);
			}
			else
			{
				tMode[0].text = g.s.Label(LabelId.Tournament);
				tMode[1].text = "-";
				tMode[2].text = g.s.Label(LabelId.Classic);
			}
			Net.s.pl.state = 100;
		}
		else
		{
			g.modeChange = true;
			g.mode = 1;
			Application.LoadLevel("Sc_3");
		}
		state = 0;

	}

	/// <summary>
	/// An m_ of 0 applies g.modeTU 0 at any time. Any other m_ applies tournament mode only when
	/// stateTU is 1; otherwise the call does nothing. Each accepted choice calls g.s.SetShots after
	/// g.modeTU changes and starts the 2000 cycle.
	/// </summary>
	public void OnModeTU(int m_)
	{
		if(m_ == 0)
		{
			g.modeTU = 0;
			oPanelModeTU.SetActive(false);
			tTemporarilyUnavailable.text = g.s.Label(LabelId.TemporarilyUnavailable);
			g.s.SetShots();
			state = 2000;
		}
		else
		{
			if(stateTU == 1)
			{
				g.modeTU = 1;
				oPanelModeTU.SetActive(false);
				tTemporarilyUnavailable.text = g.s.Label(LabelId.NoPassInTournament);
				g.s.SetShots();
				state = 2000;
			}
		}
	}

	public void OnURL()
	{
		// Live only while the third TU hint is showing.
		if(state == 1300)
		{
			Application.OpenURL ("http://community.example/game");
		}
	}

	/// <summary>
	/// Reopens the TU panel and requests the interval info again. stateTU is reset to 0 so the
	/// tournament choice is checked once more. g.modeTU defaults to 1 in the meantime, and the TU
	/// hint cycle restarts.
	/// </summary>
	public void OnGameModeMain()
	{
		oPanelModeTU.SetActive(true);
		StatServer.s.GetIntervalStatInfo();
		stateTU = 0;
		g.modeTU = 1;
		g.s.SetShots();
		state = 1000;
	}

	/// <summary>
	/// A normal exit restores g.modeTU to 1 and calls SetShots again. During a mode reload
	/// g.modeChange is still true, so the chosen value is kept.
	/// </summary>
	void OnDestroy()
	{
		if(!g.modeChange)
		{
			g.modeTU = 1;
			g.s.SetShots();
		}
	}
}
