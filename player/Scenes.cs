// Unity's part: the six scenes the scripts load, built in code with the inspector's objects, components and references.
using System;
using KiiCorp.Cloud.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Unity's EventTrigger: the inspector's pointer-down and pointer-up actions.
class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	/// <summary>
	/// Both actions are invoked with no null check, so each must be set before the object can get a
	/// pointer event; Side sets them to a ship handle's TakeShip and DropShip.
	/// </summary>
	public Action down, up;
	public void OnPointerDown(PointerEventData e) { down(); }
	public void OnPointerUp(PointerEventData e) { up(); }
}

static class Scenes {
	const float CamSize = 675.5f;	// what g.CameraScaling gives on a 540x960 screen
	/// <summary>
	/// On a 960-pixel-high screen K = 1351 / 960 ≈ 1.407; it reads Screen.height on each use, so a
	/// canvas gets the scale for the screen size at the moment it is built.
	/// </summary>
	static float K { get { return 2 * CamSize / Screen.height; } }	// world units a screen pixel

	/// <summary>
	/// Pairs each scene name with the method that builds it; four names carry suffixes (_news,
	/// _options, _rating, _buy) that the builder names lack.
	/// </summary>
	public static void Register() {
		EngineHost.AddScene("Sc_0", Sc_0);
		EngineHost.AddScene("Sc_11_news", Sc_11);
		EngineHost.AddScene("Sc_12_options", Sc_12);
		EngineHost.AddScene("Sc_13_rating", Sc_13);
		EngineHost.AddScene("Sc_21_buy", Sc_21);
		EngineHost.AddScene("Sc_3", Sc_3);
	}

	// === BUILDING BLOCKS ===
	static GameObject Go(string name, Transform parent, float x = 0, float y = 0, bool active = true) {
		var o = new GameObject(name, typeof(RectTransform));
		if (parent != null) o.transform.SetParent(parent, false);
		o.transform.localPosition = new Vector3(x, y, 0);
		o.SetActive(active);
		return o;
	}
	static GameObject Img(string name, Transform parent, float x = 0, float y = 0, bool active = true) {
		GameObject o = Go(name, parent, x, y, active);
		o.AddComponent<Image>();
		return o;
	}
	static Text Txt(string name, Transform parent, float x, float y, string text = "") {
		Text t = Go(name, parent, x, y).AddComponent<Text>();
		t.text = text;
		return t;
	}
	// A button: an image with its label; what it does is typed as "click TARGET METHOD".
	static Text Btn(string name, Transform parent, float x, float y, string label = "") {
		return Txt("Label", Img(name, parent, x, y).transform, 0, 0, label);
	}
	static T Add<T>(string name, Transform parent, float x = 0, float y = 0, bool active = true) where T : Component {
		return Go(name, parent, x, y, active).AddComponent<T>();
	}
	/// <summary>
	/// Puts the canvas origin at the screen's bottom-left corner and scales it by K, so one local
	/// unit is one screen pixel: on a 540x960 screen the position is about (-380, -675.5), and a
	/// child at (270, 480) lands at the world origin, the camera's centre. Items placed at (270,
	/// 480) below are therefore centred only on a 540x960 screen.
	/// </summary>
	static Transform Canvas(string name, Transform parent) {
		GameObject o = Go(name, parent);
		o.transform.position = new Vector3(-Screen.width / 2f * K, -Screen.height / 2f * K, 0);
		o.transform.localScale = new Vector3(K, K, 1);
		return o.transform;
	}
	/// <summary>
	/// The camera sits at the world origin, 100 units back; its orthographicSize of CamSize makes
	/// the view 2 × CamSize = Screen.height × K world units high, which is what lets Canvas map
	/// local units to pixels. The returned canvas has no parent.
	/// </summary>
	static Transform Scene() {
		var cam = new GameObject("Main Camera");
		cam.transform.position = new Vector3(0, 0, -100);
		cam.AddComponent<Camera>().orthographicSize = CamSize;
		return Canvas("Canvas", null);
	}
	/// <summary>
	/// A silent mono clip at 44,100 samples a second, so it lasts the given seconds: Clip("music",
	/// 60) holds 2,646,000 samples.
	/// </summary>
	static AudioClip Clip(string name, int seconds) {
		return AudioClip.Create(name, 44100 * seconds, 1, 44100, false);
	}
	// The main buttons along the bottom of a scene.
	static MainButtons Buttons(string name, Transform c, PlayerMy pl, out Text rating, out Text news, out Text buy, out Text play, out Text options, bool active = true) {
		MainButtons b = Add<MainButtons>(name, c, 0, 40, active);
		b.pl = pl;
		rating = Btn("Rating", b.transform, 60, 0);
		news = Btn("News", b.transform, 165, 0);
		buy = Btn("Arsenal", b.transform, 270, 0);
		play = Btn("Play", b.transform, 375, 0);
		options = Btn("Options", b.transform, 480, 0);
		foreach (Text t in new[] { rating, news, buy, play, options }) t.gameObject.AddComponent<TextButtonColorize>().yellow = true;
		return b;
	}
	/// <summary>
	/// For screens without a PlayerMy: always named Buttons and active, with the Rating and Options
	/// labels built but not handed back.
	/// </summary>
	static void Buttons(Transform c, out Text news, out Text buy, out Text play) {
		Text r, o;
		Buttons("Buttons", c, null, out r, out news, out buy, out play, out o);
	}

