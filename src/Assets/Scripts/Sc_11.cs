/*
 * Menu-scene state machine that loads server text into the labels once server registration is
 * done. Update reports the current state to Net.s.StateE on every frame. It then requests the
 * rules, then personal messages, then news, and each request waits up to 5 seconds. A poll result
 * of "Ok" advances, an empty string keeps waiting, and any other text ends in state 998. States
 * 500 and 600 register test players and are entered only when state is set to them from outside.
 * The flow otherwise stops at 1000, or at 999999 after showing the connection warning.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sc_11 : MonoBehaviour {
	public	int			debI1;
	public	int			debI2;
	public	int			state;
	public	float		count;

	public	float		t;
	public	static int	iTestPlayerMax	= 20;
	public	int			iTestPlayer	= 0;
	
	WWW				wRules;
	WWW				wNews;

	public	bool		bRules;
	public	bool		bNews;

	public	Text		tPlay;
	public	Text		tArsenal;
	public	Text		tTimer;
	public	Text		tShots;
	public	Text		tBreakingNews;
	public	Text		tCurrentData;
	public	Text		tRules;
	public	Text		tNews;

	//---------------------------------
	void Start () {
		g.s.CanvasOn();
		Camera.main.orthographicSize	= p.CameraSize;
		tPlay.text		= g.s.Label(LabelId.Play);
		tArsenal.text	= g.s.Label(LabelId.Arsenal);
		tTimer.text		= g.s.Label(LabelId.ShotTimer);
		tShots.text		= g.s.Label(LabelId.NumberOfShots);
		tBreakingNews.text	= g.s.Label(LabelId.BreakingNews);
		tCurrentData.text	= g.s.Label(LabelId.CurrentData);
		tRules.text		= g.s.Label(LabelId.PleaseWait);
		tNews.text		= g.s.Label(LabelId.PleaseWait);
		// Deadline for server registration: p.serverTime seconds from now.
		t	= Time.time + p.serverTime;
	}
	
	//---------------------------------
	void	Update () {
		Net.s.StateE(state);
		switch (state) {
		case 0:
			// Without registration before the deadline, the scene jumps to the connection warning.
			if (Net.s.ServerRegistrationIsDone) {
				state	= 100;
			} else if (t < Time.time) {
				state	= 999999;
			}
			break;
		case 100:
			StatServer.s.GetMessagesCount(0, 0);
			t	= Time.time + 5f;
			state	= 110;
			break;
		case 110:
			// The timeout is checked first, but an answer arriving in the same frame overrides it.
			if (t < Time.time) {
				state	= 999999;
			}
			if (StatServer.s.GetMessagesCountOk() == "Ok") {
				state	= 120;
			} else if (StatServer.s.GetMessagesCountOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 120:
			// A false result means there is nothing to fetch: the "please wait" text is cleared
			// and the personal step follows.
			if (StatServer.s.GetMessagesText(0, 0, true)) {
				t	= Time.time + 5f;
				state	= 130;
			} else {
				tRules.text	= string.Empty;
				state	= 300;	// новости
			}
			break;
		case 130:
			if (t < Time.time) {
				// Unlike the count timeout, text timeouts go to 999, which no case handles, so the
				// machine idles there without the warning.
				state	= 999;
			}
			if (StatServer.s.GetMessagesTextOk() == "Ok") {
				state	= 140;
			} else if (StatServer.s.GetMessagesTextOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 140:
			tRules.text	= StatServer.s.messages;
			state	= 300;	// новости
			break;
		case 200:		// новости
			StatServer.s.GetMessagesCount(1, 0);
			t	= Time.time + 5f;
			state	= 210;
			break;
		case 210:
			if (t < Time.time) {
				state	= 999;
			}
			if (StatServer.s.GetMessagesCountOk() == "Ok") {
				state	= 220;
			} else if (StatServer.s.GetMessagesCountOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 220:
			if (StatServer.s.GetMessagesText(1, 0, true)) {
				t	= Time.time + 5f;
				state	= 230;
			} else {
				// Clearing messages keeps state 240 from appending the text of an earlier request.
				StatServer.s.messages	= string.Empty;
				state	= 240;
			}
			break;
		case 230:
			if (t < Time.time) {
				state	= 999;
			}
			if (StatServer.s.GetMessagesTextOk() == "Ok") {
				state	= 240;
			} else if (StatServer.s.GetMessagesTextOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 240:
			// Appends, because state 370 or 350 has already placed the personal text or emptied
			// the label.
			tNews.text	+= StatServer.s.messages;
			state	= 400;
			break;
		case 300:		// персональные
			StatServer.s.GetMessagesCount(1, 1);
			t	= Time.time + 5f;
			state	= 310;
			break;
		case 310:
			if (t < Time.time) {
				state	= 999;
			}
			if (StatServer.s.GetMessagesCountOk() == "Ok") {
				state	= 320;
			} else if (StatServer.s.GetMessagesCountOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 320:
			// The first personal request passes false and its text goes to PersNewsShow. The
			// second passes true and its text fills tNews.
			if (StatServer.s.GetMessagesText(1, 1, false)) {
				t	= Time.time + 5f;
				state	= 330;
			} else {
				state	= 350;
			}
			break;
		case 330:
			if (t < Time.time) {
				state	= 999;
			}
			if (StatServer.s.GetMessagesTextOk() == "Ok") {
				state	= 340;
			} else if (StatServer.s.GetMessagesTextOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 340:
			StatServer.s.PersNewsShow(StatServer.s.messages);
			state	= 350;
			break;
		case 350:
			if (StatServer.s.GetMessagesText(1, 1, true)) {
				t	= Time.time + 5f;
				state	= 360;
			} else {
				// Clears the placeholder so that the news appended in 240 is not preceded by it.
				tNews.text	= string.Empty;
				state	= 200;
			}
			break;
		case 360:
			if (t < Time.time) {
				state	= 999;
			}
			if (StatServer.s.GetMessagesTextOk() == "Ok") {
				state	= 370;
			} else if (StatServer.s.GetMessagesTextOk() != string.Empty) {
				state	= 998;
			}
			break;
		case 370:
			tNews.text	= StatServer.s.messages;
			state	= 200;
			break;
		case 400:
			state	= 1000;
			break;

		// Регистрация тестовых игроков
		case 500:
			// Registers ids 1000 upward. The limit check runs after each success, so iTestPlayer
			// goes from 0 to iTestPlayerMax and 21 players are registered with the default of 20.
			StatServer.s.RegistrationSend((1000+iTestPlayer).ToString(),"Игрок-"+(1000+iTestPlayer),string.Empty,1,"android","0.0","3456","google",100,g.langD);
			t	= Time.time + 5f;
			state	= 510;
			break;
		case 510:
			switch (StatServer.s.GetGamerOk()) {
			case "Ok":
				state	= 520;
				break;
			case "":
				if (Time.time > t) {
					// States 900 and 901 have no case, so a timeout or error stops the sequence
					// there.
					state	= 900;
				}
				break;
			default:
				state	= 901;
				break;
			}
			break;
		case 520:
			StatServer.s.SetTestPlayersParam((1000+iTestPlayer).ToString());
			t	= Time.time + 5f;
			state	= 530;
			break;
		case 530:
			switch (StatServer.s.SetTestPlayersParamOk()) {
			case "Ok":
				if (iTestPlayer >= iTestPlayerMax) {
					state	= 400;
				} else {
					iTestPlayer++;
					state	= 500;
				}
				break;
			case "":
				if (Time.time > t) {
					state	= 900;
				}
				break;
			default:
				state	= 901;
				break;
			}
			break;
		// Регистрация меня
		case 600:
			StatServer.s.RegistrationSend("601016","Тестер",string.Empty,1,"android","0.0","0","google",1000,"rus");
			t	= Time.time + 5f;
			state	= 610;
			break;
		case 610:
			switch (StatServer.s.GetGamerOk()) {
			case "Ok":
				state	= 1000;
				break;
			case "":
				if (Time.time > t) {
					state	= 900;
				}
				break;
			default:
				state	= 901;
				break;
			}
			break;
		case 1000:
			break;
		//-----------------------------
		// Предупреждение что нет связи с сервером
		case 999999:
			// The warning is shown once. The 10-second deadline set next is not read by any later
			// state.
			StatServer.s.WarningConnectionShow();
			t	= Time.time + 10f;
			state	= 1000000;
			break;
		case 1000000:
			break;
		default:
			break;
		}
	}
}
