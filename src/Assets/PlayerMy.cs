/*
 * Runs one side of a ten-by-ten naval battle, in classic mode or in mode 1 with a single movable
 * ship, as a numeric state machine that Update advances once per frame. Player 0 is the local
 * human and player 1 is the bot-driven copy it activates; Start registers them with Net.s so
 * network and bot messages reach the right one. Moves travel as byte commands through
 * Net.s.SendData and come back through Net.s.DataInReady into dataIn, while both sides record
 * cells in the shared p.ownBoard and p.enemyBoard arrays, indexed by player and by x + 10 * y.
 * Every game ends in Win or Lose, which set state 500 or start the shutdown steps.
 */
using UnityEngine;
using System.Text;
using UnityEngine.UI;

public class PlayerMy : MonoBehaviour
{

	public int[]			debA;
	public float			debF;
	/// <summary>
	/// Drives the switch in Update: 100 to 120 set up, 200 to 224 find a classic opponent, 250 to
	/// 270 start a bot, 300 to 410 play classic turns, 1200 to 1450 play mode 1, and 500 or 1500
	/// shut down. States without a case (510, 1510, 9999, 10000, 10001) leave the object idle.
	/// </summary>
	public int				state;
	/// <summary>
	/// 0 for the local side and 1 for the bot side; many branches below test it to decide on sound,
	/// UI and AI calls.
	/// </summary>
	public int				player;
	/// <summary>
	/// The bot-side copy of this component, which state 250 activates when no network opponent is
	/// found.
	/// </summary>
	public PlayerMy			player1;
	/// <summary>
	/// Counts this side's ships sunk; reaching 10 loses the game, just as KillEn reaching 10 wins
	/// it.
	/// </summary>
	public int				KillMy;
	public int				KillEn;
	/// <summary>
	/// Random byte for deciding who moves first; both sides send theirs, the higher one starts, and
	/// a tie sends both back to roll again.
	/// </summary>
	public byte				MyRand;
	public byte				EnRand;
	/// <summary>
	/// Last message received; byte 0 holds the command and the next bytes hold coordinates or a
	/// UTF-8 nickname.
	/// </summary>
	public byte[]			dataIn;
	public byte[]			dataMy			= new byte[3] ;
	public int[]			debI			= new int[3]; 

	public int				ShotsInGame	;
	public float 			TimeStartGame;
	/// <summary>
	/// Turn countdown in seconds, shown and decreased by Timer while TimerOn is set; the states
	/// check for it going below zero.
	/// </summary>
	public float			timer;
	public float			timeWait;
	public bool				TimerOn;
	public bool				HitOn;
	/// <summary>
	/// Deadline in Time.time seconds, used for the battle time-out, the server reply time-out and
	/// the bot's shot delay.
	/// </summary>
	public float			t;

	public  float			GameStartTime;
	public	int				Shots;
	public	int				Hits;

	public Transform		pivot1;
	public Transform		pivot2;
	public Transform		mask1;
	public Transform		PivotKillShips;
	public Transform		PivotHits;

	public ShipHandle[]		ships;

	public GameObject		oDontPass;
	public GameObject		oPass;
	public InputField		pass;

	public GameObject		oRightPanel;
	public GameObject		oEnemyPanel;
	public GameObject		oEnemyPanelMode1;

	public GameObject		oPanelOTO;
	public GameObject		oPanelOTOZone;
	public GameObject		oPanelOTOZoneStart;

	public GameObject		oPanelOTOShipEnemy;
	public GameObject		oOTOHitMarker;
	public GameObject		oOTORadar;

	public Text				tOTO1;

	public GameObject		oResultPanel;
	public GameObject		oWin;
	public GameObject		oLose;

	public GameObject		oPanelInterruptGame;

	public GameObject		oGreenArrow;
	public GameObject		oRedArrow;

	public GameObject		oHit;
	public GameObject		oHitDamage;
	public GameObject		oHitLast;
	public GameObject		oHitMarker;
	GameObject				oWink;
	/// <summary>
	/// Step of the blink of oWink: 1 arms the first delay, 2 to 5 switch it off, on, off and on at
	/// p.SightWinkT intervals, and 0 stops.
	/// </summary>
	int						stateWink;
	float					timeWink;
	public GameObject		oMainButtons;
	public GameObject		oMainButtons3;
	public GameObject[]		oButton1;
	public GameObject[]		oButton2;
	/// <summary>
	/// Cell of the last shot, at the enemy in classic mode; in mode 1 it is also the target of an
	/// incoming missile.
	/// </summary>
	public int				LastX;
	public int				LastY;
	public int				LastInd;
	/// <summary>
	/// Mode 1 position of this side's own ship, taken from the first square of ships[6].
	/// </summary>
	public int				OTOx0;
	public int				OTOy0;
	/// <summary>
	/// Mode 1 position of the enemy ship, decoded from messages by mirroring both axes.
	/// </summary>
	public int				OTOx1 = 8;
	public int				OTOy1 = 8;
	/// <summary>
	/// Centre of the aiming zone placed in state 1400; set to the enemy ship position when a
	/// missile arrives.
	/// </summary>
	public int				OTOx2 = 8;
	public int				OTOy2 = 8;
	public Danger			danger;
	public Server			sr;
	public Sight			sight;
	public Sight			sightOTO;
	public Text				tTime;
	public Text				tShots;
	public Text				tWins;
	public Text				tTotalShots;
	public Text				tTotalGames;

	/// <summary>
	/// Set after a shot is sent, so that the next ATT command draws a miss marker on LastX, LastY;
	/// Damage and Kill clear it because they draw their own marker.
	/// </summary>
	public bool				SetHitMarker;
	public Missile			missile;

	public GameObject[]		oShip = new GameObject[4];
	public GameObject[]		oShipKill = new GameObject[4];

	/// <summary>
	/// Number of cells DrawShip found in the sunk ship, which also picks the prefab oShipKill[l -
	/// 1].
	/// </summary>
	public int				l;
	/// <summary>
	/// Index in s of the cell the sunk ship prefab is placed at.
	/// </summary>
	public int				m;
	/// <summary>
	/// Cells of the sunk ship collected by FindQuads, at most four.
	/// </summary>
	public Vector3[]		s = new Vector3[4];
	public bool				horiz = true;
	/// <summary>
	/// Visited flags for FindQuads, one per board cell, cleared before each search.
	/// </summary>
	public int[]			aa = new int[100];

	public AIClassic		AI;