	// === Sc_0: the kept root ===
	static void Sc_0() {
		// Only the camera is used from this; the returned canvas stays empty, since this scene's
		// interface hangs on CanvasG under Main.
		Scene();
		var main = new GameObject("Main");
		g gg = main.AddComponent<g>();
		Net net = main.AddComponent<Net>();
		StatServer stat = main.AddComponent<StatServer>();
		Sound snd = main.AddComponent<Sound>();
		deb d = main.AddComponent<deb>();
		main.AddComponent<MyLeaderboard>();
		Push push = main.AddComponent<Push>();
		push.kiiPushPlugin = main.AddComponent<KiiPushPlugin>();
		Transform cg = Canvas("CanvasG", main.transform);

		gg.label = Labels.All();
		gg.WarningShots = Labels.WarningShots;
		gg.CamSize = CamSize;
		gg.tTimer = Txt("Timer", cg, 60, 915);
		gg.tShots = Txt("Shots", cg, 480, 915);
		net.tPlayer1 = Txt("Player1", cg, 135, 890);
		net.tPlayer2 = Txt("Player2", cg, 405, 890);
		net.cPlayer1Text = Color.white;
		net.diagnostics = Txt("Diagnostics", cg, 270, 480);
		PersonalNewsBar bar = Add<PersonalNewsBar>("NewsBar", cg, 270, 870);
		bar.canvasG = cg.gameObject;

		// The three popups share one layout: hidden at the centre (270, 480), title 150 above,
		// message at the centre, buttons 150 below; StatServer keeps each popup object and its two
		// texts but none of the button labels.
		GameObject pn = Img("PersonalNews", cg, 270, 480, false);
		stat.oPersonalNews = pn;
		stat.tPersonalMessageTitle = Txt("Title", pn.transform, 0, 150);
		stat.tPersonal = Txt("Message", pn.transform, 0, 0);
		Btn("Close", pn.transform, 0, -150, "OK");
		GameObject ws = Img("WarningShots", cg, 270, 480, false);
		stat.oWarningShots = ws;
		stat.tWarningShotsTitle = Txt("Title", ws.transform, 0, 150);
		stat.tWarningShots = Txt("Message", ws.transform, 0, 0);
		Btn("OK", ws.transform, -80, -150, "OK");
		Btn("Close", ws.transform, 80, -150, "X");
		GameObject wc = Img("WarningConnection", cg, 270, 480, false);
		stat.oWarningConnection = wc;
		stat.tWarningConnectionTitle = Txt("Title", wc.transform, 0, 150);
		stat.tWarningConnection = Txt("Message", wc.transform, 0, 0);
		Btn("OK", wc.transform, 0, -150, "OK");
		net.oBonusPanel = Img("BonusPanel", cg, 270, 480, false);

		// Unlike the popups the debug panel starts active, and g.oCanvas and net.DebugPanel both
		// point at it.
		GameObject dp = Img("DebugPanel", cg, 270, 480);
		gg.oCanvas = net.DebugPanel = dp;
		d.scroll = Add<ScrollRect>("Log", dp.transform, 0, 200);
		d.tDebL = d.scroll.gameObject.AddComponent<Text>();
		d.tDebR = new Text[11];
		// Eleven rows 20 pixels apart, R0 at y -20 down to R10 at -220, leaving the state and
		// error lines room from -260 down.
		for (int i = 0; i < d.tDebR.Length; i++) d.tDebR[i] = Txt("R" + i, dp.transform, 0, -20 - 20 * i);
		net.tStateP = Txt("StateP", dp.transform, 0, -260);
		net.tStateN = Txt("StateN", dp.transform, 0, -280);
		net.tError = Txt("Error", dp.transform, 0, -300);
		net.tDebButton = Btn("Lang", dp.transform, 0, -340, "ENG");

		snd.cMusic = Clip("music", 60);
		snd.cDanger = Clip("danger", 1);
		snd.cScaner = Clip("scaner", 2);
		snd.cScaner2 = Clip("scaner2", 1);
		snd.cTimer = Clip("timer", 1);
	}

