/*
 * Plays the opponent side of mode 1 as a bot, driven by an integer state in Update. It talks to
 * the player only through Net's local queues: it reads queue 1, and its SendData calls with
 * fromBot_ 1 land in queue 0. StartGame places the bot's ship at random and chooses who moves
 * first. On its turn the bot waits, fires near the opponent's last reported position, waits out
 * the flight time, moves one step and passes the turn with GO. On the opponent's turn it answers
 * hits with KIL or GO.
 */
using UnityEngine;
/// <summary>
/// Codes are sent as byte 0 of each message, so their order sets the wire values, from NEW_STEP = 0
/// to DAM = 10.
/// </summary>
public enum cmd : byte { NEW_STEP, WIN, KIL, GO, HIT_LAST, HIT_OTO, RND, LOS, ATT, HIT, DAM}
public class PlayerBot : MonoBehaviour {

    public static PlayerBot s;
    public int[] debI = new int[2];
    public int state= 0;
    public byte[] dataIn; 
    public int LastX;
    public int LastY;
    public int LastInd;
    public int OTOx0;
    public int OTOy0;
    public int OTOx1 = 8;
    public int OTOy1 = 8;
    public int OTOx2 = 8;
    public int OTOy2 = 8;
    public float t;
    public float t0;
    public float t1;
    public int ShotsInGame;
    public float TimeStartGame;

        void Start() {
        s = this;
        // 1200 has no case in Update, so the bot waits there until StartGame sets a playing state.
        if (g.autoBot >= 0&&g.mode==1) {
            state = 1200;
        }
        debI[0] = g.autoBot;
        debI[1] = g.mode;
    }
	
	// Update is called once per frame
	void Update () {
        switch (state) {
            // Получили данные от соперника процедура установки
            case 1300: // Ждать
                state = 1310;
                break;
            // Opponent's turn: each queued message is handled once. Codes without a case end in
            // 10003 or 10005, which Update also has no case for.
            case 1310: // Ждать
                if (Net.s.DataInReady(1, out dataIn)) {

                    switch ((cmd)dataIn[0]) {
                        case cmd.GO:
                            GoMode1();
                            break;
                        case cmd.HIT_OTO:
                            HitMode1(); 
                            break;
                        case cmd.WIN:      
                            state = 0;
                            break;
                        case cmd.RND:          
                            state = 10005;
                            break;
                        case cmd.LOS:              
                            state = 0;
                            break;
                        default:
                            state = 10003;
                            break;
                    }
                }
                break;           
            case 1400:             // Первый раз мы ходим первые
                // The first shot comes after 5 to about 7 seconds.
                t = Time.time + 5 + Random.Range(0.1f, 2f);
                state = 1405;
                break;
            case 1405:
                if (t < Time.time) {
                    // LaunchRocketTime fires immediately and returns the flight time, so the turn
                    // continues after that time plus another 5 to 7 seconds.
                    t = Time.time + LaunchRocketTime() + 5 + Random.Range(0.1f, 2f);
                    state = 1420;
                }
                break;
            case 1420:
                if (t < Time.time) {
                    state = 1430;    
                }
                break;
            case 1430:
                // Expects GO in reply to its shot; KIL or WIN ends the bot's game with state 0.
                if (Net.s.DataInReady(1, out dataIn)) {
                    switch ((cmd)dataIn[0]) {
                        case cmd.GO:
                            state = 1440;
                            break;
                        case cmd.KIL:
                            //Ошибка расчётов на сервере!!!                         
                            state = 0;
                            break;
                        case cmd.WIN:
                            //Ошибка расчётов на сервере!!!                         
                            state = 0;
                            break;
                        default:
                            state = 10004;
                            break;
                    }
                }
                break;
            case 1440:
                t = Time.time + 5f;
                state = 1450;
                break;
            case 1450:
                // Moves to a neighbouring cell or stays put, then sends the new position with GO,
                // handing the turn to the opponent.
                if(t < Time.time) { 
                    MoveShip1();
                    Net.s.SendData(1, cmd.GO, (byte)OTOx0, (byte)OTOy0);
                    state = 1300;
                }
            break;
        }
    }

