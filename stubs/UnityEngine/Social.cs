// Stand-in for Unity's Social API: it hands every call to the active platform.
using System;

namespace UnityEngine.SocialPlatforms {
	public interface IUserProfile {
		string userName { get; }
		string id { get; }
	}
	public interface ILocalUser : IUserProfile {
		void Authenticate(Action<bool> callback);
	}
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine {
	using UnityEngine.SocialPlatforms;

	public static class Social {
		/// <summary>
		/// Null until assigned, unlike Unity, which supplies a default platform.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
	}
}