	// === Sc_11: news ===
	static void Sc_11() {
		Transform c = Scene();
		Sc_11 sc = Add<Sc_11>("NewsScreen", c);
		sc.tTimer = Txt("TimerLabel", c, 60, 940);
		sc.tShots = Txt("ShotsLabel", c, 480, 940);
		sc.tBreakingNews = Txt("BreakingNews", c, 270, 850);
		sc.tNews = Txt("NewsText", c, 270, 700);
		sc.tCurrentData = Txt("RulesTitle", c, 270, 520);
		sc.tRules = Txt("Rules", c, 270, 350);
		// Sc_11 keeps the Arsenal and Play labels; the News label is dropped.
		Buttons(c, out Text news, out sc.tArsenal, out sc.tPlay);
	}

	// === Sc_12: options ===
	static void Sc_12() {
		Transform c = Scene();
		// The options widgets are children of this panel image at (270, 480), so their coordinates
		// are relative to the screen centre, while the timer and shots labels stay on the canvas.
		Sc_12_options sc = Img("OptionsScreen", c, 270, 480).AddComponent<Sc_12_options>();
		Transform o = sc.transform;
		sc.tTimer = Txt("TimerLabel", c, 60, 940);
		sc.tShots = Txt("ShotsLabel", c, 480, 940);
		sc.tSight = Img("SightMark", o, 0, 200).transform;
		sc.oFinger = Img("Finger", o, 0, 200);
		sc.tMusic = Txt("MusicLabel", o, -150, -60);
		sc.music = Add<Slider>("Music", o, 50, -60);
		sc.tSound = Txt("SoundLabel", o, -150, -130);
		sc.sound = Add<Slider>("Sound", o, 50, -130);
		sc.tComments = Txt("CommentsLabel", o, -150, -200);
		sc.TextOTO = new[] { Add<Toggle>("CommentsOn", o, 0, -200), Add<Toggle>("CommentsOff", o, 120, -200) };
		Buttons(c, out sc.tNews, out Text buy, out sc.tPlay);
	}