    public void StartGame(bool goFirst_) {
        TimeStartGame = Time.time;
        ShotsInGame = 0;
        if (g.mode == 1) {
            // начальные точки коррабля бота.
            OTOx0 = Random.Range(0, 3);
            OTOy0 = Random.Range(0, 3);
            OTOx1 = 8;
            OTOy1 = 8;
            OTOx2 = 8;
            OTOy2 = 8;
            if (goFirst_) {
                state = 1400; // ходим сначала мы
            } else {
                state = 1300; // ходит соперник
            }
        } else {
            
        }
    }

    void GoMode1() {
        state = 1400;
    }
    void HitMode1() {
        // HIT_OTO carries target x and y in bytes 1 and 2, and shooter x and y in bytes 3 and 4.
        // Each is mirrored with 9 - v, so a shot at (2,3) lands on the bot's (7,6).
        LastX = 9 - dataIn[1];
        LastY = 9 - dataIn[2];
        OTOx1 = 9 - dataIn[3];
        OTOy1 = 9 - dataIn[4];
        OTOx2 = 9 - dataIn[3];
        OTOy2 = 9 - dataIn[4];
        // An exact hit on the bot's ship answers KIL and stops the bot. Otherwise it reports its
        // position with GO and stays in 1310 for the next message.
        if (LastX == OTOx0 && LastY == OTOy0) {
            Net.s.SendData(1, cmd.KIL, (byte)OTOx0, (byte)OTOy0);
            state = 0;
        } else {
            Net.s.SendData(1, cmd.GO, (byte)OTOx0, (byte)OTOy0);

        }
    }

    void LaunchRocket() {
        // Fires the same shot as LaunchRocketTime without returning a flight time.
        int x = OTOx2 + Random.Range(-1, 2);
        int y = OTOy2 + Random.Range(-1, 2);
        if (x < 0) x = 0;
        if (y < 0) y = 0;
        if (x > 9) x = 9;
        if (y > 9) y = 9;
        StatServer.s.SendOnEveryShotBot((int)(Time.time - TimeStartGame),ShotsInGame+=1);
        Net.s.SendData(1, cmd.HIT_OTO, (byte)x, (byte)y, (byte)OTOx0, (byte)OTOy0);

    }
    float LaunchRocketTime() {
        // Aims within one cell of the opponent's last known position, since Random.Range(-1, 2)
        // gives -1, 0 or 1, then clamps to 0 to 9.
        int x = OTOx2 + Random.Range(-1, 2);
        int y = OTOy2 + Random.Range(-1, 2);
        if (x < 0) x = 0;
        if (y < 0) y = 0;
        if (x > 9) x = 9;
        if (y > 9) y = 9;
        // ShotsInGame is incremented before being passed, so the first shot reports 1.
        StatServer.s.SendOnEveryShotBot((int)(Time.time - TimeStartGame), ShotsInGame += 1);
        Net.s.SendData(1, cmd.HIT_OTO, (byte)x, (byte)y, (byte)OTOx0, (byte)OTOy0);
        int dx = OTOx0 - x;
        int dy = OTOy0 - y;
        // For example, with the ship at (1,1) and the target at (4,5), dx = -3 and dy = -4, so the
        // distance is 5 and the flight time is 3.5 seconds.
        return 0.7f*Mathf.Sqrt(dx * dx + dy * dy); // Расстояние от сюда до туда в клетках умножаем на 0.7 секунды.  
    }
    void MoveShip1() {
        int x, y;
        // Retries until the random step stays within 0 to 9. A step of (0,0) is allowed, so the
        // ship may not move.
        do {
            x = OTOx0 + Random.Range(-1, 2);
            y = OTOy0 + Random.Range(-1, 2);
        } while (x < 0||x>9||y<0||y>9);
        OTOx0 = x;
        OTOy0 = y;
    }

    public void WinLose(bool win_) // учёт статистики бота.
    {
        // Adds this match's duration in whole seconds and its shot count to the bot's server
        // totals.
        StatServer.s.bot.totalPlayTime += (int)(Time.time - TimeStartGame);
        StatServer.s.bot.totalMadeShots += ShotsInGame;
        StatServer.s.bot.totalGames++;
        if (win_) StatServer.s.bot.totalWins++;
        else StatServer.s.bot.totalLoses++;
    }
}