	void Awake()
	{
		// In mode 1 only ship 6 stays active for placing, and state 100 starts the setup steps.
		if (player == 0 && g.mode == 1 && g.modeChange) {
			for (int i = 0; i < 10; i++) {
				if (i != 6) {
					ships [i].gameObject.SetActive (false);
				}
			}
			oPanelOTO.SetActive (true);
			oPanelOTOZoneStart.SetActive (true);
			tOTO1.text = g.s.Label (LabelId.PlaceShip);
			if (p.TextOTO == 0) {
				tOTO1.gameObject.SetActive (false);
			}
			state = 100;
		}
	}


	void Start ()
	{
		if (player == 0) {
			Net.s.pl = this;
			Camera.main.orthographicSize = p.CameraSize;

		}
		if (player == 1) {
			Net.s.bot = this;
		}

	}

	void Update ()
	{
		if (player == 0) {
			// Only the local side reports its state to Net.s, once per frame.
			Net.s.StateP (state);
		}
		switch (state) {
		case 100: 
			// WarningShots holds three messages per language, so index k + 3 * g.lang picks
			// message k; for example language 1 with zero shots uses index 3.
			if (StatServer.s.gam.shots < 50) {
				if (StatServer.s.gam.shots == 0) {
					StatServer.s.WarningShotsShow (g.s.WarningShots [0 + 3 * g.lang], 1);
				} else {
					StatServer.s.WarningShotsShow (g.s.WarningShots [1 + 3 * g.lang], 1);
				}
			}
			state = 110;
			break;

		case 110://if камера на обеих - пароль
			if (g.modeTU == 0) {
				oDontPass.SetActive (false);
				oPass.SetActive (true);
			} else {
				oDontPass.SetActive (true);
				oPass.SetActive (false);
			}
			state = 120;
			break;

		case 120://ожидание пароля
			break;

		case 200://звезды зелёные
			// Fades the right panel out at p.alphaV per second, then state 210 fades the enemy
			// panel in the same way.
			oRightPanel.GetComponent<CanvasGroup> ().alpha -= p.alphaV*Time.deltaTime;
			debF = oRightPanel.GetComponent<CanvasGroup> ().alpha;
			if (oRightPanel.GetComponent<CanvasGroup> ().alpha <= 0) {
				oRightPanel.GetComponent<CanvasGroup> ().alpha = 0;
				oRightPanel.SetActive (false);
				oEnemyPanel.SetActive (true);
				state = 210;
			}
			break;

		case 210:
			oEnemyPanel.GetComponent<CanvasGroup> ().alpha += p.alphaV*Time.deltaTime;
			if (oEnemyPanel.GetComponent<CanvasGroup> ().alpha >= 1) {
				// Once the enemy panel is fully shown, this side is marked ready and given a
				// random wait for a network match before state 220 falls back to a bot.
				sr.InCom[player] = "ready=";
				if (player == 0) {
					Sound.s.sScaner.Play ();
					Sound.s.SetMusicVolume (p.MusicVolumeSc3);
					oMainButtons.SetActive (false);
					oMainButtons3.SetActive (true);
				}
				Net.s.Player1Green ();

				g.autoBot = -1;

				timeWait = Random.Range (g.timeWaitMin, g.timeWaitMax) + Time.time;
				state = 220;
			}
			break;

		case 220://зелёные звезды - матч
			if (Net.s.InRoom ()) {
				state = 221;
			} else if (timeWait < Time.time && !p.passwordTrig) {
				Net.s.Exit ();
				state = 250;
			}
			break;

			// ----------- определить фамилии и очередность ------------	

		case 221:// -------------узнать ник соперника-------------
			Net.s.SetNamePlayer1 (Social.localUser.userName);
			// The nickname message is the UTF-8 name with byte 13 put in front; the receiving side
			// checks that tag in state 222 and decodes the rest as the opponent's name.
			byte[] data = Encoding.UTF8.GetBytes (Social.localUser.userName);
			byte[] data2 = new byte[data.Length + 1];
			data2 [0] = 13;
			for (int i = 0; i < data.Length; i++) {
				data2 [i + 1] = data [i];
			}
			Net.s.SendData (player, data2);
			state = 222;
			break;
			
		case 222://-----------------------------узнать ник соперника------------------------------ 
			if (Net.s.DataInReady (player, out dataIn)) {
				if (dataIn [0] == 13) {
					string st = Encoding.UTF8.GetString (dataIn, 1, dataIn.Length - 1);
					Net.s.SetNamePlayer2 (st);
					state = 223;
				} else {
					Net.s.Error ("Error_222");
					state = 10000;
				}
			}
			break;

		case 223://--------------------------------------кто первый-------------------------------
			// Random.Range with integer bounds excludes 256, so the byte holds 0 to 255 without
			// overflow.
			MyRand = (byte)Random.Range (0, 256);
			Net.s.SendData (player, 10, MyRand, 0);
			state = 224;
			break;

		case 224://затем
			if (Net.s.DataInReady (player, out dataIn)) {
				if (dataIn [0] == 10) {
					// Either the bot needs no server data or its profile is fetched by an id made
					// from g.autoBot, with p.serverTime seconds for the reply before the
					// connection warning.
					if (MyRand == dataIn [1]) {
						state = 223;
					}
					if (MyRand > dataIn [1]) {//player0 - go
						
						TimeStartGame = Time.time;
						ShotsInGame = 0;
						Go ();
						Sound.s.PlayLoadClip ();
					}
					if (MyRand < dataIn [1]) {//player1 - wait
						
						TimeStartGame = Time.time;
						ShotsInGame = 0;
						Sound.s.PlayLoadClip ();
						t = Time.time + p.battleTime;
						state = 300;
					}
				} else {
					Net.s.Error ("Error_224");
					state = 10000;
				}
			}
			break;

		// ----------------robot-------------------

		case 250:
			player1.gameObject.SetActive (true);
			state = 251;
			break;
		case 251: 
			if (g.s.editorBot0) {
				g.autoBot = 0;
				StatServer.s.bot.nickname = "Bot0";
				state = 270;
			} else {
				g.autoBot = Random.Range (1, g.botNum + 1);
				StatServer.s.GetGamer (StatServer.s.bot, (601000 + g.autoBot).ToString ());
				t = Time.time + p.serverTime;
				state = 260;
			}
			break;

		case 260:
			if (StatServer.s.GetGamerOk () == "Ok") {
				Net.s.Diag (g.s.Label (LabelId.Ready));
				state = 270;
			} else if (t < Time.time) {
				state = 9998;
			}
			break;

		case 270: 
			player1.Auto ();
			Net.s.Diag (string.Empty);
			Net.s.SetNamePlayer2 (StatServer.s.bot.nickname);
			TimeStartGame = Time.time;
			ShotsInGame = 0;
			Sound.s.PlayLoadClip ();
			// A coin flip picks who starts: if this side wins it takes the first shot and the bot
			// waits, otherwise the bot shoots first and this side waits in state 300.
			if (Random.value >= 0.5f) {
				TimeStartGame = Time.time;
				ShotsInGame = 0;
				Go ();
				player1.StartBot (false);
			}
			else {
				TimeStartGame = Time.time;
				ShotsInGame = 0;
				player1.StartBot (true);
				t = Time.time + p.battleTime;
				state = 300;
			}
			break;

		case 300: //ход		
			// Waiting for the opponent's move; if none arrives before t, the connection warning in
			// state 9998 is shown.
			if (t < Time.time) {
				state = 9998;
			}
			if (Net.s.DataInReady (player, out dataIn)) {
				switch ((cmd)dataIn [0]) {
				case cmd.GO:
					Go ();					
					break;		
				case cmd.ATT:
					Attack ();			
					break;		
				case cmd.HIT:
					// The bot side answers an incoming shot only after a one-second pause in state
					// 310.
					if (player == 1) {
						state = 310;
						t = Time.time + 1;
					} else {
						Hit ();
					}
					break;
				case cmd.DAM:
					state = 400;
					Damage ();
					break;
				case cmd.KIL:
					state = 400; 
					Kill ();
					break;
				case cmd.WIN:
					Win ();
					break;
				case cmd.LOS:
					Lose (false);
					break;
				default:
					state = 10000;		
					break;
				}
			}
			break;

		case 310:
			if (t < Time.time) {
				state = 300;
				t = Time.time + p.battleTime;
				Hit ();
			}
			break;

		case 400: //ждём хит или выигрыш
			// While this side waits to shoot, sr.OutCom can end the game with a win or lose
			// command, which is cleared once handled.
			string s = sr.OutCom [player];
			switch (s) {
			case "win=":
				sr.OutCom [player] = string.Empty;
				Win ();
				break;
			case "lose=":
				sr.OutCom [player] = string.Empty;
				Lose (false);
				break;
			case "":
				break;
			}
			// When the turn timer runs out, the turn passes to the opponent by sending GO.
			if (timer < 0) {	      //time out
				t = Time.time + p.battleTime;
				state = 300;
				HitOn = false;
				sight.Off ();
				Net.s.SendData (player, cmd.GO, 0, 0); 
			}
			if (player == 1) {	      
				// The bot shoots after a random whole delay of 3 to 9 seconds, since the integer
				// upper bound of Random.Range is excluded.
				t = Time.time + Random.Range (3, 10);
				state = 410;
			}
			break;

		case 410:
			if (t < Time.time) {
				MakeHitFromBot ();
			}
			break;

		// ------------------ok-----------------------------------------
		case 500://выиграл/проиграл	
			// Shutdown runs once: it stops the local sounds and arrows, clears the timer text,
			// leaves the network session and parks in state 510.
			if (player == 0) {
				Sound.s.StopLoadClip ();
				Sound.s.sScaner.Stop ();
				Sound.s.SetMusicVolume (1);
				oGreenArrow.SetActive (false);
				oRedArrow.SetActive (false);
			}
			g.s.SetTimer (string.Empty);
			Net.s.Exit ();
			state = 510;
			break;

		case 1200:
			oEnemyPanelMode1.SetActive (true);
			oPanelOTOZoneStart.SetActive (false);
			state = 1210;
			break;

		case 1210:  
			oPanelOTOZone.SetActive (false);
			tOTO1.text = string.Empty;
			sr.InCom [player] = "ready=";

			if (player == 0) {
				Sound.s.sScaner.Play ();
				Sound.s.SetMusicVolume (p.MusicVolumeSc3);
				oMainButtons.SetActive (false);
				oMainButtons3.SetActive (true);
			}
			Net.s.Player1Green ();

			g.autoBot = -1;

			// Same match search as state 220, but a time-out leads to the mode 1 bot start in
			// state 1250.
			timeWait = Random.Range (g.timeWaitMin, g.timeWaitMax) + Time.time;
			state = 1220;
			break;

		case 1220://зелёные звезды - матч
			if (Net.s.InRoom ()) {
				state = 1221;
			} else if (timeWait < Time.time && !p.passwordTrig) {
				Net.s.Exit ();
				state = 1250;
			}
			break;

			// ----------- определить фамилии и очередность ------------	

		case 1221:// -------------узнать ник соперника-------------
			Net.s.SetNamePlayer1 (Social.localUser.userName);
			data = Encoding.UTF8.GetBytes (Social.localUser.userName);
			data2 = new byte[data.Length + 1];
			data2 [0] = 13;
			for (int i = 0; i < data.Length; i++) {
				data2 [i + 1] = data [i];
			}
			Net.s.SendData (player, data2);
			state = 1222;
			break;
			
		case 1222://-----------------------------узнать ник соперника------------------------------ 
			if (Net.s.DataInReady (player, out dataIn)) {
				if (dataIn [0] == 13) {
					string st = Encoding.UTF8.GetString (dataIn, 1, dataIn.Length - 1);
					Net.s.SetNamePlayer2 (st);
					state = 1223;
				} else {
					Net.s.Error ("Error_222");
					state = 10001;
				}
			}
			break;

		case 1223://--------------------------------------кто первый-------------------------------
			MyRand = (byte)Random.Range (0, 256);
			Net.s.SendData (player, 10, MyRand, 0);
			state = 1224;
			break;

		case 1224://затем
			if (Net.s.DataInReady (player, out dataIn)) {
				if (dataIn [0] == 10) {
					if (MyRand == dataIn [1]) {
						state = 1223;
					}
					if (MyRand > dataIn [1]) {//player0 - go
						
						TimeStartGame = Time.time;
						ShotsInGame = 0;
						Sound.s.PlayLoadClip ();
						// The side that moves first resets the aiming zone to cell 8, 8 and starts
						// aiming in state 1400; the other waits in state 1300.
						OTOx1 = 8; 
						OTOy1 = 8;
						OTOx2 = 8;
						OTOy2 = 8;
						state = 1400;

					}
					if (MyRand < dataIn [1]) {//player1 - wait
						
						TimeStartGame = Time.time;
						ShotsInGame = 0;
						Sound.s.PlayLoadClip ();
						t = Time.time + p.battleTime;
						state = 1300;
					}
				} else {
					Net.s.Error ("Error_224");
					state = 10000;
				}
			}
			break;


		case 1250:
			Net.s.Diag (g.s.Label(LabelId.Ready));
			if (g.s.editorBot0) {
				g.autoBot = 0;
				StatServer.s.bot.nickname = "Bot0";
				state = 1270;
			} else {
				g.autoBot = Random.Range (1, g.botNum + 1);
				StatServer.s.GetGamer (StatServer.s.bot, (601000 + g.autoBot).ToString ());
				t = Time.time + p.serverTime;
				state = 1260;
			}
			break;

		case 1260:
			if (StatServer.s.GetGamerOk () == "Ok") {
				state = 1270;
			} else if (t < Time.time) {
				state = 9998;
			}
			break;

		case 1270: 
			Net.s.Diag (string.Empty);
			Net.s.SetNamePlayer2 (StatServer.s.bot.nickname);
			TimeStartGame = Time.time;
			ShotsInGame = 0;
			Sound.s.PlayLoadClip ();
			// Mode 1 coin flip between this side aiming first and the bot starting in PlayerBot.
			if (Random.value >= 0.5f) {
				OTOx1 = 8; 
				OTOy1 = 8;
				OTOx2 = 8;
				OTOy2 = 8;
				PlayerBot.s.StartGame (false);
				state = 1400;
			} else { 
				PlayerBot.s.StartGame (true);
				t = Time.time + p.battleTime;
				state = 1300;
			}
			break;

		case 1300: //ход противника		
			// The enemy's move starts: the countdown length comes from p.timer1 by p.TextOTO and
			// the danger effect begins.
			timer = p.timer1 [p.TextOTO];
			TimerOn = true;
			danger.Begin ();
			tOTO1.text = g.s.Label (LabelId.EnemyMove);
			state = 1310;
			break;

		case 1310:
			if (t < Time.time) {
				state = 9998;
			}
			if (Net.s.DataInReady (player, out dataIn)) {
				switch ((cmd)dataIn [0]) {
				case cmd.GO:
					GoMode1 ();					
					break;
				case cmd.HIT_OTO:
					HitMode1 ();
					break;
				case cmd.WIN:
					// A WIN command from the opponent means it left the game, so this side wins
					// with that message.
					tOTO1.text = "\nПРОТИВНИК ВЫШЕЛ\nИЗ БОЯ";
					Win ();
					break;
				case cmd.LOS:
					LoseMode1 ();
					break;
				default:
					state = 10000;		
					break;
				}
			}
			break;

		case 1320:
			// After the incoming missile lands, a target equal to this ship's cell loses the game,
			// and any other target hides the enemy ship and waits for more commands.
			if (missile.IsMissileFinish ()) {
				if (LastX == OTOx0 && LastY == OTOy0) {
					tOTO1.text = g.s.Label (LabelId.YouSunk);
					oOTOHitMarker.GetComponent<FlashOn> ().FlashBegin ();
					oOTOHitMarker.transform.localPosition = new Vector3 (OTOx0 + 0.5f, OTOy0 + 0.5f, 0);
					Lose (false);
				} else {
					oPanelOTOShipEnemy.SetActive (false);
					state = 1310;
				}
			}
			break;

		case 1400:     
			// Aiming phase: the zone is centred on OTOx2, OTOy2, and MakeHit can fire while HitOn
			// is set.
			timer = p.timer1 [p.TextOTO];
			TimerOn = true;
			HitOn = true;
			tOTO1.text = g.s.Label (LabelId.Shut10sec);
			oPanelOTOZone.SetActive (true);
			oPanelOTOZone.transform.localPosition = new Vector3 (OTOx2 + 0.5f, OTOy2 + 0.5f, 0);
			state = 1405;
			break;

		case 1405:
			// Running out of aiming time passes the turn, sending this ship's position with GO.
			if (timer < 0) {	      
				t = Time.time + p.battleTime;
				state = 1300;
				TimerOn = false;
				HitOn = false;
				sightOTO.Off ();
				Net.s.SendData (player, cmd.GO, (byte)OTOx0, (byte)OTOy0);
				oPanelOTOZone.SetActive (false);
			}
			break;

		case 1410:     
			TimerOn = false;
			tOTO1.text = string.Empty;
			oPanelOTOZone.SetActive (true);
			// Draws the target marker, starts it blinking and launches the missile from the first
			// square of this side's ship to the target.
			oHitLast = Instantiate (oHit) as GameObject;
			oHitLast.transform.SetParent (pivot1, true);
			oHitLast.transform.localPosition = new Vector3 (LastX + 0.5f, LastY + 0.5f, 0);
			oHitLast.transform.localScale = new Vector3 (0.025f, 0.025f, 0.025f);
			oWink = oHitLast;
			stateWink = 1;
			missile.Launch (ships [6].ship.sq [0].x, ships [6].ship.sq [0].y, LastX, LastY);
			state = 1420;
			break;

		case 1420:
			if (missile.IsMissileCame ()) {
				missile.Wink ();
				stateWink = 1;
				state = 1425;
			}
			break;	

		case 1425:
			if (missile.IsMissileFinish ()) {
				state = 1430;
			}
			break;

		case 1430:
			if (Net.s.DataInReady (player, out dataIn)) {
				switch ((cmd)dataIn [0]) {
				// After the missile, GO from the opponent means a miss and leads to this side's
				// move phase, while KIL means the enemy ship was sunk.
				case cmd.GO:
					Destroy (oHitLast);
					state = 1440;
					break;
				case cmd.KIL:
					KillMode1 ();
					break;
				case cmd.WIN:
					tOTO1.text = "\nПРОТИВНИК ВЫШЕЛ\nИЗ БОЯ";
					Win ();
					break;
				default:
					state = 10000;		
					break;
				}
			}
			break;

		case 1440:
			timer = p.timer1 [p.TextOTO];
			TimerOn = true;
			tOTO1.text = g.s.Label (LabelId.Move10sec);
			oPanelOTOZone.SetActive (true);
			// Move phase: the zone is centred on this ship and ships[6] is unlocked so it can be
			// moved.
			oPanelOTOZone.transform.position = ships [6].ship.transform.position;
			ships [6].ActivateForMoveInMode1 ();
			state = 1450;
			break;

		case 1450:
			if (ships [6].FinishMoveForMode1 ()) {
				tOTO1.text = string.Empty;
				oPanelOTOZone.SetActive (false);
				// The finished move is sent, then the new cell is checked against the enemy ship;
				// being within one cell of it loses both ships.
				OTOx0 = ships [6].ship.sq [0].x;
				OTOy0 = ships [6].ship.sq [0].y;
				Net.s.SendData (player, cmd.GO, (byte)OTOx0, (byte)OTOy0);
				if (IsShipsNearMode1 ()) {
					Lose (true);
				} else {
					t = Time.time + p.battleTime;
					state = 1300;
				}
			}
			// When move time runs out, the move is ended, the ship hidden, and the old position
			// sent again with GO.
			if (timer < 0) {	      
				t = Time.time + p.battleTime;
				state = 1300;
				TimerOn = false;
				ships [6].ship.FinishMoveForMode1 ();
				ships [6].gameObject.SetActive (false);

				Net.s.SendData (player, cmd.GO, (byte)OTOx0, (byte)OTOy0);
				oPanelOTOZone.SetActive (false);
			}
			break;

		case 1500://выиграл/проиграл	
			if (player == 0) {
				Sound.s.StopLoadClip ();
				Sound.s.sScaner.Stop ();
				Sound.s.SetMusicVolume (1);
				oGreenArrow.SetActive (false);
				oRedArrow.SetActive (false);
			}
			g.s.SetTimer (string.Empty);
			Net.s.Exit ();
			state = 1510;
			break;

		case 9998:
			StatServer.s.WarningConnectionShow ();
			state = 9999;
			break;
		}
			
		// -------------------------------------------
		if (TimerOn) {
			Timer ();
		}
		switch (stateWink) {
		case 1:
			timeWink = Time.time + p.SightWinkT;
			stateWink = 2;
			break;
		case 2:
			if (timeWink < Time.time) {
				oWink.SetActive (false);
				timeWink = Time.time + p.SightWinkT;
				stateWink = 3;
			}
			break;
		case 3:
			if (timeWink < Time.time) {
				oWink.SetActive (true);
				timeWink = Time.time + p.SightWinkT;
				stateWink = 4;
			}
			break;
		case 4:
			if (timeWink < Time.time) {
				oWink.SetActive (false);
				timeWink = Time.time + p.SightWinkT;
				stateWink = 5;
			}
			break;
		case 5:
			if (timeWink < Time.time) {
				oWink.SetActive (true);
				timeWink = Time.time + p.SightWinkT;
				stateWink = 0;
			}
			break;
		}
	}