	// === Sc_13: rating ===
	static readonly string[] columns = { "Victories", "Battles", "Shots", "Time", "Percent" };
	static void Sc_13() {
		Transform c = Scene();
		Sc_13 sc = Add<Sc_13>("RatingScreen", c);
		sc.tTimer = Txt("TimerLabel", c, 60, 940);
		sc.tShots = Txt("ShotsLabel", c, 480, 940);
		sc.title = Txt("Title", c, 270, 880);
		sc.tLeaderboard = Btn("Leaderboard", c, 270, 100);
		sc.col = Color.yellow;
		sc.oColumn = new GameObject[5];
		sc.oColumnButton = new CanvasRenderer[5];
		// Header buttons sit 80 pixels apart at x 150, 230, 310, 390 and 470, the same x values as
		// the row fields below other than Gamer; each button image gets a CanvasRenderer, reached
		// through the label's parent, and a hidden column image under it.
		for (int i = 0; i < 5; i++) {
			Text h = Btn(columns[i], c, 150 + 80 * i, 845, columns[i]);
			sc.oColumnButton[i] = h.transform.parent.gameObject.AddComponent<CanvasRenderer>();
			sc.oColumn[i] = Img("Column" + columns[i], c, 150 + 80 * i, 480, false);
		}
		sc.scroll = Add<ScrollRect>("Scroll", c);
		sc.panel = (RectTransform)Go("Panel", sc.scroll.transform).transform;
		sc.rrParent = sc.panel;
		sc.rrPos = new Vector3(0, 815, 0);
		sc.rrStep = -26;

		// The row template is built with no parent inside this EngineHost.buildingAssets bracket,
		// as Side does for its ship prefabs, and is kept only as sc.oRatingRow.
		EngineHost.buildingAssets = true;
		RatingRow row = new GameObject("Row", typeof(RectTransform)).AddComponent<RatingRow>();
		row.gamer = Txt("Gamer", row.transform, 60, 0);
		row.victory = Txt("Victory", row.transform, 150, 0);
		row.battles = Txt("Battles", row.transform, 230, 0);
		row.shots = Txt("Shots", row.transform, 310, 0);
		row.time = Txt("Time", row.transform, 390, 0);
		row.percent = Txt("Percent", row.transform, 470, 0);
		row.oMyRow = Img("MyRow", row.transform, 10, 0, false);
		EngineHost.buildingAssets = false;
		sc.oRatingRow = row.gameObject;
		Buttons(c, out sc.tNews, out Text buy, out sc.tPlay);
	}

	// === Sc_21: the Arsenal ===
	static void Sc_21() {
		Transform c = Scene();
		Sc_21 sc = Add<Sc_21>("ArsenalScreen", c);
		// Billing sits on the same object as Sc_21; its Buy200 to Buy5000 methods match the
		// buttons' names and amounts.
		sc.gameObject.AddComponent<Billing>();
		sc.tTimer = Txt("TimerLabel", c, 60, 940);
		sc.tShots = Txt("ShotsLabel", c, 480, 940);
		sc.tArsenal = Txt("Title", c, 270, 860);
		sc.sBuys = Labels.Buys;
		// One button per pack, 110 pixels apart from y 740 down to 300, each named after its
		// amount; the labels start empty.
		int[] packs = { 200, 1000, 2000, 3000, 5000 };
		sc.tBuys = new Text[5];
		for (int i = 0; i < 5; i++) sc.tBuys[i] = Btn("Buy" + packs[i], c, 270, 740 - 110 * i);
		sc.oEditorBuy = Img("EditorBuy", c, 270, 480, false);
		sc.tEditorBuy = Txt("Message", sc.oEditorBuy.transform, 0, 0);
		Buttons(c, out sc.tNews, out Text buy, out sc.tPlay);
	}

