/*
 * Reads JSON-like server replies by moving a character cursor over a stored string, without
 * building any tree. Each public Parse method resets the cursor, steps into the first object and
 * loops ReadName/ReadValue pairs until the cursor sits on a closing brace. Known keys are routed
 * into ref arguments, a Gamer, or the shared StatServer.s.messages text. ReadName and ReadValue
 * share the cursor and the last name and value fields, so each name read is followed by a value
 * read. Running past the end returns the string "End Error" instead of a result.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Parse state lives in fields, so one instance runs one parse at a time, and every public Parse
/// call overwrites the cursor and the input.
/// </summary>
public class JSONparser 
{
	public float debF=0;
	/// <summary>
	/// debC collects the delimiter character (',' or '}') found right after each error value, and
	/// debS holds a copy of the latest error value.
	/// </summary>
	public string debC;
	public string debS=string.Empty;
	public string jsonAll;
	/// <summary>
	/// i is the cursor shared by all methods: public entry points set it to 0, and private readers
	/// continue from wherever the previous reader stopped. ig counts the array elements read by the
	/// latest array walk.
	/// </summary>
	public int i,ig;
	public string jName;
	public string jValue;
	char c;
//-----------------------------------------------
	string ReadName(){jName=string.Empty;
		//-- name begin
		while(jsonAll[i]!='"'){if(jsonAll[i]=='}'){return string.Empty;}	i++;	if(i>=jsonAll.Length){return "End Error";}}
		// Past the opening quote of a key here; if a '}' came before any quote, an empty name was
		// returned with the cursor still on that brace, which ends the caller's key loop. For
		// ,"nick":"a" the name is nick and the cursor ends just after the colon.
		i++;	if(i>=jsonAll.Length){return "End Error";}
		//--name
		while(jsonAll[i]!='"'){jName+=jsonAll[i];	i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		//--name end
		while(jsonAll[i]!=':'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		return jName;
	}//----------------------
	string ReadValue(){jValue=string.Empty;
	//-- value begin
		while(jsonAll[i]==' '||jsonAll[i]=='\n'||jsonAll[i]=='\r'){i++;	if(i>=jsonAll.Length){return "End Error";}}
	switch(jsonAll[i]){
	case '"': i++;	if(i>=jsonAll.Length){return "End Error";}
		// A quote preceded by a backslash does not end the string, and the backslash stays in
		// jValue because nothing is unescaped: the text "a\"b" yields a\"b.
		while(jsonAll[i]!='"'||jsonAll[i-1]=='\\'){jValue+=jsonAll[i];	i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!=','&&jsonAll[i]!='}'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		//--value end
		break;
	case '{':{int n=1;	jValue+=jsonAll[i];
		// n is the brace depth, so the whole nested object text, braces included, becomes the
		// value; starting at the inner brace of {"x":{"y":1}}, jValue is {"y":1}.
		while(n>0){i++;	if(i>=jsonAll.Length){return "End Error";}	jValue+=jsonAll[i];	if(jsonAll[i]=='{')n++;	if(jsonAll[i]=='}')n--;}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!=','&&jsonAll[i]!='}'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		}
		break;
	default:
		// Bare values such as numbers, true, null or [] are copied up to whitespace, a comma or a
		// closing brace; for "totalNumber":0} the value is 0.
		while(jsonAll[i]!=' '&&jsonAll[i]!='\n'&&jsonAll[i]!='\r'&&jsonAll[i]!=','&&jsonAll[i]!='}'){jValue+=jsonAll[i];	i++;	if(i>=jsonAll.Length){return "End Error";}}
		while(jsonAll[i]!=','&&jsonAll[i]!='}'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		//--value end
		break;
	}//--switch[i]
		return jValue;
	}//21:01
//----------------------
	public string ParseGamer(string all_,/*out*/ref string error_,/*out*/ref Gamer gam_){i=0;	jsonAll=all_;
		// The index is read before the length check, so an empty string throws
		// IndexOutOfRangeException; otherwise any text before the first '{' is skipped.
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){
			jName=ReadName();
			switch(jName){
			// error is kept as raw text, so an empty error array arrives as [].
			case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
			case "player": PlayerParse(ref gam_);	break;
			}
		}
		return "OK";}//-------------------------