	// ==========================================================




	public void Auto ()
	{
		// Ship placement is allowed only before the match search starts at state 200. The whole
		// own board is cleared first, so every ship is placed on an empty board.
		if (state >= 200 ) {
			return;
		}
		for (int i = 0; i < 100; i++) {
			p.ownBoard [player] [i] = 0;
		}
		if (g.mode == 0) {//0 classic
			for (int i = 0; i < ships.Length; i++) {
				SetShip (i);
			}
		} else {	//1 old-style
			SetShip (6);
		}
		debA = p.ownBoard[player];
	}

	private void SetShip (int i_)
	{
		int n = 0;
		int k = 0;
		// Indices of free cells; n counts them, so free[0..n-1] are valid.
		int[] free = new int[100];
		Ship ship = ships [i_].ship;
		if (g.mode == 0) {
			for (int i = 0; i < 100; i++) {
				if (p.ownBoard [player] [i] == 0) {
					free [n] = i;
					n++;
				}
			}
			// The ship gets a random rotation of 0 or 90 degrees, then free cells are tried from a
			// random start k, wrapping at n, until one is neither busy nor over the border.
			ship.transform.eulerAngles = new Vector3 (0, 0, 90 * Random.Range (0, 2));
			k = Random.Range (0, n);
			for (int i = 0; i < n; i++) {
				// The cell index becomes local coordinates by x = index % 10 and y = index / 10;
				// for example index 37 gives the cell centre 7.5, 3.5.
				Vector3 v3 = pivot1.transform.TransformPoint (new Vector3 (free [k] % 10 + 0.5f, free [k] / 10 + 0.5f, 0));
				ship.transform.position = v3;
				ship.CheckPosition ();//способ определения занятости.
				if (!ship.busy && !ship.border) {
					break;
				} else {
					k++;
					if (k >= n) {
						k = 0;
					}
				}
			}
		} else { //1 old-style
			// In mode 1 the ship goes in one of nine cells of the bottom-left 3 by 3 corner; for
			// example k = 5 gives the centre 2.5, 1.5.
			k = Random.Range (0, 9);
			Vector3 v3 = pivot1.transform.TransformPoint (new Vector3 (k % 3 + 0.5f, k / 3 + 0.5f, 0));
			ship.transform.position = v3;
			ship.transform.eulerAngles = new Vector3 (0, 0, 90 * Random.Range (0, 2));
		}
		ship.RecordPosition ();
	}