	// === Sc_3: the battle ===
	static void Sc_3() {
		Transform c = Scene();
		Sc_3 sc = Add<Sc_3>("Sc_3", c);
		Server sr = Add<Server>("Server", c);
		sr.debI = new int[4];
		Danger danger = Add<Danger>("Danger", c);
		Add<PlayerBot>("PlayerBot", c);

		// Side must run first: the labels below hang on objects it creates, such as
		// pl.oResultPanel, pl.oButton1 and pl.oPass.
		PlayerMy pl = Side("", c, 0, danger, sr);
		// The bot's side is built under an inactive BotPlayer object 2000 pixels to the right, off
		// the screen; its PlayerMy goes on BotPlayer itself and its object names start with Bot.
		PlayerMy bot = Side("Bot", Go("BotPlayer", c, 2000, 0, false).transform, 1, danger, sr);
		bot.AI = bot.gameObject.AddComponent<AIClassic>();
		pl.player1 = bot;
		sc.sPlayerMy = pl;

		sc.tTimer = Txt("TimerLabel", c, 60, 940);
		sc.tShots = Txt("ShotsLabel", c, 480, 940);
		sc.tMode = new[] { Txt("Mode0", c, 150, 860), Txt("Mode1", c, 270, 860), Txt("Mode2", c, 390, 860) };
		sc.lineGameMode = new[] { (RectTransform)Go("Line0", c, 150, 850).transform, (RectTransform)Go("Line1", c, 390, 850).transform };
		// The first bar is active and keeps the News and Arsenal labels; the second, Buttons3,
		// starts hidden and also keeps Play, while the out variables rating and options are reused
		// just to drop labels.
		pl.oMainButtons = Buttons("Buttons", c, pl, out Text rating, out sc.tNews, out sc.tBuy, out Text play, out Text options).gameObject;
		pl.oMainButtons3 = Buttons("Buttons3", c, pl, out rating, out sc.tNews3, out sc.tBuy30, out sc.tPlay3, out options, false).gameObject;
		sc.tNews30 = Btn("News", pl.oResultPanel.transform, 0, -200);

		sc.tAuto = Txt("Label", pl.oButton1[0].transform, 0, 0);
		sc.tAttack = Txt("Label", pl.oButton2[0].transform, 0, 0);
		sc.tTemporarilyUnavailable = Txt("Unavailable", pl.oDontPass.transform, 0, 0);
		sc.tPassword = Txt("PasswordLabel", pl.oPass.transform, -150, 0);
		sc.tForPrivateGame = Txt("ForPrivateGame", pl.oPass.transform, 0, -30);

		Transform r = pl.oResultPanel.transform;
		sc.tVictory = Txt("Title", pl.oWin.transform, 0, 0);
		sc.tDefeat = Txt("Title", pl.oLose.transform, 0, 0);
		sc.tWGameTime = Txt("GameTimeLabel", r, -100, 100);
		sc.tWShots = Txt("ShotsLabel", r, -100, 60);
		sc.tWWins = Txt("WinsLabel", r, -100, 20);
		sc.tWTotalShots = Txt("TotalShotsLabel", r, -100, -20);
		sc.tWTotalGames = Txt("TotalGamesLabel", r, -100, -60);

		Transform q = pl.oPanelInterruptGame.transform;
		sc.tWarningTitle = Txt("Title", q, 0, 100);
		sc.tWarningMessage = Txt("Message", q, 0, 40);
		sc.tYes = Btn("Yes", q, -80, -60);
		sc.tNo = Btn("No", q, 80, -60);

		// Both mode panels start active over the screen centre; in the tournament panel the
		// Tournament label is grey, and its hint is built as a button, unlike ModeHint.
		sc.oPanelMode = Img("ModePanel", c, 270, 480);
		sc.tGameMode = Txt("Title", sc.oPanelMode.transform, 0, 150);
		sc.tClassic = Btn("Classic", sc.oPanelMode.transform, 0, 50);
		sc.tDuel = Btn("Duel", sc.oPanelMode.transform, 0, -30);
		sc.tInSettings = Txt("ModeHint", sc.oPanelMode.transform, 0, -130);
		sc.oPanelModeTU = Img("TournamentPanel", c, 270, 480);
		sc.tGameModeTU = Txt("Title", sc.oPanelModeTU.transform, 0, 150);
		sc.tTutorial = Btn("Tutorial", sc.oPanelModeTU.transform, 0, 50);
		sc.tTournament = Btn("Tournament", sc.oPanelModeTU.transform, 0, -30);
		sc.tTournament.color = new Color(0.5f, 0.5f, 0.5f);
		sc.tInSettingsTU = Btn("TournamentHint", sc.oPanelModeTU.transform, 0, -130);
	}

	/// <summary>
	/// Deck count per ship, with types[i] and handlePlaces[i] belonging to handle i: one
	/// four-decker, two three-deckers, three two-deckers and four one-deckers, ten ships in all.
	/// </summary>
	static readonly int[] types = { 4, 3, 3, 2, 2, 2, 1, 1, 1, 1 };
	/// <summary>
	/// Handle positions in RightPanel pixels, one y row per ship size: the four-decker at (80,
	/// 400), handle 3, a two-decker, at (80, 280).
	/// </summary>
	static readonly float[,] handlePlaces = { { 80, 400 }, { 80, 340 }, { 280, 340 }, { 80, 280 }, { 220, 280 }, { 360, 280 }, { 80, 220 }, { 160, 220 }, { 240, 220 }, { 320, 220 } };

