// Stand-in for Google Play Games: sign-in as PLAY_GAMES_USER, leaderboards kept in memory, real-time rooms over loopback.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames {
	public class PlayGamesPlatform : ISocialPlatform {
		public static PlayGamesPlatform Instance { get; private set; }
		public static void InitializeInstance(PlayGamesClientConfiguration config) { Instance = new PlayGamesPlatform(); }
		public static void Activate() { Social.Active = Instance; }

		readonly LocalUser user = new LocalUser();
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public IRealTimeMultiplayerClient RealTime { get; } = new Room();

		public ILocalUser localUser { get { return user; } }
		public void ReportScore(long score, string board, Action<bool> callback) {
			if (user.signedIn) scores[board] = score;
			callback(user.signedIn);
		}
		public void SignOut() { user.signedIn = false; Console.WriteLine("Play Games: signed out"); }
		/// <summary>
		/// Prints the stored score to the console, where Play Games shows its leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string board) {
			long score;
			Console.WriteLine("Leaderboard " + board + ": " + user.userName + " " + (scores.TryGetValue(board, out score) ? score.ToString() : "-"));
		}

		class LocalUser : ILocalUser {
			public bool signedIn;
			public string userName { get { return Room.UserName; } }
			public string id { get { return Room.UserId(userName); } }
			/// <summary>
			/// Sign-in always succeeds at once, with no sign-in screen, unlike Play Games.
			/// </summary>
			public void Authenticate(Action<bool> callback) { signedIn = true; callback(true); }
		}
	}
}

namespace GooglePlayGames.BasicApi {
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

	public class PlayGamesClientConfiguration {
		public class Builder {
			/// <summary>
			/// The invitation delegate is dropped, so no invitation ever reaches the game.
			/// </summary>
			public Builder WithInvitationDelegate(InvitationReceivedDelegate d) { return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation {
		public enum InvType { RealTime, TurnBased }
		public InvType InvitationType;
	}

	public class Participant {
		public string ParticipantId, DisplayName;
	}

	public interface RealTimeMultiplayerListener {
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public interface IRealTimeMultiplayerClient {
		void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
		Participant GetSelf();
		List<Participant> GetConnectedParticipants();
		void SendMessageToAll(bool reliable, byte[] data);
		void LeaveRoom();
	}
}