//----------
	string PlayerParse(ref Gamer gam_){
	// A null Gamer is only logged, and the first known field assignment then throws
	// NullReferenceException.
	if(gam_==null)Debug.Log("gam_==null");
			// Skips to the next '{', which opens the player object.
			while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			while(jsonAll[i]!='}'){
				jName=ReadName();
				switch(jName){
				case "appVersion"		: gam_.appVersion=ReadValue();	break;//	A6
				case "clientUid"		: gam_.clientUid=ReadValue();	break;//	G1723
				case "nickname"			: gam_.nickname=ReadValue();	break;//	игрок6
				case "osType"			: gam_.osType=ReadValue();	break;//	android
				case "osVersion"		: gam_.osVersion=ReadValue();	break;//	G1723
				case "language"			: gam_.language=ReadValue();	break;//	er
				case "playService"		: gam_.playService=ReadValue();	break;//	er4
				case "pushNotificationUid": gam_.pushNotificationUid=ReadValue();	break;//	null
				// Integer fields go through Convert.ToInt32 on the raw text, which throws
				// FormatException for text such as 1.5.
				case "shots"			: gam_.shots=Convert.ToInt32(ReadValue());	break;//	0
				case "totalLoses"		: gam_.totalLoses=Convert.ToInt32(ReadValue());	break;//	0
				case "totalMadeShots"	: gam_.totalMadeShots=Convert.ToInt32(ReadValue());	break;//	0
				case "totalPlayTime"	: gam_.totalPlayTime=Convert.ToInt32(ReadValue());	break;//	0
				case "totalWins"		: gam_.totalWins=Convert.ToInt32(ReadValue());	break;//	0
				case "totalGames"		: gam_.totalGames=Convert.ToInt32(ReadValue());	break;//	0
				// Parsed with a '.' decimal point whatever the device culture, then truncated:
				// 0.75 gives 0 and 2.9 gives 2.
				case "wintofights"		: gam_.winstofights=(int)Convert.ToDouble(ReadValue(), CultureInfo.InvariantCulture);	break;//	0.0
				case "totalLosesT"		: gam_.totalLosesT=Convert.ToInt32(ReadValue());	break;//	0
				case "totalMadeShotsT"	: gam_.totalMadeShotsT=Convert.ToInt32(ReadValue());	break;//	0
				case "totalPlayTimeT"	: gam_.totalPlayTimeT=Convert.ToInt32(ReadValue());	break;//	0
				case "totalWinsT"		: gam_.totalWinsT=Convert.ToInt32(ReadValue());	break;//	0
				case "totalGamesT"		: gam_.totalGamesT=Convert.ToInt32(ReadValue());	break;//	0
				case "wintofightsT"		: gam_.winstofightsT=(int)Convert.ToDouble(ReadValue(), CultureInfo.InvariantCulture);	break;//	0.0
				// Unknown keys still have their values read, so the cursor stays on a delimiter.
				default: ReadValue(); break;
				}
		}
			// Steps past the object's closing brace, so the caller sees the delimiter that follows
			// it.
			i++;	if(i>=jsonAll.Length){return "End Error";}
			return "OK";
	}//-------------
//---07 47
	public string ParseGamer100(string all_,/*out*/ref string error_,/*out*/ref Gamer[] gams_,/*out*/ref int gamsMax_,/*out*/ref string  intervalStatTitle_){intervalStatTitle_=string.Empty;	i=0;	jsonAll=all_;
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){ //{"intervalStatTitle":null,"error":[],"players":[
				jName=ReadName();
				switch(jName){
				case "intervalStatTitle": intervalStatTitle_=ReadValue(); break;
				case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
				case "players":
					PlayerParse100(ref gams_); break;
				default: ReadValue(); break;
				}
		}
		// gamsMax_ gets the player count kept in ig; for players:[{...},{...}] it is 2.
		gamsMax_=ig;	return "OK";}
