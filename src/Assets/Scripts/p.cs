using UnityEngine;

public class p {
// === BOARDS =============== [player][x+10*y]
	public static int[][] ownBoard={ new int[100], new int[100] };	// 0- water, ShipIndex*10+n- ship, 2000- shot at, +3000- hit
	/// <summary>
	/// Index x+10*y: cell (3,4) is 43, and index/10 gives the row.
	/// </summary>
	public static int[][] enemyBoard={ new int[100], new int[100] };	// as known: 1000- marked free, 2000- shot, 3000- hit

// === TIMES ================
	public static float serverTime=10.0f;		// wait for the stats server
	public static float timer=15.0f;			// a turn
	/// <summary>
	/// Indexed by TextOTO, which is 0 or 1.
	/// </summary>
	public static float[] timer1={ 10.0f, 10.0f };	// a duel's turn, by TextOTO
	/// <summary>
	/// (10+1)*20+15 = 235 s.
	/// </summary>
	public static float battleTime=(10.0f+1.0f)*20+timer;	// the enemy's longest run of hits (20 decks, up to 10+1 s each) and a turn
	public static float SightWinkT=0.2f;
	public static float alphaV=2.0f;			// panels fade per second

// === OPTIONS ==============
	public static float CameraSize;
	public static Vector3 SightOffset;
	public static float MusicVolumeSc3=0.5f;
	public static int TextOTO=1;				// 1- comments on
	public static int[] Messages=new int[4];	// messages already seen, by type+2*common
	public static string KiiPass="";			// the push server's password, made at random when its user registers

// === STATE ================
	public static bool passwordTrig;
	public static int xOTO;
	public static int yOTO;
	public static int BonusDateNew;
}