	public void StartAttack ()
	{
		if (state >= 200 ) {
			return;
		}
		// A player with no shots left gets the warning and cannot start.
		if (StatServer.s.gam.shots == 0) {
			StatServer.s.WarningShotsShow (g.s.WarningShots[0 + 3*g.lang], 1);
			return;
		}
		oButton1[0].SetActive(false);
		oButton2[0].SetActive(false);
		oButton1[1].SetActive(true);
		oButton2[1].SetActive(true);
		g.s.SetTimer ("15.0");
		bool b = true;
		if (Ship.sel != null) {
			Ship.sel.Setup ();
		}
		Ship.sel = null;

		// The match only starts when none of the ten ships is still active, which ends the
		// placement phase.
		for (int i = 0; i < 10; i++) {
			if (ships [i].gameObject.activeSelf) {
				b = false;
			}
		}
		if (b) {
			if (!Application.isEditor) {
				Net.s.NewMatch ();
			} else {
				Net.s.Diag (g.s.Label (LabelId.Searching));
			}
			if (g.mode == 0) {
				state = 200;
			} else {
				if (p.TextOTO == 0) {
					g.s.SetTimer ("10.0");
				}
				// Mode 1 remembers the placed ship's cell as this side's position before the
				// search starts.
				OTOx0 = ships [6].ship.sq [0].x;
				OTOy0 = ships [6].ship.sq [0].y;
				state = 1200;
			}
			for (int i = 0; i < 10; i++) {
				if (ships [i].ship) {
					ships [i].ship.state = 50;
				}
			}
		}
	}

