// Stand-in for Kii Cloud: users register and log in against this process's own list; push registration makes a token.
using System;
using System.Collections.Generic;
using KiiCorp.Cloud.Storage;
using UnityEngine;

namespace KiiCorp.Cloud.Storage {
	public delegate void KiiUserCallback(KiiUser user, Exception e);
	public delegate void KiiPushInstallationCallback(Exception e);

	public class KiiUser {
		/// <summary>
		/// Accounts live only in this process's memory and are gone when it ends, where Kii Cloud
		/// keeps them on its server.
		/// </summary>
		static readonly Dictionary<string, string> users = new Dictionary<string, string>();
		readonly string name;
		KiiUser(string name) { this.name = name; }

		public class Builder {
			readonly string name;
			internal Builder(string name) { this.name = name; }
			public KiiUser Build() { return new KiiUser(name); }
		}
		public static Builder BuilderWithName(string name) { return new Builder(name); }

		public void Register(string password, KiiUserCallback callback) {
			if (users.ContainsKey(name)) { callback(this, new InvalidOperationException("User already exists: " + name)); return; }
			users[name] = password;
			callback(this, null);
		}
		public static void LogIn(string name, string password, KiiUserCallback callback) {
			string known;
			if (users.TryGetValue(name, out known) && known == password) callback(new KiiUser(name), null);
			else callback(null, new UnauthorizedAccessException("Wrong user name or password"));
		}
		public static KiiPushInstallation PushInstallation(bool development) { return new KiiPushInstallation(); }
	}

	public class KiiPushInstallation {
		public enum DeviceType { ANDROID, IOS }
		public void Install(string token, DeviceType type, KiiPushInstallationCallback callback) {
			callback(string.IsNullOrEmpty(token) ? new ArgumentException("No push token") : null);
		}
	}

	public class ReceivedMessage {
		public enum MessageType { PUSH_TO_APP, PUSH_TO_USER, DIRECT_PUSH }
		public MessageType PushMessageType;
		public string Sender, ObjectScope;
		public readonly Dictionary<string, string> values = new Dictionary<string, string>();
		public string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : null; }
	}

	public class KiiBucket {
		public Uri Uri;
	}
	public class KiiObject {
		public Uri Uri;
	}
	public class PushToAppMessage : ReceivedMessage {
		public KiiBucket KiiBucket;
		public KiiObject KiiObject;
	}
}

namespace KiiCorp.Cloud.Unity {
	public delegate void KiiPushRegistrationCallback(string pushToken, Exception e);
	public delegate void KiiPushUnregistrationCallback(Exception e);

	public class KiiPushPlugin : MonoBehaviour {
		public event Action<ReceivedMessage> OnPushMessageReceived;
		/// <summary>
		/// Each call makes a fresh random token instead of asking a push service, and
		/// OnPushMessageReceived is never raised.
		/// </summary>
		public void RegisterPush(KiiPushRegistrationCallback callback) { callback("kii-" + Guid.NewGuid().ToString("N"), null); }
		public void UnregisterPush(KiiPushUnregistrationCallback callback) { callback(null); }
	}
}