	// One side of the battle: the person's (player 0) or the bot's (player 1, off the screen).
	static PlayerMy Side(string n, Transform c, int player, Danger danger, Server sr) {
		// For player 0 a new Player child holds the component; for the bot it goes on c itself.
		// The prefix n keeps the two sides' object names apart.
		PlayerMy pl = player == 0 ? Add<PlayerMy>("Player", c) : c.gameObject.AddComponent<PlayerMy>();
		pl.player = player;
		pl.danger = danger;
		pl.sr = sr;
		Img(n + "MyBoard", c, 270, 680);
		pl.pivot1 = Go(n + "Pivot1", c, 70, 480).transform;
		// Scaled by 40, so one local unit under a pivot is 40 pixels: deck images at x = 0, 1, 2
		// stand 40 pixels apart, and StartZone at (1.5, 1.5) lies 60 pixels right and up from the
		// pivot.
		pl.pivot1.localScale = new Vector3(40, 40, 1);
		Pivot pv = pl.pivot1.gameObject.AddComponent<Pivot>();
		pv.pl = pl;
		pl.mask1 = Go(n + "Mask1", pl.pivot1).transform;
		Mask mk = pl.mask1.gameObject.AddComponent<Mask>();
		mk.pl = pl;

		GameObject right = Go(n + "RightPanel", c);
		right.AddComponent<CanvasGroup>();
		pl.oRightPanel = right;
		GameObject enemy = Go(n + "EnemyPanel", c, 0, 0, false);
		enemy.AddComponent<CanvasGroup>().alpha = 0;
		pl.oEnemyPanel = enemy;
		pl.pivot2 = Go(n + "Pivot2", enemy.transform, 70, 60).transform;
		pl.pivot2.localScale = new Vector3(40, 40, 1);
		pv = pl.pivot2.gameObject.AddComponent<Pivot>();
		pv.pl = pl;
		pv.index = 1;
		pl.PivotHits = Go(n + "Hits", pl.pivot2).transform;
		pl.PivotKillShips = Go(n + "Sunk", pl.pivot2).transform;
		pl.sight = Sight(n + "EnemyBoard", enemy.transform, 270, 260, pl, pl.pivot2);
		pl.oEnemyPanelMode1 = Go(n + "EnemyPanelDuel", c, 0, 0, false);

		pl.oPanelOTO = Go(n + "DuelPanel", c, 0, 0, false);
		pl.tOTO1 = Txt(n + "DuelText", pl.oPanelOTO.transform, 270, 440);
		pl.sightOTO = Sight(n + "DuelBoard", pl.oPanelOTO.transform, 270, 680, pl, pl.pivot1);
		pl.oOTORadar = Img(n + "Radar", pl.oPanelOTO.transform, 470, 680);
		Radar radar = pl.oOTORadar.AddComponent<Radar>();
		radar.t1 = 2; radar.t2 = 1; radar.t3 = 1; radar.v = 100;
		pl.oPanelOTOZone = Img(n + "Zone", pl.pivot1, 0, 0, false);
		pl.oPanelOTOZoneStart = Img(n + "StartZone", pl.pivot1, 1.5f, 1.5f, false);
		pl.oPanelOTOShipEnemy = Img(n + "EnemyShip", pl.pivot1, 0, 0, false);
		pl.oPanelOTOShipEnemy.AddComponent<FlashOn>();
		pl.oOTOHitMarker = Img(n + "HitMarker", pl.pivot1, 0, 0, false);
		pl.oOTOHitMarker.AddComponent<FlashOn>();
		pl.missile = Add<Missile>(n + "Missile", pl.pivot1);
		pl.missile.oMissile = Go(n + "Rocket", pl.missile.transform, 0, 0, false);
		pl.missile.oiMissile = Img(n + "RocketImage", pl.missile.oMissile.transform);
		pl.missile.oPath = Img(n + "Trail", pl.missile.oMissile.transform);
		pl.missile.tUp = Txt(n + "Up", pl.missile.oMissile.transform, 0, 0);
		pl.missile.tDown = Txt(n + "Down", pl.missile.oMissile.transform, 0, 0);

		pl.oResultPanel = Img(n + "ResultPanel", c, 270, 480, false);
		Transform r = pl.oResultPanel.transform;
		pl.oWin = Go("Victory", r, 0, 180, false);
		pl.oLose = Go("Defeat", r, 0, 180, false);
		pl.tTime = Txt("GameTime", r, 100, 100);
		pl.tShots = Txt("Shots", r, 100, 60);
		pl.tWins = Txt("Wins", r, 100, 20);
		pl.tTotalShots = Txt("TotalShots", r, 100, -20);
		pl.tTotalGames = Txt("TotalGames", r, 100, -60);
		pl.oPanelInterruptGame = Img(n + "LeavePanel", c, 270, 480, false);
		pl.oGreenArrow = Img(n + "GreenArrow", c, 270, 470, false);
		pl.oRedArrow = Img(n + "RedArrow", c, 270, 470, false);

		pl.oButton1 = new[] { Img(n + "Auto", c, 100, 130), Img(n + "AutoOff", c, 100, 130, false) };
		pl.oButton2 = new[] { Img(n + "Attack", c, 440, 130), Img(n + "AttackOff", c, 440, 130, false) };
		foreach (GameObject b in new[] { pl.oButton1[0], pl.oButton2[0] }) {	// the image a pressed button shows
			Img("Pressed", b.transform, 0, 0, false);
			b.AddComponent<TextureButtonActivate>();
		}
		pl.oDontPass = Go(n + "NoPassword", c, 270, 180, false);
		pl.oPass = Go(n + "PasswordPanel", c, 270, 180, false);
		pl.pass = Add<InputField>(n + "Password", pl.oPass.transform, 60, 0);

		EngineHost.buildingAssets = true;
		pl.oHit = new GameObject("Miss", typeof(RectTransform), typeof(Image));
		pl.oHitDamage = new GameObject("Hit", typeof(RectTransform), typeof(Image));
		// Index t - 1 holds the ship of t decks; oShip and oShipKill are not allocated here, so
		// PlayerMy must already give each at least four entries.
		for (int t = 1; t <= 4; t++) {
			pl.oShip[t - 1] = ShipPrefab(t);
			GameObject kill = new GameObject("Sunk" + t, typeof(RectTransform));
			for (int i = 0; i < t; i++) Img("Deck", kill.transform, i, 0);
			pl.oShipKill[t - 1] = kill;
		}
		EngineHost.buildingAssets = false;

		pl.ships = new ShipHandle[10];
		for (int i = 0; i < 10; i++) {
			ShipHandle h = Img(n + "Handle" + i, right.transform, handlePlaces[i, 0], handlePlaces[i, 1]).AddComponent<ShipHandle>();
			h.type = types[i];
			h.ShipIndex = i;
			h.pl = pl;
			h.tTarget = Go("Target", h.transform).transform;
			EventTrigger e = h.gameObject.AddComponent<EventTrigger>();
			e.down = h.TakeShip;
			e.up = h.DropShip;
			pl.ships[i] = h;
		}
		return pl;
	}

