using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using BattleStats;

// The stats stand-in on a free loopback port, one per test.
public sealed class Stats : IDisposable {
	public readonly int Port;
	readonly StatsServer server = new StatsServer(Path.Combine(AppContext.BaseDirectory, "seed.json"));
	/// <summary>
	/// Port 0 takes a free port; a given port lets a test start the server where a player is
	/// already pointed.
	/// </summary>
	public Stats(int port = 0) { Port = port == 0 ? FreePort() : port; server.Start(Port); }
	public string Get(string path) { return new System.Net.Http.HttpClient().GetStringAsync("http://127.0.0.1:" + Port + "/" + path).Result; }
	// A player's record as the server keeps it, found by name.
	public string Player(string nickname, string top = null) {
		top = top ?? Get("player/top?order=totalWins");
		int i = top.IndexOf("\"nickname\":\"" + nickname + "\"");
		// The record runs from the last '{' before the name to the first '}' after it, so it must
		// hold no nested object.
		return top.Substring(top.LastIndexOf('{', i), top.IndexOf('}', i) - top.LastIndexOf('{', i) + 1);
	}
	public static string Field(string json, string name) {
		// Skips the name's closing quote and the colon as well as the opening quote: for
		// "shots":100 the value starts at 100. The closing quote also keeps totalWins from
		// matching totalWinsT.
		int i = json.IndexOf("\"" + name + "\":") + name.Length + 3;
		// A value ends at the next ',' or '}', so a quoted value with a comma in it would be cut
		// there.
		return json.Substring(i, json.IndexOfAny(new[] { ',', '}' }, i) - i).Trim('"');
	}
	public void Dispose() { server.Stop(); }
	/// <summary>
	/// The port is only known to be free at the moment the listener releases it.
	/// </summary>
	public static int FreePort() {
		var l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}
}

// The README's player, started as a process and driven by typed commands.
sealed class Player : IDisposable {
	readonly Process process;
	readonly BlockingCollection<string> lines = new BlockingCollection<string>();
	public readonly string Data;

	public Player(int statsPort, string user, string data = null, int roomPort = 0, string language = "English") {
		// Passing an earlier player's data folder makes the new one find its saved files.
		Data = data ?? Directory.CreateTempSubdirectory("seabattle").FullName;
		var psi = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "player.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			StandardOutputEncoding = Encoding.UTF8, StandardInputEncoding = new UTF8Encoding(false),
		};
		psi.Environment["WWW_HOSTS"] = "battle-stats.example=127.0.0.1:" + statsPort;
		psi.Environment["PLAY_GAMES_USER"] = user;
		psi.Environment["PLAY_GAMES_ROOM_PORT"] = roomPort.ToString();
		psi.Environment["UNITY_DATA"] = Data;
		psi.Environment["UNITY_LANGUAGE"] = language;
		process = Process.Start(psi);
		// A null line means stdout closed; completing the collection lets Finish end, and makes
		// Take throw rather than block forever.
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); else lines.CompleteAdding(); };
		// Stderr is read and dropped so the child never blocks on a full pipe.
		process.ErrorDataReceived += (s, e) => { };
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	public Player Send(params string[] commands) {
		// Only queues the commands; Show and Finish are what wait for output.
		foreach (string c in commands) process.StandardInput.WriteLine(c);
		return this;
	}

	// Everything printed up to the end of the next screen.
	public string Show() {
		Send("show");
		var sb = new StringBuilder();
		string l;
		while ((l = lines.Take()) != "==") sb.AppendLine(l);
		return sb.ToString();
	}

	// Closes the input and returns the rest of the output.
	public string Finish() {
		process.StandardInput.Close();
		process.WaitForExit(60000);
		return string.Join("\n", lines.GetConsumingEnumerable());
	}

	public void Dispose() { if (!process.HasExited) process.Kill(); }

	// Commands to reach the battle screen, classic, tournament, and the ships placed.
	public static readonly string[] ToClassic = { "wait 6", "click Main PersNewsClose", "click Buttons bPlay", "wait 1", "click Sc_3 OnModeTU 1", "wait 1", "click Sc_3 OnMode 0", "wait 1" };

	// Taps every cell of the enemy board on each of so many seconds.
	public static IEnumerable<string> TapAll(string board, int seconds, int x0 = 90, int y0 = 80) {
		for (int s = 0; s < seconds; s++) {
			yield return "wait 1";
			// Cell i is column i % 10 and row i / 10, 40 px apart: with the defaults, i = 23 taps
			// (210, 160).
			for (int i = 0; i < 100; i++) yield return "up " + board + " " + (x0 + 40 * (i % 10)) + " " + (y0 + 40 * (i / 10));
		}
	}

	// The text of the first shown object of that name.
	public static string Text(string screen, string name) {
		string l = screen.Split('\n').FirstOrDefault(x => x.StartsWith(name + " ("));
		// Null when no line matches, and "" when the line has no quoted text.
		return l == null ? null : l.Contains('"') ? l.Substring(l.IndexOf('"') + 1).TrimEnd('"', '\r') : "";
	}
}