	/// <summary>
	/// Gives this side the turn: it shows the green arrow, starts the turn timer, allows shooting
	/// and sends ATT so the other side shows it is under attack.
	/// </summary>
	void Go ()	//-----------------------go---------------------
	{
		oGreenArrow.SetActive (true);
		oRedArrow.SetActive (false);
		timer = p.timer;
		TimerOn = true;
		HitOn = true;
		Net.s.SendData (player, cmd.ATT, 0, 0); 
		state = 400;		
	}

	void GoMode1 ()	//----------------------go-------------------
	{
		// Mirrors the enemy's cell on both axes, for example 2, 7 becomes 7, 2. Ships whose cells
		// differ by at most one on each axis have collided.
		OTOx1 = 9 - dataIn [1];
		OTOy1 = 9 - dataIn [2];
		int x = OTOx1 - OTOx0;
		int y = OTOy1 - OTOy0;
		if (x < 2 && x > -2 && y < 2 && y > -2) {
			ShowEnemyShipMode1 ();
			oOTOHitMarker.SetActive (true);
			// The marker goes to the midpoint between the two ships; for example ships at 3, 4 and
			// 4, 5 give 4.0, 5.0, the corner the two cells share.
			oOTOHitMarker.transform.localPosition = new Vector3 (OTOx0 + OTOx1 + 1, OTOy0 + OTOy1 + 1, 0) * 0.5f;
			tOTO1.text = g.s.Label (LabelId.ShipsCollided);
			Lose (true);
		} else {
			timer = p.timer;
			TimerOn = true;
			HitOn = true;
			tOTO1.text = g.s.Label (LabelId.Shut10sec);
			state = 1400;		
		}
	}