	static Sight Sight(string name, Transform parent, float x, float y, PlayerMy pl, Transform pivot) {
		Sight s = Img(name, parent, x, y).AddComponent<Sight>();
		s.pl = pl;
		s.tPivot = pivot;
		s.oX = Img("SightX", s.transform, 0, 210, false);
		s.oY = Img("SightY", s.transform, -210, 0, false);
		s.oSight = Img("Crosshair", s.transform, 0, 0, false);
		return s;
	}

	static GameObject ShipPrefab(int type) {
		var o = new GameObject("Ship" + type, typeof(RectTransform), typeof(CanvasRenderer), typeof(Image), typeof(CanvasGroup), typeof(Animation));
		Ship ship = o.AddComponent<Ship>();
		ship.cg = Color.green;
		ship.cr = new Color(1, 0, 0);
		ship.tShip = Go("tShip", o.transform).transform;
		// sq always has four slots, but only the first type entries are filled: a two-decker has
		// sq[0] and sq[1] at x 0 and 1, while sq[2] and sq[3] stay null.
		ship.sq = new ShipQ[4];
		for (int i = 0; i < type; i++) {
			ship.sq[i] = Img("Deck", o.transform, i, 0).AddComponent<ShipQ>();
			ship.sq[i].ship = ship;
		}
		return o;
	}
}
