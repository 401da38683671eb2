// Stand-in for the game's stats server (battle-stats.example): players, top-100, messages, interval, music, kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace BattleStats {
	public class StatsServer {
		static readonly string[] texts = { "appVersion", "clientUid", "nickname", "osType", "osVersion", "language", "playService", "pushNotificationUid" };
		static readonly string[] totals = { "totalLoses", "totalMadeShots", "totalPlayTime", "totalWins" };
		static readonly string[] numbers = { "shots", "totalLoses", "totalMadeShots", "totalPlayTime", "totalWins", "totalGames", "wintofights",
			"totalLosesT", "totalMadeShotsT", "totalPlayTimeT", "totalWinsT", "totalGamesT", "wintofightsT" };

		class Player {
			public Dictionary<string, string> text = texts.ToDictionary(t => t, t => "");
			public Dictionary<string, int> n = numbers.ToDictionary(t => t, t => 0);
		}
		class Message {
			public int type;
			public string language = "", clientUid = "", title = "", message = "", creationDate = "";
		}

		readonly List<Player> players = new List<Player>();
		readonly List<Message> messages = new List<Message>();
		readonly string intervalTitle, intervalEndDate, audioBgPath;
		HttpListener http;

		public StatsServer(string seedPath) {
			JsonElement seed = JsonDocument.Parse(File.ReadAllText(seedPath)).RootElement;
			intervalTitle = seed.GetProperty("interval").GetProperty("title").GetString();
			intervalEndDate = seed.GetProperty("interval").GetProperty("endDate").GetString();
			audioBgPath = seed.GetProperty("audioBgPath").GetString();
			foreach (JsonElement e in seed.GetProperty("players").EnumerateArray()) {
				var pl = new Player();
				foreach (JsonProperty f in e.EnumerateObject())
					if (f.Value.ValueKind == JsonValueKind.Number) pl.n[f.Name] = f.Value.GetInt32(); else pl.text[f.Name] = f.Value.GetString();
				Compute(pl);
				players.Add(pl);
			}
			foreach (JsonElement e in seed.GetProperty("messages").EnumerateArray()) messages.Add(e.Deserialize<Message>(new JsonSerializerOptions { IncludeFields = true }));
		}

		public void Start(int port) {
			http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			new Thread(() => {
				while (http.IsListening) {
					HttpListenerContext c;
					try { c = http.GetContext(); } catch (Exception) { return; }
					byte[] body;
					int status = 200;
					lock (players) body = Answer(c.Request.Url.AbsolutePath.Trim('/'), Query(c.Request.Url.Query), ref status);
					c.Response.StatusCode = status;
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop() { http.Stop(); }

		static Dictionary<string, string> Query(string q) {
			var d = new Dictionary<string, string>();
			foreach (string kv in q.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries)) {
				int i = kv.IndexOf('=');
				d[Uri.UnescapeDataString(i < 0 ? kv : kv.Substring(0, i))] = i < 0 ? "" : Uri.UnescapeDataString(kv.Substring(i + 1));
			}
			return d;
		}

		byte[] Answer(string path, Dictionary<string, string> q, ref int status) {
			string uid;
			q.TryGetValue("clientUid", out uid);
			Player pl = players.FirstOrDefault(x => x.text["clientUid"] == uid);
			switch (path) {
			case "player/add":
				if (pl != null) players.Remove(pl);
				pl = new Player();
				foreach (var kv in q) Set(pl, kv.Key == "nickName" ? "nickname" : kv.Key, kv.Value);
				players.Add(pl);
				return Json("{\"error\":\"Ok\",\"player\":" + PlayerJson(pl) + "}");
			case "player/get":
				return Json(pl == null ? "{\"error\":\"Object not found\"}" : "{\"error\":\"Ok\",\"player\":" + PlayerJson(pl) + "}");
			case "player/set":
				if (pl == null) return Json("{\"error\":\"Object not found\"}");
				foreach (var kv in q) if (kv.Key != "clientUid") {
					int old = pl.n.ContainsKey(kv.Key) ? pl.n[kv.Key] : 0;
					Set(pl, kv.Key, kv.Value);
					if (totals.Contains(kv.Key)) pl.n[kv.Key + "T"] += pl.n[kv.Key] - old;
				}
				Compute(pl);
				return Json("{\"error\":\"Ok\"}");
			case "player/addShots":
				if (pl == null) return Json("{\"error\":\"Object not found\"}");
				pl.n["shots"] += int.Parse(q["shots"]);
				return Json("{\"error\":\"Ok\"}");
			case "player/top":
				string order = q.ContainsKey("order") && numbers.Contains(q["order"]) ? q["order"] : "totalWins";
				var top = players.OrderByDescending(x => x.n[order]).Take(100).Select(PlayerJson);
				return Json("{\"intervalStatTitle\":\"" + Esc(intervalTitle) + "\",\"error\":\"Ok\",\"players\":[" + string.Join(",", top) + "]}");
			case "message/get":
				var list = messages.Where(m => m.type.ToString() == q.GetValueOrDefault("type") && m.language == q.GetValueOrDefault("language") && m.clientUid == (uid ?? ""))
					.OrderByDescending(m => m.creationDate).ToList();
				if (!q.ContainsKey("number")) return Json("{\"error\":\"Ok\",\"totalNumber\":" + list.Count + "}");
				var newest = list.Take(int.Parse(q["number"])).Select(m => "{\"title\":\"" + Esc(m.title) + "\",\"message\":\"" + Esc(m.message) + "\",\"creationDate\":\"" + m.creationDate + "\"}");
				return Json("{\"error\":\"Ok\",\"messages\":[" + string.Join(",", newest) + "]}");
			case "getintervalstatinfo":
				return Json("{\"error\":\"Ok\",\"intervalStatEndDate\":\"" + intervalEndDate + "\"}");
			case "getaudiobgpath":
				return Json("{\"path\":\"" + Esc(audioBgPath) + "\"}");
			case "time":
				return Json("{\"time\": \"" + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") + "\"}");
			}
			if (path == "getblob/" + audioBgPath) return SilentWav();	// the one blob kept: the background clip
			status = 404;
			return Json("{\"error\":\"Unknown request\"}");
		}

		static void Set(Player pl, string key, string value) {
			int v;
			if (numbers.Contains(key) && int.TryParse(value, out v)) pl.n[key] = v;
			else if (texts.Contains(key)) pl.text[key] = value;
		}

		static void Compute(Player pl) {
			foreach (string t in new[] { "", "T" }) {
				pl.n["totalGames" + t] = pl.n["totalWins" + t] + pl.n["totalLoses" + t];
				pl.n["wintofights" + t] = pl.n["totalGames" + t] > 0 ? 100 * pl.n["totalWins" + t] / pl.n["totalGames" + t] : 0;
			}
		}

		static string PlayerJson(Player pl) {
			return "{" + string.Join(",", texts.Select(t => "\"" + t + "\":\"" + Esc(pl.text[t]) + "\"").Concat(numbers.Select(t => "\"" + t + "\":" + pl.n[t]))) + "}";
		}

		static string Esc(string s) { return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n"); }
		static byte[] Json(string s) { return Encoding.UTF8.GetBytes(s); }

		static byte[] SilentWav() {
			const int rate = 8000, samples = 8000;
			var m = new MemoryStream();
			var w = new BinaryWriter(m);
			w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
			w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples); w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
			return m.ToArray();
		}

		static void Main(string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			new StatsServer(Path.Combine(AppContext.BaseDirectory, "seed.json")).Start(port);
			Console.WriteLine("BattleStats on 127.0.0.1:" + port);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