	/// <summary>
	/// Same proximity test as GoMode1, used after this side moves; it shows the collision but
	/// leaves the ending to the caller.
	/// </summary>
	bool IsShipsNearMode1 ()
	{
		int x = OTOx1 - OTOx0;
		int y = OTOy1 - OTOy0;
		if (x < 2 && x > -2 && y < 2 && y > -2) {
			ShowEnemyShipMode1 ();
			oOTOHitMarker.SetActive (true);
			oOTOHitMarker.transform.localPosition = new Vector3 (OTOx0 + OTOx1 + 1, OTOy0 + OTOy1 + 1, 0) * 0.5f;
			tOTO1.text = g.s.Label (LabelId.ShipsCollided);
			return true;
		}
		return false;
	}

	void ShowEnemyShipMode1 ()
	{
		oPanelOTOShipEnemy.SetActive (true);
		oPanelOTOShipEnemy.transform.localPosition = new Vector3 (OTOx1 + 0.5f, OTOy1 + 0.5f, 0);
	}

	void Attack ()
	{
		// This side is now under fire: the local player sees the danger effect, the bot side lets
		// its AI react, and shooting is turned off until the turn comes back.
		oRedArrow.SetActive (true);//----------attack-----------
		oGreenArrow.SetActive (false);
		if (player == 0) {
			danger.Begin ();
		} else {
			AI.Attack ();
		}
		timer = p.timer;
		TimerOn = true;
		HitOn = false;
		if (SetHitMarker) {
			SetHitMarker = false;
			oHitLast = Instantiate (oHit) as GameObject;
			oHitLast.transform.SetParent (PivotHits, false);
			oHitLast.transform.position = pivot2.TransformPoint (new Vector3 (LastX + 0.5f, LastY + 0.5f, 0));
			oWink = oHitLast;
			stateWink = 1;
		}
	}

	void Hit ()
	{
		// The incoming cell is indexed as x + 10 * y, for example 3, 2 gives 23.
		int x1 = dataIn [1];
		int y1 = dataIn [2];
		int x = x1 + 10 * y1;
		if (player == 0) {
			Debug.Log ("HIT player=" + player + "  x=" + x1 + " y=" + y1 + "  a=" + p.ownBoard [player] [x]);
		}
		// Own-board codes: 0 is empty water, 2000 and above has been shot, and other values are
		// ship cells whose tens give the ship index. A miss marks 2000 and gives the turn to this
		// side.
		if (p.ownBoard [player] [x] == 0) {
			debI [0]++;
			p.ownBoard [player] [x] = 2000;
			oHitLast = Instantiate (oHit) as GameObject;
			oHitLast.transform.SetParent (mask1, false);
			oHitLast.transform.position = pivot1.TransformPoint (new Vector3 (x1 + 0.5f, y1 + 0.5f, 0));
			oWink = oHitLast;
			stateWink = 1;
			state = 400;//-----------------HIT-ATTACK-----------------
			oGreenArrow.SetActive (true);
			oRedArrow.SetActive (false);
			timer = p.timer;
			TimerOn = true;
			HitOn = true;
			Net.s.SendData (player, cmd.ATT, 0, 0); 
		} else if (p.ownBoard [player] [x] >= 2000) {
			debI [1]++;
			Net.s.SendData (player, cmd.GO, 0, 0); 
		} else {
			debI [2]++;
			oHitLast = Instantiate (oHitDamage) as GameObject;
			oHitLast.transform.SetParent (mask1, false);
			oHitLast.transform.position = pivot1.TransformPoint (new Vector3 (x1 + 0.5f, y1 + 0.5f, 0));
			oWink = oHitLast;
			stateWink = 1;
			// A ship cell gets 3000 added to mark damage, and v / 10 finds the ship; its hit count
			// against its type decides between DAM and KIL.
			int v = p.ownBoard [player] [x];
			p.ownBoard [player] [x] += 3000;	//marked damaged
			int shipIndex = v / 10;		//найти корабль
			int j;
			for (j = 0; j < ships.Length; j++) {
				if (ships [j].ShipIndex == shipIndex) {
					break;
				}
			}
			ships [j].ship.hit++;		//считать хиты
			if (ships [j].ship.hit < ships [j].type) {
				Net.s.SendData (player, cmd.DAM, 0, 0);
			} else {
				Net.s.SendData (player, cmd.KIL, 0, 0); 
				KillMy++; 
				if (KillMy >= 10) {
					Lose (false);
				}
			}
		}
	}

	void HitMode1 ()
	{
		TimerOn = false;
		// The message holds the target and the shooter's ship cell, both mirrored; the missile
		// flies between them while state 1320 waits for it to finish.
		LastX = 9 - dataIn [1];
		LastY = 9 - dataIn [2];
		OTOx1 = 9 - dataIn [3];
		OTOy1 = 9 - dataIn [4];
		OTOx2 = 9 - dataIn [3];
		OTOy2 = 9 - dataIn [4];
		oPanelOTOShipEnemy.SetActive (true);
		oPanelOTOShipEnemy.transform.localPosition = new Vector3 (OTOx1 + 0.5f, OTOy1 + 0.5f, 0);
		missile.Launch (OTOx1, OTOy1, LastX, LastY);
		state = 1320;
		// The reply to the shooter is sent at once: KIL if the target is this ship's cell,
		// otherwise GO with this ship's position.
		if (LastX == OTOx0 && LastY == OTOy0) {
			Net.s.SendData (player, cmd.KIL, (byte)OTOx0, (byte)OTOy0);
		} else {
			Net.s.SendData (player, cmd.GO, (byte)OTOx0, (byte)OTOy0);
		}
	}

	void Damage () 
	{
		if (player == 1) {
			AI.Damage ();
		}
		SetHitMarker = false;
		// The enemy cell keeps its value modulo 1000 plus 3000, marking it hit, which FindQuads
		// later takes as part of a ship.
		p.enemyBoard [player] [LastX + LastY * 10] = p.enemyBoard [player] [LastX + LastY * 10] % 1000 + 3000;
		oHitLast = Instantiate (oHitDamage) as GameObject;
		oHitLast.transform.SetParent (PivotHits, false);
		oHitLast.transform.position = pivot2.TransformPoint (new Vector3 (LastX + 0.5f, LastY + 0.5f, 0));
		oWink = oHitLast;
		stateWink = 1;
		Go ();
	}