//----------
	string PlayerParse100(ref Gamer[] gams_){ig=0;
			// Element ig of gams_ must already exist, so more players than the array length throws
			// IndexOutOfRangeException.
			while(jsonAll[i]!='['){i++;	if(i>=jsonAll.Length){return "End Error";}}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			while(jsonAll[i]!=']'){
				// After each player the cursor sits on ',' or ']'; the next PlayerParse skips
				// forward to the following '{'.
				PlayerParse(ref gams_[ig]);
				ig++;
			}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			return "OK";
	}//-------------
//-------------------
	public string ParseMessageCount(string all_,/*out*/ref string error_,/*out*/ref int MessagesCount_){i=0;	jsonAll=all_;
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){//"{\"error\":[],\"totalNumber\":0}"
			jName=ReadName();
			switch(jName){
			case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
			// For {"error":[],"totalNumber":0}, error_ becomes [] and MessagesCount_ becomes 0.
			case "totalNumber": MessagesCount_=Convert.ToInt32(ReadValue());	break;
			}
		}
		return "OK";}//-------------
//-------------------
	public string ParseError(string all_,/*out*/ref string error_){i=0;	jsonAll=all_;
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){
			jName=ReadName();
			switch(jName){
			case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
			default: ReadValue(); break;
			}
		}
		return "OK";}//-------------
//-------------------
	public string ParseMessageText(string all_,/*out*/ref string error_,/*out*/ref string Messages_){i=0;	jsonAll=all_;	StatServer.s.messages=string.Empty;
		// StatServer.s.messages was cleared above, so it ends up holding only this reply's
		// messages.
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){
			jName=ReadName();
			switch(jName){
			case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
			case "messages": ParseMesagesToString();	break;
			}
		}
		return "OK";}//-------------
//----------
	string ParseMesagesToString(){ig=0;
			while(jsonAll[i]!='['){i++;	if(i>=jsonAll.Length){return "End Error";}}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			// Walks the array the same way as PlayerParse100; ig ends as the number of messages
			// read.
			while(jsonAll[i]!=']'){
				ParseOneMessage();
				ig++;
			}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			return "OK";
	}//-------------
//----------
	string ParseOneMessage(){
			while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			while(jsonAll[i]!='}'){
				jName=ReadName();
				switch(jName){
				// Each field is appended as soon as it is read, so the text follows the field
				// order in the reply; title is wrapped in Unity rich-text tags for white bold.
				case "message"	: StatServer.s.messages+=ReadValue()+"\n"; break;//	«Диньки-Би» - первый Диньки! Диньди-Диньки!
				case "title"	: StatServer.s.messages+="<color=white><b>"+ReadValue()+"</b></color>\n"; break;//	Новые радости!
				// Keeps the first ten characters of creationDate in parentheses, in size-15 text,
				// followed by a blank line; shorter values throw ArgumentOutOfRangeException.
				case "creationDate": StatServer.s.messages+="<size=15>("+ReadValue().Substring(0,10)+")."+"</size>\n\n"; break;
				default: ReadValue(); break;
				}
		}
			i++;	if(i>=jsonAll.Length){return "End Error";}
			return "OK";
	}//-------------
	//----------
	
	public string ParseEndStatInterval(string all_,/*out*/ref string error_,/*out*/ref string intervalStatEndDate_){ i=0;	jsonAll=all_;
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){
			jName=ReadName();
			switch(jName){
			case "error": error_=ReadValue();	debS=jValue;	debC+=jsonAll[i];	break;
			case "intervalStatEndDate": intervalStatEndDate_=ReadValue(); break;
			default: ReadValue(); break;
			}
		}
		return "OK";}//-------------
	/// <summary>
	/// Returns the path value itself rather than "OK": empty when no path key is present, and "End
	/// Error" when the scan runs past the end.
	/// </summary>
	public string ParseLoadClipPath(string all_){string path=string.Empty;	i=0;	jsonAll=all_;
		while(jsonAll[i]!='{'){i++;	if(i>=jsonAll.Length){return "End Error";}}
		i++;	if(i>=jsonAll.Length){return "End Error";}
		while(jsonAll[i]!='}'){
			jName=ReadName();
			switch(jName){
			case "path": path=ReadValue(); break;
			}
		}
		return path;
	}//-------------
//------------------------------------------------
}//class JSONparser
