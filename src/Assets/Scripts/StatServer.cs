/*
 * Runs every request to the stats server through one shared WWW handle and an integer state
 * machine that Update advances each frame. Each request method builds a URL, starts the download,
 * sets a request state (1–10 or 1000) and a deadline t. Update waits for the reply, then moves to
 * a parse state that fills fields such as error, parseTo, gams or MessagesCount, then to a result
 * state that the matching ...Ok method polls. A timeout or an empty reply shows the connection
 * warning instead. Because www and state are shared, starting a request replaces any request still
 * in flight.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// The instance is published through the static s in Awake, and callers reach it as StatServer.s.
/// </summary>
public class StatServer: MonoBehaviour {
	public string debS, debS2;
	public int state;
	/// <summary>
	/// t is the deadline in Time.time seconds for the current request; debt only mirrors the
	/// current time each frame.
	/// </summary>
	public float t, debt;

	WWW www;
    WWW wwwBot;
	public string url;	
	public Gamer gam= new Gamer();
	public Gamer bot= new Gamer();
    public Gamer parseTo;
	/// <summary>
	/// Top-list rows are written here by Parse100, with gamsMax set through ref to the number of
	/// rows the parser filled.
	/// </summary>
	public Gamer[] gams= new Gamer[100];
	public int gamsMax;
	public string intervalStatTitle;
	public string intervalStatEndDate;
	public string error, messages, messagesTitle, messagesDate;
	public int MessagesCount;
	public bool PersMessagesTrigger;
	public string PersMessages;
	public Text tPersonal;
	public GameObject oPersonalNews, oPersonalNewsDubler;
	public int WarningShotsTrigger;
	public string sWarningShots;
	public Text tWarningShots;
	public GameObject oWarningShots, oWarningShotsDubler;
	public GameObject oWarningConnection;
	public Text tWarningConnectionTitle, tWarningConnection;
	public Text tPersonalMessageTitle, tWarningShotsTitle;

	/// <summary>
	/// Points at the last instance whose Awake ran.
	/// </summary>
	public static StatServer s;

	JSONparser j = new JSONparser();

	void Awake() {
		s=this;
	}

	void Start() {
		// Every slot gets a Gamer before any top list is parsed into the array.
		for(int i=0; i<100; i++) gams[i]=new Gamer();
		tPersonalMessageTitle.text=g.s.Label(LabelId.PersonalMessage);
		tWarningShotsTitle.text=g.s.Label(LabelId.Attention);
		tWarningConnectionTitle.text=g.s.Label(LabelId.Attention);
		tWarningConnection.text=g.s.Label(LabelId.NoConnection);
	}

	void Update () {
		debt=Time.time;
		LoadClip();

		switch(state) {
		case 0:		break;
		// States 1–10 wait for the reply. State n moves to n+10, except 10, which moves to 20000.
		// The deadline test runs before the completion test, so a non-empty reply that is done in
		// the same frame overrides the timeout. An empty body goes to 9998.
		case 1:		if(t<Time.time) state=9998;
				if(www.isDone) { if(www.text==string.Empty) state=9998; else state=11; } break;
		case 2:		if(t<Time.time) state=9998;
				if(www.isDone) { if(www.text==string.Empty) state=9998; else state=12; } break;
		case 3:		if(t<Time.time) state=9998;
				if(www.isDone) { if(www.text==string.Empty) state=9998; else state= 13; } break;
		case 4:		if(t<Time.time) state=9998;
				if(www.isDone) { if(www.text==string.Empty) state=9998; else state=14 ;} break;
		case 5:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=15 ;} break;
		case 6:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=16 ;} break;
		case 7:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=17 ;} break;
		case 8:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=18 ;} break;
		case 9:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=19 ;} break;
		case 10:    if(t<Time.time) state=9998;
				   if(www.isDone) { if(www.text==string.Empty) state=9998; else state=20000 ;} break;
		// Parse states run once and move to result states. Parse and Parse100 both end at 20, so
		// GetGamerOk and every Get100...Ok method accept either result.
		case 11:		Parse();		state=20; break;
		case 12:		Parse100();		state=20; break;
		case 13:								break;
		case 14:		ParseMessageCount();		state=24;break;
		case 15:	ParseMessageText();		state=25;break;
		// States 16–18 only read the error text from the reply and keep no other data.
		case 16:	j.ParseError(www.text, ref error);	state=26;break;
		case 17:	j.ParseError(www.text, ref error);	state=27;break;
		case 18:	j.ParseError(www.text, ref error);	state=28;break;
		case 19:	GetDate();				state=29;break;
		case 20:							break;
		case 21:							break;
		case 22:							break;
		case 23:							break;
		case 24:							break;
		case 25:							break;

		// Here completion is tested before the deadline, so a timeout in the same frame wins over
		// a finished reply.
		case 1000:	if(www.isDone) { if(www.text==string.Empty) state=9998; else state=1010; }
			if(t<Time.time) state=9998;
			break;
		case 1010:	j.ParseEndStatInterval(www.text, ref error, ref intervalStatEndDate);	state=1020; break;
		case 1020:	break;
		// The warning is shown once. Update has no exit from 9999; only a new request method call
		// sets another state.
		case 9998:	WarningConnectionShow(); state=9999; 				break;
		case 9999:							break;
		}
	}

// === LOAD AUDIO CLIP =======================================================
	public int stateLoadClip;
	public string pathLoadClip;
	WWW wwwLoadClip;
	/// <summary>
	/// A second, independent machine ticked from Update. State 0 asks for a path, and 100 waits
	/// with no deadline. A non-empty parsed path is passed to Sound.s.LoadClip and the machine
	/// stops at 2000. An empty reply or an empty path stops it at 1000.
	/// </summary>
	void LoadClip() {
		switch(stateLoadClip) {
		case 0:	wwwLoadClip=new WWW("http://battle-stats.example/getaudiobgpath");
			stateLoadClip=100; break;
		case 100:	if(wwwLoadClip.isDone) {
				if(wwwLoadClip.text==string.Empty) stateLoadClip=1000;
				else {
					pathLoadClip=j.ParseLoadClipPath(wwwLoadClip.text);
					if(pathLoadClip!=string.Empty) {
						Sound.s.LoadClip("http://battle-stats.example/getblob/"+pathLoadClip);
						stateLoadClip=2000; }
					else stateLoadClip=1000; } } break;
		}
	}

	/// <summary>
	/// Keeps the low 8 bits of each UTF-16 char, so 'A' (65) gives 65 and a char of value 321 also
	/// gives 65.
	/// </summary>
	byte[] StringToByte(string s_) {
		byte[] b= new byte[s_.Length];
		for(int i=0; i<s_.Length; i++) b[i]=(byte)s_[i];
		return b;
	}

// === REGISTRATION SEND =================================================
	public void RegistrationSend(string clientUid, string nickName, string email,
					 int appVersion, string osType, string osVersion,
					 string pushNotificationUid, string playService, int shots, string language) {
		// The text fields are percent-encoded with Uri.EscapeDataString. clientUid and the two
		// ints are appended as they are.
		url="http://battle-stats.example/player/add?clientUid="+clientUid
					+"&nickName="+Uri.EscapeDataString(nickName)
					+"&email="+Uri.EscapeDataString(email)
					+"&appVersion="+appVersion.ToString()
					+"&osType="+Uri.EscapeDataString(osType)
					+"&osVersion="+Uri.EscapeDataString(osVersion)
					+"&pushNotificationUid="+Uri.EscapeDataString(pushNotificationUid)
					+"&playService="+Uri.EscapeDataString(playService)
					+ "&shots=" + shots.ToString()
					+ "&language=" + Uri.EscapeDataString(language);
		Debug.Log("URL Reg = "+url);

		www = new WWW(url);
		// Shares state 1 with GetGamer, so the reply also goes through Parse into whatever parseTo
		// was set last.
		state=1;
		t=Time.time+p.serverTime;
	}

	/// <summary>
	/// Returns "Wait" while in flight, or the raw reply while the state is 11, resetting it to 0.
	/// State 11 lasts only until the next Update moves it to 20. After that the default branch
	/// returns e.g. "Error Done Request! State=20".
	/// </summary>
	public string RegistrationDone() {
		string s;		
		switch(state) {
		case 1:  s="Wait"; break;		
		case 11: s=www.text; state=0; break;
		default: s="Error Done Request! State="+state.ToString();
		break;
		}
		return s;
	}

// === Get gamer state ==============================================
	public void GetGamer(Gamer parseTo_, string localUserId) {
		// Kept so that Parse, run later from Update, writes the reply into the caller's Gamer.
		parseTo=parseTo_;
		url="http://battle-stats.example/player/get?clientUid="+localUserId;
		Debug.Log("URL get gamer =  "+url);
		deb.s.Deb(url);
		www = new WWW(url);
		state=1;
		t=Time.time+p.serverTime;
	}

	public string GetGamerOk() {
		// An empty return means either still waiting or finished with an empty error text.
		if(state==20) { state=0; return error; }
		return string.Empty;
	}

	public string GetReplay() {
		// Any state above 10 counts, including 9998, 9999 and 20000. The raw reply is returned and
		// the state is reset to 0.
		if(state>10) { state=0; return www.text; }
		return string.Empty;
	}

	void Parse() {
		j.ParseGamer(www.text, ref error, ref parseTo);
	}

	public void Get100Victory(bool temp_) {
		// temp_ chooses the order key ending in T. All five top-list requests use state 2, then
		// Parse100, then state 20.
		if(temp_) url="http://battle-stats.example/player/top?order=totalWinsT";
		else url="http://battle-stats.example/player/top?order=totalWins";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		state=2;
		t=Time.time+p.serverTime;
	}
	public string Get100VictoryOk() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}

	public void Get100Battles(bool temp_) {
		if(temp_) url="http://battle-stats.example/player/top?order=totalGamesT";
		else url="http://battle-stats.example/player/top?order=totalGames";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		state=2;
		t=Time.time+p.serverTime;
	}	
	public string Get100BattlesOk() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}

	public void Get100Shots(bool temp_) {
		if(temp_) url="http://battle-stats.example/player/top?order=totalMadeShotsT";
		else url="http://battle-stats.example/player/top?order=totalMadeShots";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		state=2;
		t=Time.time+p.serverTime;
	}
	public string Get100ShotsOk() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}

	public void Get100Time(bool temp_) {
		if(temp_) url="http://battle-stats.example/player/top?order=totalPlayTimeT";
		else url="http://battle-stats.example/player/top?order=totalPlayTime";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		state=2;
		t=Time.time+p.serverTime;
	}
	public string Get100TimeOk() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}

	public void Get100Percent(bool temp_) {
		if(temp_) url="http://battle-stats.example/player/top?order=wintofightsT";
		else url="http://battle-stats.example/player/top?order=wintofights";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		state=2;
		t=Time.time+p.serverTime;
	}
	public string Get100PercentsOk() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}


	public string Get100Ok() {
		if(state==20) { state=0; return error; }		
		return string.Empty;
	}

	void Parse100() {
		// Also sets intervalStatTitle from the same reply.
		j.ParseGamer100(www.text, ref error, ref gams, ref gamsMax, ref intervalStatTitle);
	}



// === Get Messages count ===========================================
	public void GetMessagesCount(int type_, int common) {
		// common==1 adds the player's clientUid. The flow is state 4, then ParseMessageCount, then
		// 24.
		error=string.Empty;
		url="http://battle-stats.example/message/get?";
		if(common==1) url+="clientUid="+gam.clientUid+"&";
		url+="language="+gam.language+"&";
		url+="type="+type_.ToString();
		Debug.Log("URL get messages count =  "+url);
		www = new WWW(url);
		state=4;
		t=Time.time+p.serverTime;
	}

	public void ParseMessageCount() {
		j.ParseMessageCount(www.text, ref error, ref MessagesCount);
	}

	public void ParseMessageText() {
		j.ParseMessageText(www.text, ref error, ref messages);
		// Turns escaped pairs in the text back into real characters, e.g. a backslash followed by
		// n becomes a line break.
		messages=messages.Replace("\\n","\n");
		messages=messages.Replace("\\t","\t");
		messages=messages.Replace("\\\"","\"");

	}

	public bool GetMessagesText(int type_, int common, bool all_) {
		// The slot index is type_+2*common, e.g. type 1 with common 1 uses slot 3. The number
		// requested is the count not yet seen, e.g. 12-9=3. The slot is updated and saved before
		// the request is sent, so it stays updated even if the fetch then times out.
		if(!all_ && MessagesCount-p.Messages[type_+2*common]>0) {
			url="http://battle-stats.example/message/get?";
			if(common==1) url+="clientUid="+gam.clientUid+"&";
			url+="number="+(MessagesCount-p.Messages[type_+2*common]).ToString() +"&";
			p.Messages[type_+2*common]= MessagesCount;
			sFile.SaveOptions();

			url+="language="+gam.language+"&";
			url+="type="+type_.ToString();
			deb.s.Deb("HN= "+url);
			www = new WWW(url);
			state=5;
			t=Time.time+p.serverTime;
	
			return true;
		}

		// all_ asks for all MessagesCount messages and leaves the stored counters alone. With
		// nothing to fetch, no request starts and false is returned.
		if(all_ && MessagesCount>0) {
			url="http://battle-stats.example/message/get?";
			if(common==1) url+="clientUid="+gam.clientUid+"&";
			url+="number="+MessagesCount.ToString() +"&";

			url+="language="+gam.language+"&";
			url+="type="+type_.ToString();
	
			Debug.Log("URL get gamer =  "+url);
			www = new WWW(url);
			state=5;
			t=Time.time+p.serverTime;
			return true;
		}
		return false;
	}

	public string GetMessagesCountOk() {
		if(state==24) { state=0; return error; }		
		return string.Empty;
	}
	public string GetMessagesTextOk() {
		if(state==25) { state=0; return error; }		
		return string.Empty;
	}


// === Set Palyer Param ==============================================

	public void SetPlayersParam(string param_, string value_) {
		// param_ and value_ are inserted without encoding. The flow is state 8, then error
		// parsing, then 28.
		url="http://battle-stats.example/player/set?clientUid="+gam.clientUid+"&"+param_+"="+value_;
		www = new WWW(url);
		t=Time.time+p.serverTime;
		state=8;
	}
	public string SetPlayersParamOk() {
		// The state is not reset here, so the error keeps being returned until another request
		// changes the state.
		if(state==28) return error;
		return string.Empty;		
	}

	public void SetTestPlayersParam(string UID_) {

		// Random.Range on ints excludes the upper bound. For example, wins 100 and loses 200 give
		// 300 games, shots from 3000 to 14999 and play time from 15000 to 74999.
		int totalLoses_t = UnityEngine.Random.Range(10, 5000);
		int totalWins_t = UnityEngine.Random.Range(10, 5000);
		int totalGames_t = totalWins_t + totalLoses_t;
		int totalShots_t   = UnityEngine.Random.Range(10*totalGames_t, 50 * totalGames_t);
		int totalGameTime_t  = UnityEngine.Random.Range(50*totalGames_t, 250*totalGames_t);


		url="http://battle-stats.example/player/set?clientUid="+UID_+
			"&totalWins="+totalWins_t.ToString()+
			"&totalLoses="+totalLoses_t.ToString()+
			"&totalMadeShots="+totalShots_t.ToString()+
			"&totalPlayTime="+totalGameTime_t.ToString();

		Debug.Log("URL Reg = "+url);

		www = new WWW(url);
		t=Time.time+p.serverTime;
		state=6;
	}

	public string SetTestPlayersParamOk() {
		if(state==26) return error;
		return string.Empty;
	}

// === NEWS MESSAGE =============================================================
	public void PersNewsShow(string s_) {
		// Calling OnLevelWasLoaded directly shows the popup at once. The trigger stays set, so
		// each scene load recreates the popup until PersNewsClose.
		PersMessagesTrigger=true;
		PersMessages=s_;
		OnLevelWasLoaded();
	}
	public void PersNewsClose() {
		PersMessagesTrigger=false;
		if(oPersonalNewsDubler) Destroy(oPersonalNewsDubler);
	}
	public void WarningShotsShow(string s_, int trig_) {
		// When g.modeTU is 0, no warning is shown.
		if(g.modeTU==0) return;
		WarningShotsTrigger=trig_;
		sWarningShots=s_;
		OnLevelWasLoaded();
	}
	public void WarningShotsClose() {
		WarningShotsTrigger=0;
		if(oWarningShotsDubler) Destroy(oWarningShotsDubler);
	}

	public void OnWarningShotsOk() {
		// Trigger value 2 only closes the warning; any other value also loads scene "Sc_21_buy".
		if(WarningShotsTrigger==2) {
			WarningShotsTrigger=0;
			if(oWarningShotsDubler) Destroy(oWarningShotsDubler);
		}
		else {
			WarningShotsTrigger=0;
			if(oWarningShotsDubler) Destroy(oWarningShotsDubler);
			Application.LoadLevel("Sc_21_buy");
		}
	}

	public void WarningConnectionShow() {
		oWarningConnection.SetActive(true);
	}
	public void WarningConnectionClose() {
	}

	public void OnWarningConnectionOk() {
		// After the scene load and the Destroy, s still refers to this destroyed instance until
		// another StatServer runs Awake.
		Application.LoadLevel("Sc_0");
		Destroy(gameObject);
	}


	/// <summary>
	/// The old clone is destroyed first so at most one copy of each popup exists. The new clone is
	/// parented to an object named "Canvas" if one is found, keeping its world position.
	/// </summary>
	void OnLevelWasLoaded() {
		if(PersMessagesTrigger) {
			tPersonal.text=PersMessages;
			if(oPersonalNewsDubler) Destroy(oPersonalNewsDubler);
			oPersonalNewsDubler=Instantiate(oPersonalNews) as GameObject;
			oPersonalNewsDubler.SetActive(true);
			GameObject go=GameObject.Find("Canvas");
			if(go) oPersonalNewsDubler.transform.SetParent(go.transform, true);
		}

		if(WarningShotsTrigger>0) {
			tWarningShots.text=sWarningShots;
			if(oWarningShotsDubler) Destroy(oWarningShotsDubler);
			oWarningShotsDubler=Instantiate(oWarningShots) as GameObject;
			oWarningShotsDubler.SetActive(true);
			GameObject go=GameObject.Find("Canvas");
			if(go) oWarningShotsDubler.transform.SetParent(go.transform, true);
		}
	}

// === ADD SHOTS FROM SHOP ==============================
	public void AddShotsFromShop(int shots_) {
		// The local count rises at once, before and regardless of the server reply. The flow is
		// state 7, then error parsing, then 27.
		gam.shots+=shots_;
		url="http://battle-stats.example/player/addShots?clientUid="+gam.clientUid+"&shots="+shots_.ToString()+"&fromShop=1";
		Debug.Log("URL get gamer =  "+url);
		www = new WWW(url);
		error=string.Empty;
		state=7;
		t=Time.time+p.serverTime;
	}


// === GET NEW BONUS DATE (every man every day) ===================
	public void GetNewBonusDate() {
		// The flow is state 9, then GetDate, then 29, which GetNewBonusDateOk collects.
		url="http://battle-stats.example/time";
		www = new WWW(url);
		error=string.Empty;
		state=9;
		t=Time.time+p.serverTime;
	}

	void GetDate() {
		string s_=www.text;
		// Joins characters 10–13, 15–16 and 18–19, e.g. "1234-56-78" at index 10 gives 12345678. A
		// reply shorter than 20 characters makes Substring throw, and non-digits make
		// Convert.ToInt32 throw.
		string s2_= s_.Substring(10, 4)+ s_.Substring(15, 2)+ s_.Substring(18, 2); 		
		p.BonusDateNew=Convert.ToInt32(s2_);
		deb.s.Deb("STAT=> Date= "+p.BonusDateNew.ToString());
	}

	public bool GetNewBonusDateOk() {
		if(state==29) {
			state=0;
			return true;
		}
		return false;
	}

// === GET INTERVAL STAT INFO ===================================
	public bool GetIntervalStatInfo() {
		// The flow is state 1000, then ParseEndStatInterval, then 1020. The method returns true in
		// every case.
		intervalStatEndDate=string.Empty;
		url="http://battle-stats.example/getintervalstatinfo";
		www = new WWW(url);
		t=Time.time+p.serverTime;
		error=string.Empty;
		state=1000;
		return true;
	}

	public string GetIntervalStatInfoOk() {
		if(state==1020) { state=0; return error; }
		return string.Empty;
	}

// ===================================================
	public void QuickSave() {
		// The pre-increment raises the local totalLoses before it is appended, so the local and
		// sent values both go up by one.
		url="http://battle-stats.example/player/set?clientUid="+gam.clientUid+"&shots="+StatServer.s.gam.shots.ToString()
			+"&totalPlayTime="+StatServer.s.gam.totalPlayTime.ToString()
			+"&totalMadeShots="+StatServer.s.gam.totalMadeShots.ToString()
			+"&totalLoses="+ ++StatServer.s.gam.totalLoses ;
		www = new WWW(url);
		t=Time.time+p.serverTime;
		// State 10 ends at 20000, which Update leaves unchanged, so WaiteSave returns false from
		// then on until another request resets the state.
		state=10;

		MyLeaderboard.s.ReportAllScores(s.gam.totalWins,s.gam.totalGames,s.gam.totalMadeShots,s.gam.totalPlayTime, s.gam.winstofights);
	}

	public bool WaiteSave() {
		return !(state==20000);
	}

	public void SendOnEveryShot(int GameTime_, int ShotsInGame_) {
		// The sums are sent, but the local totals are left as they are. For example, stored 500
		// shots plus 7 in game sends 507 and keeps 500.
		url="http://battle-stats.example/player/set?clientUid="+gam.clientUid+"&shots="+s.gam.shots.ToString()
			+"&totalPlayTime="+(s.gam.totalPlayTime+GameTime_).ToString()
			+"&totalMadeShots="+(s.gam.totalMadeShots+ShotsInGame_).ToString();
		t=Time.time+p.serverTime;
		www = new WWW(url);
		state=10;
	}
	public void SendOnEveryShotBot(int GameTime_, int ShotsInGame_) {
		// The bot request reuses www and state 10, replacing any player request in flight.
		if(g.autoBot>0) {
			url="http://battle-stats.example/player/set?clientUid="+bot.clientUid+"&totalPlayTime="+(s.bot.totalPlayTime+GameTime_).ToString()
				+"&totalMadeShots="+(s.bot.totalMadeShots+ShotsInGame_).ToString();
			www = new WWW(url);		
			t=Time.time+p.serverTime;
			state=10;	
		}
	}
	public void SendOnStartBattle() {
		// Sends one more loss than stored without changing the local total.
		url="http://battle-stats.example/player/set?clientUid="+gam.clientUid
			+"&totalLoses="+(s.gam.totalLoses+1).ToString();
		www = new WWW(url);
		t=Time.time+p.serverTime;
		state=10;
	}

	public void SendGameResultToServer	(int GameTime_, int ShotsInGame_, bool win_, bool both_) {
		// The local totals are updated first and then sent as they stand.
		if(g.modeTU==0) return;
		s.gam.totalPlayTime+=GameTime_;
		s.gam.totalMadeShots+=ShotsInGame_;
		s.gam.totalGames++;
		if(win_) s.gam.totalWins++;
		else s.gam.totalLoses++;

		url="http://battle-stats.example/player/set?clientUid="+gam.clientUid
			+"&shots="+s.gam.shots.ToString()
			+"&totalPlayTime="+s.gam.totalPlayTime.ToString()
			+"&totalMadeShots="+s.gam.totalMadeShots.ToString()
			+"&totalWins="+s.gam.totalWins.ToString()
			+"&totalLoses="+s.gam.totalLoses.ToString();
		www = new WWW(url);
		t=Time.time+p.serverTime;
		state=10;

		// Bot ==================
		if(g.autoBot>0) {
			// When both_ is set the bot always loses; otherwise it gets the opposite of the
			// player's result.
			if(both_) PlayerBot.s.WinLose(false);
			else PlayerBot.s.WinLose(!win_);
			url="http://battle-stats.example/player/set?clientUid="+bot.clientUid
				+"&totalPlayTime="+s.bot.totalPlayTime.ToString()
				+"&totalMadeShots="+s.bot.totalMadeShots.ToString()
				+"&totalWins="+s.bot.totalWins.ToString()
				+"&totalLoses="+s.bot.totalLoses.ToString();
			// Uses the separate wwwBot, which Update never polls, so this reply is not checked.
			// The deadline t is still reset.
			wwwBot = new WWW(url);
			t=Time.time+p.serverTime;
		}
		MyLeaderboard.s.ReportAllScores(s.gam.totalWins,s.gam.totalGames,s.gam.totalMadeShots,s.gam.totalPlayTime, s.gam.winstofights);
	}

}