	void Kill ()
	{
		if (player == 1) {
			AI.Kill ();
		}
		SetHitMarker = false;
		// Same hit marking as Damage; then the sunk ship is drawn, and the tenth sunk ship wins
		// while any earlier one gives another shot.
		p.enemyBoard [player] [LastX + LastY * 10] = p.enemyBoard [player] [LastX + LastY * 10] % 1000 + 3000;
		oHitLast = Instantiate (oHitDamage) as GameObject;
		oHitLast.transform.SetParent (PivotHits, false);
		oHitLast.transform.position = pivot2.TransformPoint (new Vector3 (LastX + 0.5f, LastY + 0.5f, 0));
		oWink = oHitLast;
		stateWink = 1;
		DrawShip ();
		KillEn++; 
		if (KillEn >= 10) {
			Win ();
		} else {
			Go ();
		}
	}

	void KillMode1 ()
	{
		Destroy (oHitLast);

		// Shows the sunk enemy ship at its mirrored cell with both flash effects, then wins.
		OTOx1 = 9 - dataIn [1];
		OTOy1 = 9 - dataIn [2];
		tOTO1.text = g.s.Label (LabelId.EnemySunk);
		oPanelOTOShipEnemy.GetComponent<FlashOn> ().FlashBegin ();
		oPanelOTOShipEnemy.transform.localPosition = new Vector3 (OTOx1 + 0.5f, OTOy1 + 0.5f, 0);
		oOTOHitMarker.GetComponent<FlashOn> ().FlashBegin ();
		oOTOHitMarker.transform.localPosition = new Vector3 (OTOx1 + 0.5f, OTOy1 + 0.5f, 0);
		Win ();
	}

	void Win ()
	{//прошёл уровень
		oEnemyPanel.SetActive (false);
		oResultPanel.SetActive (true);
		oWin.SetActive (true);
		// Ending in state 500 stops the timer; only the local side reports the elapsed seconds and
		// shots and shows the results.
		state = 500;//-----------------WIN----------------
		TimerOn = false;
		if (oOTORadar) {
			oOTORadar.SetActive (false);
		}
		if (player == 0) StatServer.s.SendGameResultToServer ((int)(Time.time-TimeStartGame), ShotsInGame, true, false);//обновить статистику
		if (player == 0) {
			ShowResults ();
		}
	}

	void Lose (bool both_)
	{
		oEnemyPanel.SetActive (false);
		oResultPanel.SetActive (true);
		oLose.SetActive (true);
		state = 500;//-----------------LOSS---------------
		TimerOn = false;
		if (oOTORadar) {
			oOTORadar.SetActive (false);
		}
		// both_ is forwarded to the server report; callers pass true when the ships collided.
		if (player == 0) StatServer.s.SendGameResultToServer ((int)(Time.time-TimeStartGame), ShotsInGame, false, both_);//обновить статистику
		if (player == 0) {
			ShowResults ();
		}
	}

	void LoseMode1 ()
	{
	}

	public void LoseWhenInterruptGame ()
	{
		StatServer.s.SendGameResultToServer ((int)(Time.time - TimeStartGame), ShotsInGame, false, false);
	}

	void Timer ()
	{
		// The countdown drops only while positive, so it can go just below zero once and then
		// stays there for the time-out checks; for example 0.01 minus a 0.016 frame gives -0.006.
		if (timer > 0) {
			timer -= Time.deltaTime;
		}
		g.s.SetTimer (timer.ToString ("F1"));
	}

	void MakeHitFromBot ()
	{
		// The AI returns a cell index, which is split by % 10 and / 10 into x and y before the
		// shot is sent and the cell marked 2000.
		LastInd = AI.Hit ();
		LastX = LastInd % 10;
		LastY = LastInd / 10;
		if (g.modeTU == 1) {
			StatServer.s.SendOnEveryShotBot ((int)(Time.time-PlayerBot.s.TimeStartGame), PlayerBot.s.ShotsInGame += 1);
		}
		Net.s.SendData (player, cmd.HIT, (byte)LastX, (byte)LastY);
		p.enemyBoard [player] [LastInd] = 2000;
		SetHitMarker = true;
		HitOn = false;
		t = Time.time + p.battleTime;
		state = 300;
	}

	public void MakeHit (Vector3 v_)//-------------вызов выстрела---------------
	{
		// Trying to shoot with no shots left ends the game: the opponent is sent WIN and this side
		// loses.
		if (StatServer.s.gam.shots <= 0) {
			StatServer.s.WarningShotsShow (g.s.WarningShots[2 + 3*g.lang], 2);
			Net.s.SendData (player, cmd.WIN, 0, 0); 
			HitOn = false;
			Lose (false);
			return;
		}
		LastX = (int)v_.x;
		LastY = (int)v_.y;
		LastInd = LastX + LastY * 10;
		if (g.mode == 0) {
			// Enemy cells below 1000 have not been shot or marked; any other cell only makes the
			// sight blink.
			if (p.enemyBoard [player] [LastInd] < 1000) {
				ShotsInGame++;
				if (g.modeTU == 1) {
					StatServer.s.gam.shots--;
					g.s.SetShots ();
					StatServer.s.SendOnEveryShot ((int)(Time.time-TimeStartGame), ShotsInGame);
				}
				Net.s.SendData (player, cmd.HIT, (byte)LastX, (byte)LastY); 
				p.enemyBoard [player] [LastInd] = 2000;
				SetHitMarker = true;
				HitOn = false;
				t = Time.time + p.battleTime;
				state = 300;	
			} else {
				sight.Wink ();
			}
		} else {
			// In mode 1 this side cannot target its own ship's cell; a shot needs an empty cell on
			// the own board and costs three shots when g.modeTU is 1.
			if (LastX == OTOx0 && LastY == OTOy0) {
				return;
			}
			if (p.ownBoard[player] [LastInd] == 0) {
				ShotsInGame++;
				if (g.modeTU == 1) {
					StatServer.s.gam.shots -= 3;
					g.s.SetShots ();
					StatServer.s.SendOnEveryShot ((int)(Time.time-TimeStartGame), ShotsInGame);
				}
				// HIT_OTO carries the target cell and this ship's first square, which the other
				// side mirrors in HitMode1.
				Net.s.SendData (player, cmd.HIT_OTO, (byte)LastX, (byte)LastY, (byte)ships [6].ship.sq [0].x, (byte)ships [6].ship.sq [0].y); 
				HitOn = false;
				state = 1410;
			} else {
				sight.Wink ();
			}
		}
	}

