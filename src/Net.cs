/*
 * Drives the online side of a two-player game through one integer state that Update polls every
 * frame. The sequence runs from sign-in with Google Play Games (or a fixed editor identity),
 * through fetching or registering the player on the statistics server and push-notification
 * registration, to quick-match room creation, joining and leaving. Room events arrive through the
 * RealTimeMultiplayerListener callbacks, which set MyPart, EnPart, participants, the timer t and
 * state for Update to act on. Outgoing moves go to the network or, when g.autoBot is at least
 * zero, straight into the two local InputBuf queues that game code polls through DataInReady.
 */
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.UI;

 public class Net : MonoBehaviour, RealTimeMultiplayerListener { 
    /// <summary>
    /// Scratch payload for Send: each call rewrites only byte 0, and the other four bytes go out
    /// with whatever they currently hold.
    /// </summary>
    public byte[] dataMy = new byte[5];
    public int debI;
    public byte[] debY;
    public string debS;
    /// <summary>
    /// Network state number that Update switches on. 15 is the idle signed-in state, 18 to 40 are
    /// match states, and InRoom reports true only at 40.
    /// </summary>
    public int state = 0;
    public string sStateE = "";
    public Text diagnostics;
    public Text tError;
    public Text tStateP;
    public string sStateP;
    public Text tStateN;
    public string sStateN;
    public PlayerMy pl;
    public PlayerMy bot;
    /// <summary>
    /// Last values shown by StateE, StateP and StateN; starting at -1 means a first call with any
    /// other value is recorded.
    /// </summary>
    public int iStateE = -1;
    public int iStateP = -1;
    public int iStateN = -1;
    /// <summary>
    /// Set only by a successful Play Games sign-in. In the editor it stays false, so state 50 falls
    /// back to state 0 instead of 15.
    /// </summary>
    private bool login;
    public string MyName;
    public string MyUID;
    public bool ServerRegistrationIsDone;
    private int MyNum;
    private int EnNum;
    private string MyId;
    private string EnId;
    /// <summary>
    /// Singleton handle assigned in Start; other classes reach the network layer through Net.s.
    /// </summary>
    public static Net s;
    public Text tPlayer1;
    public Text tPlayer2;
    public Text tDebButton;
    public Color cPlayer1Text;
    public GameObject DebugPanel;
    public GameObject oBonusPanel;
    /// <summary>
    /// Deadline in Time.time seconds, shared by the timed states of Update: the sign-in timeout,
    /// the server reply timeouts, the room display delay and the room-left delay.
    /// </summary>
    private float t = 0f;
    public Participant MyPart;
    public Participant EnPart;
    /// <summary>
    /// Connected room participants, null until the first successful OnRoomConnected. While it is
    /// non-null, Update prints the participants to the debug rows.
    /// </summary>
    private List<Participant> participants;
    private string error;
    public static bool BlockSignout;
    public string CurrentDate;
    /// <summary>
    /// Per-side incoming queues: index 0 receives network messages and bot output, and index 1
    /// receives the local side's output when a bot opponent is active.
    /// </summary>
    public InputBuf[] inBuf = new InputBuf[2];

    void Awake() {
    }

    void Start() {
        // Only the first instance becomes Net.s; a later instance still runs but is not reachable
        // through the static.
        if (s == null) {
            s = this;
        }

        // In the editor Play Games is skipped: a fixed name and ID are used and the state jumps to
        // 10, straight to the statistics-server steps.
        if (Application.isEditor) {
            MyName = "Editor Player";
            MyUID = "123456789012345678901";
            tPlayer1.text = MyName;
            state = 10;
        }
        else {
            // Явное превентивное подключение к сервисам Play Games
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().WithInvitationDelegate(OnGotInvitation).Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            // The callback runs later, and until then state passes from 0 to 1, so the sign-in
            // timeout is already counting. A successful sign-in assigns 10 directly, overriding 1
            // or 999.
            Social.localUser.Authenticate((bool success) => {
                if (success) {
                    deb.s.Deb(" Login success ------");
                    state = 10;
                    login = true;
                    MyName = Social.localUser.userName;
                    tPlayer1.text = MyName;
                    MyUID = Social.localUser.id;
                }
                else {
                    deb.s.Deb(" Login failed ------");
                }
            });
        }
        // Both queues must exist before NewMatch, SendData or DataInReady are called.
        inBuf[0] = new InputBuf();
        inBuf[1] = new InputBuf();

    }
    /// <summary>
    /// Starts a sign-in and returns whatever ok holds when Authenticate returns; ok is assigned
    /// only inside the callback, which on success also sets state 10.
    /// </summary>
    bool Autent() {
        bool ok = false;
        // Войти в аккаунт без вывода кнопки входа или Toast-сообщения 
        Social.localUser.Authenticate((bool success) => {
            ok = success;
            if (success) {
                deb.s.Deb(" Login success ------");
                state = 10;
                login = true;
            }
            else {
                deb.s.Deb(" Login failed ------");
            }
        });
        return ok;
    }

    // Update is called once per frames
    void Update() {
        // Records the state in the on-screen Net history before acting on it, so each state seen
        // at the start of a frame appears there, newest first.
        StateN(state);
        // Debug rows 4 to 6 show own ID, opponent ID and count. Each participant then takes two
        // rows from row 7, so two participants fill rows 7 to 10.
        if (participants != null) {
            deb.s.Deb(4, "My ID = " + MyPart.ParticipantId);
            deb.s.Deb(5, "En ID = " + EnPart.ParticipantId);
            deb.s.Deb(6, "Partic Num = " + participants.Count);
            int i = 7;
            int j = 0;
            foreach (Participant v in participants) {
                deb.s.Deb(i, "P" + j.ToString() + " id = " + v.ParticipantId);
                i++;
                deb.s.Deb(i, "P" + j.ToString() + "name = " + v.DisplayName);
                i++;
                j++;
            }
        }

        switch (state) {
            case 0:
                // p.serverTime is the sign-in grace period: if state 10 is not reached before t,
                // state 1 shows the connection warning and parks in 999.
                t = Time.time + p.serverTime;
                state = 1;
                break;
            case 1:                // Ждём, затем считаем подключение к серверу потерянным....
                if (t < Time.time) {
                    StatServer.s.WarningConnectionShow();
                    state = 999;
                }
                break;
            case 10:               // Формируем хэш-код для сервера... 
                // Server key derived from the Play Games ID: "a" followed by the absolute value of
                // the ID string's hash.
                StatServer.s.gam.hashUid = "a" + System.Math.Abs(MyUID.GetHashCode()).ToString();
                state = 11;
                break;
            case 11:  // Запрашиваем статистику...

                // The request is asynchronous; state 12 polls GetGamerOk for up to 15 seconds.
                StatServer.s.GetGamer(StatServer.s.gam, MyUID);
                deb.s.Deb("Stat.Server - GetGamer=" + MyUID);
                t = Time.time + 15f;
                Sound.s.SetVolumeToAll();
                Sound.s.sMusic.Play();
                state = 12;
                break;
            case 12:
                // GetGamerOk gives "" while the reply is pending, "Ok" on success, "Object not
                // found" for an unknown player, and any other text is treated as an error.
                error = StatServer.s.GetGamerOk();
                switch (error) {
                    case "Ok":
                        Diag("");
                        deb.s.Deb("Stat.Server - GetGamer-Ok");
                        g.s.SetShots();
                        MyLeaderboard.s.ReportAllScores(StatServer.s.gam.totalWins, StatServer.s.gam.totalGames, StatServer.s.gam.totalMadeShots, StatServer.s.gam.totalPlayTime, StatServer.s.gam.winstofights);
                        // Without a stored push ID ("" or "0") the player goes through push
                        // registration 60 to 65. On a first launch an existing ID is unregistered
                        // and re-registered via 70, 71 and 62. Otherwise setup is complete and the
                        // state rests at 15.
                        if (StatServer.s.gam.pushNotificationUid == "" || StatServer.s.gam.pushNotificationUid == "0") {
                            state = 60; //Пуш-сервер регистрация
                        }
                        else {
                            if (g.FirstLaunch) {    // если первый запуск то перерегистрация на пуш-сервере
                                state = 70;
                            }
                            else {
                                ServerRegistrationIsDone = true;
                                g.quitOnPause = true;
                                state = 15;
                            }
                        }
                        break;
                    case "":
                        if (Time.time > t) {
                            error = "Stat. Server TimeOut";
                            deb.s.Deb("Stat.Server - GetGamer-TimeOut");
                            // 19 has no case in this switch, so after a timeout or error Update
                            // does nothing more until something else sets state.
                            state = 19;
                        }
                        break;
                    case "Object not found":
                        Diag("");
                        deb.s.Deb("Stat.Server - GetGamer-NotFound");
                        state = 13;
                        break;
                    default:
                        deb.s.Deb("Stat.Server - GetGamer-Err=" + error);
                        state = 19;
                        break;
                }
                break;
            case 13:  // В случае не нахождения в БД регистрируем аккаунт...
                // Creates the account with fixed defaults; the reply is polled in state 14 with a
                // 5-second limit.
                StatServer.s.RegistrationSend(MyUID, MyName, "", 1, "android", "0.0", "0", "google", 100, g.langD);
                deb.s.Deb("Stat.Server - RegistrationSend");
                t = Time.time + 5f;
                sFile.SaveOptions();
                state = 14; // дожидаемся ответа...
                break;
            case 14:                 // Ждём ответа на запрос регистрации...
                error = StatServer.s.GetGamerOk();
                switch (error) {
                    case "Ok":
                        ServerRegistrationIsDone = true;
                        Diag("");
                        deb.s.Deb("Stat.Server - Registration-Ok");
                        // After registration the stats are fetched again through 16 and 11 after a
                        // 3-second pause, so the normal Ok path of state 12 then runs.
                        t = Time.time + 3f;
                        state = 16;
                        break;
                    case "":
                        if (Time.time > t) {
                            error = "Stat. Server TimeOut";
                            deb.s.Deb("Stat.Server - Registration TimeOut");
                            state = 19;
                        }
                        break;
                    default:
                        deb.s.Deb("Stat.Server - Registration Err=" + error);
                        state = 19;
                        break;
                }
                break;
            // Signed in and registered; waiting for NewMatch.
            case 15:
                break;
            case 16: // Запрашиваем статистику ещё раз...
                if (t < Time.time) {
                    state = 11;
                }
                break;
            case 20:              // Комната создана... показываем и ждём 2 секунды пока дополнительый игрок присоединится к комнате
                // t was set 2 seconds ahead by OnRoomConnected, the only place state 20 is
                // entered.
                if (Time.time > t) {
                    Diag("");
                    state = 30;
                }
                break;
            case 30:
                // participants was filled in OnRoomConnected before state 20. Two entries means
                // both players are connected, which InRoom checks through state 40.
                if (participants.Count == 2) {
                    state = 40;
                }
                break;
            case 40:

                break;
            case 50: // комната покинута
                // After leaving a room, waits the 2 seconds set in OnLeftRoom. It then returns to
                // idle 15 if signed in, otherwise restarts the sign-in timeout at 0.
                if (Time.time > t) {
                    Diag("");
                    if (login) {
                        state = 15;
                    }
                    else {
                        state = 0;
                    }
                }
                break;
            case 60:// Пуш-сервер регистрация
                // Push registration runs as polled steps keyed by hashUid: user registration, then
                // device registration. The resulting RegID is stored on the statistics server as
                // pushNotificationUid in states 64 and 65.
                Push.s.UserRegistration(StatServer.s.gam.hashUid);
                state = 61;
                break;
            case 61:
                if (Push.s.UserRegDone()) {
                    state = 62;
                }
                break;
            case 62:
                Push.s.PushRegistration(StatServer.s.gam.hashUid);
                state = 63;
                break;
            case 63:
                if (Push.s.PushRegOk()) {
                    state = 64;
                }
                break;
            case 64:
                StatServer.s.SetPlayersParam("pushNotificationUid", Push.s.RegID);
                state = 65;
                break;
            case 65:
                // Any reply other than "Ok", including a pending one, keeps polling here.
                if (StatServer.s.SetPlayersParamOk() == "Ok") {
                    ServerRegistrationIsDone = true;
                    g.quitOnPause = true;
                    state = 15;
                }
                break;
            case 70:                    // Пуш-сервер дерегистрация
                // Unregisters by nickname, then rejoins registration at 62, so user registration
                // in 60 and 61 is not repeated.
                Push.s.PushUnRegistration(StatServer.s.gam.nickname);
                state = 71;
                break;
            case 71:
                if (Push.s.PushUnRegDone()) {
                    state = 62;
                }
                break;
            case 999:
                break;
        }
    }

    /// <summary>
    /// Registered as the invitation delegate in Start; it returns early on non-turn-based
    /// invitations and otherwise does nothing further.
    /// </summary>
    protected void OnGotInvitation(Invitation invitation, bool shouldAutoAccept) {
        if (invitation.InvitationType != Invitation.InvType.TurnBased) {
            return;
        }
    }

    /// <summary>
    /// Starts a quick match with a tag derived from the password and game modes, so players are
    /// paired only with others producing the same tag.
    /// </summary>
    public void NewMatch() {

        // Clears both queues so messages from a previous match are not read in the new one.
        inBuf[0].Reset();
        inBuf[1].Reset();
        string pass = pl.pass.text;
        // passwordTrig reflects only the typed password, before the mode prefixes are added.
        p.passwordTrig = pass != "";
        if (g.mode == 1) {
            pass = "OTO_MODE" + pass;
        }
        // Prefixes stack: with both modes set, "abc" becomes "TourGJ_MODEOTO_MODEabc".
        if (g.modeTU == 1) {
            pass = "TourGJ_MODE" + pass;
        }
 
        // With no password and no mode the tag stays 0.
        uint a = 0; // Хэш тэг 
        if (pass != "") {
            // Polynomial string hash in uint arithmetic, wrapping modulo 2^32: each character is
            // added after multiplying a by c, and c is multiplied by b every step. For "A" (code
            // 65) the first step gives a = 0 * 63689 + 65 = 65.
            uint b = 378551, c = 63689;
            for (int i = 0; i < pass.Length; i++) {
                a = (a * c + pass[i]);
                c *= b;
            }
        }
        // Negates values whose sign bit is set, moving them into the non-negative int range; for
        // example, 0xFFFFFFFF read as -1 becomes 1.
        if ((int)a < 0) a = (uint)(-(int)a);
        // Minimum and maximum opponents are both 1, so each room holds two players. a is the match
        // variant, and this object receives the room callbacks.
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 1, a, s);
         deb.s.Deb("PASSWORD = " + ((int)a).ToString());
        // 18 marks a search in progress; OnRoomConnected moves on to 20 only from this state.
        state = 18;
        Diag(g.s.Label(LabelId.Searching));
    }
    // Заполнение
    public void OnRoomSetupProgress(float percent) {
    }
    // Подключено
    public void OnRoomConnected(bool success) {

        if (success) {
            deb.s.Deb("Connect to room - OK !");

            // The opponent is the last connected participant that differs from self, which with
            // two players is the other one.
            MyPart = PlayGamesPlatform.Instance.RealTime.GetSelf();
            participants = PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants();
            foreach (Participant value in participants) {
                if (value != MyPart) {
                    EnPart = value;
                }
            }
            // A room that connects in any other state is left again at once through Exit.
            if (state == 18) {
                state = 20;
                Diag(g.s.Label(LabelId.Ready));
                t = Time.time + 2;
                tPlayer1.color = Color.green;
            }
            else {
                Diag("");
                // Exit leaves the room only when state is above 15, then resets state to 15.
                Exit();
            }
        }
        else {                  // Ошибка подключения

            deb.s.Deb("Connect to room - ERROR !");
        }
    }

    // Вышел из комнаты 
    public void OnLeftRoom() {
        // Restores the player's name colour and starts the 2-second pause handled in state 50.
        tPlayer1.color = cPlayer1Text;
        t = Time.time + 2f;
        state = 50;
    }
    public void OnPeersConnected(string[] participantIds) {


    }
    public void OnPeersDisconnected(string[] participantIds) {
        // Disconnects are passed to the player object; no network state changes here.
        pl.OnEnemyDisconnect();
    }

    public void Invite() {
        deb.s.Deb("Now Lets Invitation Screen!!! - -- ");

    }
    /// <summary>
    /// Reliable broadcast of a five-byte message whose first byte is num.
    /// </summary>
    public void Send(int num) {
        dataMy[0] = (byte)num;
        PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, dataMy);     // надёжно
    }
    /// <summary>
    /// With a bot active (g.autoBot &gt;= 0) nothing goes to the network. Bot output (fromBot_ ==
    /// 1) is queued in inBuf[0] for the player, and anything else goes to inBuf[1] for the bot.
    /// Otherwise the data is sent reliably to all participants.
    /// </summary>
    public void SendData(int fromBot_, byte[] data_) {
        if (g.autoBot>=0) {
            if (fromBot_==1) {
                inBuf[0].Write(data_);
            } else {
                inBuf[1].Write(data_);
            }
        } else { 
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data_);     // надёжно
        }
    }
    /// <summary>
    /// Same routing as above for a three-byte message built from the arguments.
    /// </summary>
    public void SendData(int fromBot_, byte b0, byte b1, byte b2) {
        byte[] data = new byte[3] { b0, b1, b2 };
        if (g.autoBot >= 0) {
            if (fromBot_ == 1) {
                inBuf[0].Write(data);
            } else {
                inBuf[1].Write(data);
            }
        } else {
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);     // надёжно
        }
    }
    /// <summary>
    /// Same routing with a cmd code as byte 0.
    /// </summary>
    public void SendData(int fromBot_, cmd b0, byte b1, byte b2) {
        byte[] data = new byte[3] { (byte)b0, b1, b2 };
        if (g.autoBot >= 0) {
            if (fromBot_ == 1) {
                inBuf[0].Write(data);
            } else {
                inBuf[1].Write(data);
            }
        } else {
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);     // надёжно
        }
    }
    /// <summary>
    /// Five-byte variant with the same routing, used by PlayerBot for HIT_OTO: command, target x
    /// and y, then shooter x and y.
    /// </summary>
    public void SendData(int fromBot_, cmd b0, byte b1, byte b2, byte b3, byte b4) {
        byte[] data = new byte[5] { (byte)b0, b1, b2, b3, b4 };
        if (g.autoBot >= 0) {
            if (fromBot_ == 1) {
                inBuf[0].Write(data);
            } else {
                inBuf[1].Write(data);
            }
        } else {
            PlayGamesPlatform.Instance.RealTime.SendMessageToAll(true, data);     // надёжно
        }
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data) {

        // Every received message, whatever its sender or reliability, lands in inBuf[0], the same
        // queue bot output uses.
        inBuf[0].Write(data);
    }
    public void Diag(string s_) {
        // An empty string hides the diagnostics text; any other string shows it.
        if (s_ == "") {
            diagnostics.gameObject.SetActive(false);
        } else {
            diagnostics.gameObject.SetActive(true);
            diagnostics.text = s_;
        }
    }
    public void Exit() {
        if (state>15) {
            // Play Games rooms are left only outside the editor.
            if (!Application.isEditor) {
                PlayGamesPlatform.Instance.RealTime.LeaveRoom();
            }
        }
        ResetOnFinishGame();
    }
    /// <summary>
    /// Non-blocking poll: returns whether queue playerIn_ had a message and passes it out through
    /// dataIn_. Queue 0 is the local player's, queue 1 the bot's.
    /// </summary>
    public bool DataInReady(int playerIn_, out byte[] dataIn_) {
        return inBuf[playerIn_].Read(out dataIn_);
    }
    public void SetNamePlayer1(string s_) {
        tPlayer1.text = s_;
    }
    public void SetNamePlayer2(string s_) {
        tPlayer2.text = s_;
    }
    public void Error(string _s) {
    }
    /// <summary>
    /// StateP, StateN and StateE prepend a value to their history only when it differs from the
    /// last one. For example, states 10, 11 and 12 show as "Net = 12,11,10,...", and StateE uses
    /// '-' as its separator.
    /// </summary>
    public void StateP(int s_) {
        if (iStateP != s_) {
            iStateP = s_;
            sStateP = s_.ToString() + "," + sStateP;
            tStateP.text = "Play= " + sStateP;
        }
    }
    public void StateN(int s_) {
        if (iStateN != s_) {
            iStateN = s_;
            sStateN = s_.ToString() + "," + sStateN;
            tStateN.text = "Net = " + sStateN;
        }
    }
    public void StateE(int s_) {
        if (iStateE != s_) {
            iStateE = s_;
            sStateE = s_.ToString() + "-" + sStateE;
            tError.text = "Err = " + sStateE;
        }
    }
    /// <summary>
    /// Returns to the idle state 15 and clears the opponent name.
    /// </summary>
    public void ResetOnFinishGame() {
        tPlayer1.color = cPlayer1Text;
        tPlayer2.text = "";
        state = 15;
    }
    /// <summary>
    /// Empties both queues and zeroes the first 100 cells of both sides' own and enemy boards in p.
    /// </summary>
    public void ResetArraysBeforeBattle() {
        inBuf[0].Reset();
        inBuf[1].Reset();
        Diag("");
        for (int i = 0; i < 100; i++) {
            p.ownBoard[0][i] = 0;
            p.ownBoard[1][i] = 0;
            p.enemyBoard[0][i] = 0;
            p.enemyBoard[1][i] = 0;
        }
    }
    public bool InRoom() {
        return state == 40;
    }
    /// <summary>
    /// Toggles g.lang between 0 and 1 and sets the button label to match.
    /// </summary>
    public void DebPanelOnOff() {
        if (g.lang == 0) {
            g.lang = 1;
            tDebButton.text = "RUS";
        }
        else {
            g.lang = 0;
            tDebButton.text = "ENG";
        }
    }
    public void SignOut() {
        PlayGamesPlatform.Instance.SignOut();
    }

    public bool IsLogin() {
        return login;
    }
    public void Player1Green() {
        tPlayer1.color = Color.green;
    }

}
