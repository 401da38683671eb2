/*
 * Wraps the Kii push plugin for user registration, push registration and push unregistration, and
 * reports results through boolean flags that callers poll. UserRegistration creates a user with a
 * random password and, once the server accepts it, stores that password in p.KiiPass.
 * PushRegistration later reads it back to log in. Every operation finishes inside callbacks, so
 * its flags change some time after the call returns. Start stores the instance in the static s and
 * subscribes OnPushMessage to incoming messages.
 */
using UnityEngine;
using KiiCorp.Cloud.Unity;
using KiiCorp.Cloud.Storage;

public class Push : MonoBehaviour {
	public	KiiPushPlugin	kiiPushPlugin;
	public	string			RegID;
	public	string			RegError;
	/// <summary>
	/// Set in Start, so it is usable only after this component has started.
	/// </summary>
	public	static Push		s;

	KiiUser.Builder builder;
	KiiUser user;

	bool userRegOk;
	bool userRegDone;
	bool userLoginOk;
	bool pushRegOk;
	bool pushUnRegOk;
	bool pushUnRegDone;

	//----------------------------------------------
	void Start () {
		s	= this;
		kiiPushPlugin.OnPushMessageReceived	+= this.OnPushMessage;
	}

	//----------------------------------------------
	public	void	UserRegistration(string name_) {
		// The password is 16 cryptographic random bytes: BitConverter gives dash-separated hex
		// pairs, and removing the dashes leaves 32 hex characters.
		byte[]	secret	= new byte[16];
		System.Security.Cryptography.RandomNumberGenerator.Create().GetBytes(secret);
		string	pass	= System.BitConverter.ToString(secret).Replace("-", "");
		builder	= KiiUser.BuilderWithName(name_);
		user	= builder.Build();
		userRegOk	= false;
		// userRegDone is set on both outcomes, so callers should wait for UserRegDone before
		// trusting UserRegOk.
		user.Register(pass, delegate(KiiUser registeredUser, System.Exception e) {
			userRegDone	= true;
			if (e != null) {
				deb.s.Deb("Push => User registration Error");
			} else {
				userRegOk	= true;
				// The password is kept only on success; a failed attempt leaves the previously
				// stored value in place.
				p.KiiPass	= pass;
				sFile.SaveOptions();
				deb.s.Deb("Push => User registration OK");
			}
		});
	}

	//----------------------------------------------
	public	void	PushRegistration(string name_) {
		string					pass		= p.KiiPass;
		bool					development	= false;
		KiiPushInstallation.DeviceType	deviceType	= KiiPushInstallation.DeviceType.ANDROID;
		deb.s.Deb("Push => Begin Push registration");
		// Three steps run nested: get the device token from the plugin, then log in, then install
		// that token. A plugin error ends the chain before the login.
		kiiPushPlugin.RegisterPush (delegate(string pushToken, System.Exception e0) {
			if (e0 != null) {
				deb.s.Deb("Push => Push Reg Error");
				return;
			}
			// Spaces in the name become "__" for the login. The installation below is attempted
			// whether or not the login succeeded.
			KiiUser.LogIn(name_.Replace(" ","__"), pass, delegate(KiiUser user, System.Exception e1) {
				if (e1 != null) {
					deb.s.Deb("Push => User Login Error");
				} else {
					userLoginOk	= true;
					deb.s.Deb("Push => User  Login Ok");
				}
				KiiUser.PushInstallation(development).Install(pushToken, deviceType, delegate(System.Exception e2) {
					if (e2 != null) {
						deb.s.Deb("Push => Push Reg Error");
					} else {
						pushRegOk	= true;
						deb.s.Deb("Push => Push Reg Ok");
						// RegID changes only after the installation succeeds.
						RegID	= pushToken;
						deb.s.Deb("Push => Token="+RegID);
					}
				});
			});
		});
	}

	//----------------------------------------------
	public	void	PushUnRegistration(string name_) {
		pushUnRegOk		= false;
		pushUnRegDone	= false;
		string					pass			= p.KiiPass;
		bool					development		= false;
		KiiPushInstallation.DeviceType	deviceType	= KiiPushInstallation.DeviceType.ANDROID;
		deb.s.Deb("Push => Begin UnREg");
		// pushUnRegDone becomes true on either outcome, and pushUnRegOk tells which one it was.
		kiiPushPlugin.UnregisterPush(delegate(System.Exception e0) {
					pushUnRegDone	= true;
					if (e0 != null) {
						deb.s.Deb("Push => UnReg ER");
						pushUnRegOk	= false;
					} else {
						deb.s.Deb("Push => UnReg OK");
						pushUnRegOk	= true;
					}
		});
	}

	//----------------------------------------------
	public	bool	UserRegOk() {
		return userRegOk;
	}
	public	bool UserRegDone() {
		return userRegDone;
	}
	public	bool	UserLoginOk() {
		return userLoginOk;
	}
	public	bool	PushRegOk() {
		return pushRegOk;
	}
	public	bool PushUnRegDone() {
		return pushUnRegDone;
	}

	/// <summary>
	/// A null token only marks RegError, and RegID keeps its previous value.
	/// </summary>
	public	void	OnRegPush(string token, System.Exception e) {
		if (token != null) {
			RegID	= token;
		} else {
			RegError	= "Error";
		}
	}

	//----------------------------------------------
	public	void OnPushMessage(ReceivedMessage message) {
		switch (message.PushMessageType){
		// Only PUSH_TO_APP gets extra logging of the bucket and object URIs. Every type, including
		// the default, then reaches the common logging below.
		case ReceivedMessage.MessageType.PUSH_TO_APP:{
			PushToAppMessage raw_message = (PushToAppMessage) message;
			Debug.Log("Bucket=" + raw_message.KiiBucket.Uri.ToString());
			Debug.Log("Object=" + raw_message.KiiObject.Uri.ToString());
		}
			break;
		case ReceivedMessage.MessageType.PUSH_TO_USER:{
		}
			break;
		case ReceivedMessage.MessageType.DIRECT_PUSH:{
		}
			break;
		default:
			break;
		}

		Debug.Log("Type=" + message.PushMessageType);
		Debug.Log("Sender=" + message.Sender);
		Debug.Log("Scope=" + message.ObjectScope);
		Debug.Log("Payload=" + message.GetString("payload"));
	}
}
