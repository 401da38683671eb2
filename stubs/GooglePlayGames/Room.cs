// Stand-in for Play Games real-time rooms: two processes meet on 127.0.0.1, port PLAY_GAMES_ROOM_PORT, when their variants match.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames {
	class Room : IRealTimeMultiplayerClient {
		public static string UserName { get { return Environment.GetEnvironmentVariable("PLAY_GAMES_USER") ?? "Player"; } }
		public static string UserId(string name) {
			ulong h = 14695981039346656037;
			foreach (byte b in Encoding.UTF8.GetBytes(name)) h = (h ^ b) * 1099511628211;
			return h.ToString("D20");
		}
		static int Port { get { return int.Parse(Environment.GetEnvironmentVariable("PLAY_GAMES_ROOM_PORT") ?? "5090"); } }

		readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		readonly object sendLock = new object();
		RealTimeMultiplayerListener listener;
		TcpListener server;
		TcpClient peer;
		Participant self;
		List<Participant> participants = new List<Participant>();
		string variant;

		public Room() { EngineHost.BeforeFrame += () => { Action a; while (events.TryDequeue(out a)) a(); }; }

		/// <summary>
		/// minOpponents and maxOpponents are ignored: a room always holds exactly one opponent on
		/// the same machine, and OnRoomSetupProgress and OnPeersConnected are never called.
		/// </summary>
		public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) {
			this.listener = listener;
			this.variant = variant.ToString();
			self = new Participant { ParticipantId = UserId(UserName), DisplayName = UserName };
			var c = new TcpClient();
			try { c.Connect(IPAddress.Loopback, Port); }
			catch (SocketException) { c.Dispose(); Wait(); return; }
			Write(c.GetStream(), this.variant + "\n" + UserName);
			string[] reply = Read(c.GetStream()).Split('\n');
			if (reply[0] == "ok") Join(c, reply[1]); else c.Dispose();
		}

		void Wait() {
			server = new TcpListener(IPAddress.Loopback, Port);
			try { server.Start(); } catch (SocketException) { server = null; return; }
			TcpListener s = server;
			new Thread(() => {
				try {
					while (true) {
						TcpClient c = s.AcceptTcpClient();
						string[] hello = Read(c.GetStream()).Split('\n');
						if (hello[0] != variant) { Write(c.GetStream(), "no"); c.Dispose(); continue; }
						Write(c.GetStream(), "ok\n" + UserName);
						s.Stop();
						Join(c, hello[1]);
						return;
					}
				} catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		void Join(TcpClient c, string otherName) {
			peer = c;
			server = null;
			participants = new List<Participant> { self, new Participant { ParticipantId = UserId(otherName), DisplayName = otherName } };
			RealTimeMultiplayerListener l = listener;
			events.Enqueue(() => l.OnRoomConnected(true));
			new Thread(() => {
				try {
					while (true) {
						byte[] data = ReadBytes(c.GetStream());
						events.Enqueue(() => l.OnRealTimeMessageReceived(true, participants[1].ParticipantId, data));
					}
				} catch (Exception) {
					if (peer == c) events.Enqueue(() => { peer = null; l.OnPeersDisconnected(new[] { participants[1].ParticipantId }); });
				}
			}) { IsBackground = true }.Start();
		}

		public Participant GetSelf() { return self; }
		public List<Participant> GetConnectedParticipants() { return participants; }

		/// <summary>
		/// The reliable flag is ignored: every message goes over TCP, and the receiver always
		/// reports it as reliable, unlike Play Games, where unreliable messages may be lost.
		/// </summary>
		public void SendMessageToAll(bool reliable, byte[] data) {
			TcpClient c = peer;
			if (c == null) return;
			try { lock (sendLock) WriteBytes(c.GetStream(), data); } catch (IOException) { } catch (ObjectDisposedException) { }
		}

		public void LeaveRoom() {
			if (server != null) { server.Stop(); server = null; }
			TcpClient c = peer;
			peer = null;
			if (c != null) c.Dispose();
			if (listener != null) events.Enqueue(() => listener.OnLeftRoom());	// no room was ever asked for: nobody to tell
		}

		static void Write(Stream s, string text) { WriteBytes(s, Encoding.UTF8.GetBytes(text)); }
		static string Read(Stream s) { return Encoding.UTF8.GetString(ReadBytes(s)); }
		static void WriteBytes(Stream s, byte[] data) {
			s.Write(BitConverter.GetBytes(data.Length), 0, 4);
			s.Write(data, 0, data.Length);
		}
		static byte[] ReadBytes(Stream s) {
			byte[] n = Exactly(s, 4);
			return Exactly(s, BitConverter.ToInt32(n, 0));
		}
		static byte[] Exactly(Stream s, int n) {
			byte[] b = new byte[n];
			for (int i = 0; i < n; ) {
				int k = s.Read(b, i, n - i);
				if (k <= 0) throw new EndOfStreamException();
				i += k;
			}
			return b;
		}
	}
}