	void DrawShip ()
	{
		// Resets the search, then FindQuads collects the sunk ship's cells starting at the last
		// shot.
		l = 0;
		m = 0;
		horiz = true;
		for (int i = 0; i < 100; i++) {
			aa [i] = 0;
		}
		FindQuads (LastX, LastY);
		// With more than one cell the ship is horizontal when its first two cells share y; a
		// single cell keeps horizontal.
		if (l > 1) {
			horiz = s [0].y == s [1].y;
		}
		GameObject ship = Instantiate (oShipKill [l - 1]) as GameObject;
		ship.transform.SetParent (PivotKillShips, false);
		// The prefab for the found length is placed at cell s[m] and rotated 90 degrees when
		// vertical.
		ship.transform.position = pivot2.TransformPoint (s [m] + new Vector3 (0.5f, 0.5f, 0));
		if (!horiz) {
			ship.transform.eulerAngles = new Vector3 (0f, 0f, 90f);
		}
	}

	void FindQuads (int x_, int y_)
	{
		// Flood fill over hit cells, code 3000 and above, through the four neighbours; off-board,
		// visited or unhit cells stop it.
		if (x_ < 0 || y_ < 0 || x_ > 9 || y_ > 9) {
			return;
		}
		if (aa [x_ + 10 * y_] > 0) {
			return;
		}
		if (p.enemyBoard [player] [x_ + 10 * y_] < 3000) {
			return;
		}
		aa [x_ + 10 * y_] = 1;
		s [l] = new Vector3 (x_, y_, 0);
		// m follows the cell with a smaller x or y than the current one, so the prefab anchors at
		// the left or bottom end.
		if (l == 0) {
			m = 0;
		} else if (s [l].x < s [m].x || s [l].y < s [m].y) {
			m = l;
		}
		// Every ship cell marks all eight neighbours as empty water.
		DrawMarkers (x_, y_, true);
		l++;
		FindQuads (x_ - 1, y_);
		FindQuads (x_ + 1, y_);
		FindQuads (x_, y_ - 1);
		FindQuads (x_, y_ + 1);
	}

	void DrawMarkers (int x_, int y_, bool full_)
	{
		DrawMarker (x_ - 1, y_ - 1);
		DrawMarker (x_ - 1, y_ + 1);
		DrawMarker (x_ + 1, y_ - 1);
		DrawMarker (x_ + 1, y_ + 1);
		if (full_) {
			DrawMarker (x_ - 1, y_); 
			DrawMarker (x_, y_ - 1);
			DrawMarker (x_ + 1, y_);
			DrawMarker (x_, y_ + 1);
		}
	}

	void DrawMarker (int x_, int y_)
	{
		if (x_ < 0 || y_ < 0 || x_ > 9 || y_ > 9) {
			return;
		}
		// Cells already marked, 1000 and above, including the ship's own cells, are skipped, so
		// each cell gets at most one cross.
		if (p.enemyBoard [player] [x_ + 10 * y_] >= 1000) {
			return;
		}
		p.enemyBoard [player] [x_ + 10 * y_] += 1000;
		GameObject cross = Instantiate (oHit) as GameObject;
		cross.transform.SetParent (PivotHits, false);
		cross.transform.position = pivot2.TransformPoint (new Vector3 (x_ + 0.5f, y_ + 0.5f, 0));
	}

	public void DontWinkShip ()
	{//при нажатии на фон, чтоб снять свечение с последнего корабля
		Ship.sel = null;
	}

	public void Invite ()
	{
		Net.s.Invite ();
	}

	public void JoinToMatch ()
	{
	}

	public void OnEnemyDisconnect ()
	{
		// A disconnect wins only during play, states 300 to 499 or 1300 to 1499, but not in state
		// 1320 when the incoming missile is aimed at this ship, since that game is already lost.
		if ( (state >= 300 && state < 500) || (state >= 1300 && state < 1500 && !(state == 1320 && LastX == OTOx0 && LastY == OTOy0)) ) {
			tOTO1.text = "\nПРОТИВНИК ВЫШЕЛ\nИЗ БОЯ";
			Win ();
		}
	}

	public void ResetOnFinishGame ()
	{
		// Clears both sides' own and enemy boards.
		for (int i = 0; i < 100; i++) {
			p.ownBoard [0] [i] = 0;
			p.ownBoard [1] [i] = 0;
			p.enemyBoard [0] [i] = 0;
			p.enemyBoard [1] [i] = 0;
		}

	}

	void OnDestroy ()
	{
		// The scanner sound and lowered music would otherwise stay on after this object is gone.
		if (Sound.s.sScaner.isPlaying) {
			Sound.s.sScaner.Stop ();
			Sound.s.SetMusicVolume (1);
		}
	}

	void ShowResults ()
	{
		int min;
		// The elapsed seconds become minutes and two-digit seconds; for example 125 seconds shows
		// 2:05.
		int sec = (int)(Time.time-TimeStartGame);
		min = sec / 60;
		sec -= 60 * min;
		tTime.text = min + ":" + sec.ToString ("D2");
		tShots.text = ShotsInGame.ToString ();
		tWins.text = StatServer.s.gam.totalWins.ToString ();
		tTotalShots.text = StatServer.s.gam.totalMadeShots.ToString ();
		tTotalGames.text = (StatServer.s.gam.totalWins + StatServer.s.gam.totalLoses).ToString ();
	}

	public bool IsFighting ()
	{
		// Besides answering, this shows the interrupt panel when a match is under way from the
		// nickname exchange up to the end.
		if ((state >= 221 && state < 500) || (state >= 1221 && state < 1500)) {
			oPanelInterruptGame.SetActive (true);
			return true;
		} 
		return false;
	}

	public void OnYesQuitFighting ()
	{
		Lose (false);
		oPanelInterruptGame.SetActive (false);
	}

	public void OnNoQuitFighting ()
	{
		oPanelInterruptGame.SetActive (false);
	}

	public bool InGame ()
	{
		// Unlike IsFighting, only the classic states 300 and 400 and the mode 1 states 1300 to
		// 1499 count, without any UI effect.
		return state == 300 || state == 400 || (state >= 1300 && state < 1500);
	}

	// ----------robot----------

	public void StartBot (bool goFirst_)
	{
		oRightPanel.SetActive (false);
		oEnemyPanel.SetActive (true);
		// The bot starts with goFirst_; if true this side shoots first through Go, otherwise it
		// waits for the bot in state 300 with a fresh deadline.
		PlayerBot.s.StartGame (goFirst_);
		if (goFirst_) {
			Go ();
		} else {
			TimeStartGame = Time.time;
			ShotsInGame = 0;
			Sound.s.PlayLoadClip ();
			t = Time.time + p.battleTime;
			state = 300;
		}
	}
}
