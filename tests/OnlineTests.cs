/*
 * Runs two or three player processes that share a room port, so their searches meet, and checks
 * online classic battles and duels through their screens and the shared Stats server. A player
 * advances only when sent wait commands, so the helpers alternate the players second by second,
 * and a player sent nothing runs no frames. PlayBoth checks that each player sees the other's name
 * and that one of them wins. Duel brings both players to the tournament duel with their ship
 * placed.
 */
using System.Linq;
using Xunit;

// The classic battle and the duel online: two player processes meet in a Play Games room on this machine.
public class OnlineTests {
	static bool Over(string s) { return s.Contains("\"Victory\"") || s.Contains("\"Defeat\""); }

	// Each in turn plays a second of game time, tapping the board, until both see their result.
	static string[] PlayBoth(Player a, Player b, System.Func<int, string[]> taps) {
		string sa = "", sb = "", nameA = null, nameB = null;
		// Up to 3000 rounds. In each round both players get the taps for round i and then one
		// second of game time, A before B.
		for (int i = 0; i < 3000 && !(Over(sa) && Over(sb)); i++) {
			sa = a.Send(taps(i)).Send("wait 1").Show();
			sb = b.Send(taps(i)).Send("wait 1").Show();
			// Each name is taken from the first screen that shows an opponent, then kept.
			nameA = nameA ?? Player.Text(sa, "Player2");
			nameB = nameB ?? Player.Text(sb, "Player2");
		}
		Assert.Equal("Boris", nameA);
		Assert.Equal("Anna", nameB);
		// Sorted, the two titles must be Defeat then Victory, whichever player won.
		Assert.Equal(new[] { "Defeat", "Victory" }, new[] { Player.Text(sa, "Title"), Player.Text(sb, "Title") }.OrderBy(t => t));
		return new[] { sa, sb };
	}

	// Anna and Boris in a tournament duel, each ship dropped at that point of its start zone.
	static Player[] Duel(Stats stats, string at) {
		int room = Stats.FreePort();
		// Both players use the same free port as their room port.
		var both = new[] { new Player(stats.Port, "Anna", roomPort: room), new Player(stats.Port, "Boris", roomPort: room) };
		// Show after each player's commands returns only once that player has run them.
		foreach (Player pl in both)
			pl.Send(Player.ToClassic.Take(6).ToArray()).Send("click Sc_3 OnMode 1", "wait 1", "down Handle6 80 220", "wait 0.1", "drag Handle6 " + at,
				"wait 0.1", "up Handle6 " + at, "wait 6", "click Player StartAttack", "wait 1").Show();
		return both;
	}

	[Fact]
	public void ClassicBattleOnlineBetweenTwoPlayers() {
		using var stats = new Stats();
		int room = Stats.FreePort();
		using var a = new Player(stats.Port, "Anna", roomPort: room);
		using var b = new Player(stats.Port, "Boris", roomPort: room);
		// Anna first leaves a battle against the bot; her next search must still reach the room
		string bot = Player.Text(a.Send(Player.ToClassic).Send("click Player Auto", "click Player StartAttack", "wait 30").Show(), "Player2");
		// Skip(4) leaves the last four ToClassic steps, which pick the tournament and then classic
		// from the battle screen.
		a.Send("click Buttons3 bPlay3", "click Player OnYesQuitFighting", "wait 0.1", "click Buttons3 bPlay3", "wait 1").Send(Player.ToClassic.Skip(4).ToArray())
			.Send("click Player Auto", "click Player StartAttack", "wait 1").Show();
		string botRecord = stats.Player(bot);
		b.Send(Player.ToClassic).Send("click Player Auto", "click Player StartAttack", "wait 1").Show();
		// Skip(1) drops TapAll's own wait 1, since PlayBoth adds the second itself.
		PlayBoth(a, b, i => Player.TapAll("EnemyBoard", 1).Skip(1).ToArray());
		string anna = stats.Player("Anna"), boris = stats.Player("Boris");
		// The bot's record must not change, because the online battle is not played against it.
		Assert.Equal(botRecord, stats.Player(bot));
		// Anna's left battle against the bot counts as a game but not as a win, so she has two
		// games and the two players have one win between them.
		Assert.Equal(new[] { "2", "1" }, new[] { Stats.Field(anna, "totalGames"), Stats.Field(boris, "totalGames") });
		Assert.Equal(1, int.Parse(Stats.Field(anna, "totalWins")) + int.Parse(Stats.Field(boris, "totalWins")));
		Assert.NotEqual("0", Stats.Field(anna, "totalMadeShots"));
		Assert.NotEqual("0", Stats.Field(boris, "totalMadeShots"));
	}

	[Fact]
	public void DuelOnlineBetweenTwoPlayers() {
		using var stats = new Stats();
		Player[] duel = Duel(stats, "130 540");
		using Player a = duel[0], b = duel[1];
		// the other's ship stands in the mirrored start zone: cells 7..9
		string[] s = PlayBoth(a, b, i => Enumerable.Range(0, 9).Select(k => (k + i) % 9).Select(c => "up DuelBoard " + (350 + 40 * (c % 3)) + " " + (780 + 40 * (c / 3))).ToArray());
		Assert.Equal(new[] { "Enemy ship sunk!", "Your ship is sunk!" }, s.Select(x => Player.Text(x, "DuelText")).OrderBy(t => t));
	}

	[Fact]
	public void DuelShipsThatCollideCountTheBattleOnceForEach() {
		using var stats = new Stats();
		// The drop point 170 580 is one cell right of and one cell below the spot used by the
		// other duels.
		Player[] duel = Duel(stats, "170 580");
		using Player a = duel[0], b = duel[1];
		// each fires at its cell 9,0 and moves its ship one cell on the diagonal, till the ships touch
		string[] s = { "", "" };
		for (int i = 0; i < 200 && !(Over(s[0]) && Over(s[1])); i++)
			for (int k = 0; k < 2; k++) {
				Player pl = k == 0 ? a : b;
				s[k] = pl.Show();
				if (Over(s[k])) continue;
				if (Player.Text(s[k], "DuelText") == "Shoot! 10 sec") pl.Send("up DuelBoard 450 500", "wait 0.1");
				if (Player.Text(s[k], "DuelText") == "Move your ship! 10 sec") {
					// The line Deck (170,580) splits on the brackets and comma into 170 and 580 at
					// indexes 1 and 2, and the ship then moves to 210,620.
					string[] at = s[k].Split('\n').First(l => l.StartsWith("Deck (")).Split('(', ',', ')');
					int x = int.Parse(at[1]), y = int.Parse(at[2]);
					pl.Send("down Handle6 " + x + " " + y, "wait 0.1", "drag Handle6 " + (x + 40) + " " + (y + 40), "wait 0.1", "up Handle6 " + (x + 40) + " " + (y + 40), "wait 0.1");
				}
				// Every player gets one more second on each pass, whatever its turn.
				pl.Send("wait 1");
			}
		Assert.Contains("Ships collided!", s.Select(x => Player.Text(x, "DuelText")));
		// The collision ends one battle for both players, counted once on each record.
		Assert.Equal(new[] { "1", "1" }, new[] { "Anna", "Boris" }.Select(n => Stats.Field(stats.Player(n), "totalGames")));
	}

	[Fact]
	public void DuelWarnsWhenTheOpponentStallsOnItsMove() {
		using var stats = new Stats();
		Player[] duel = Duel(stats, "130 540");
		using Player a = duel[0], b = duel[1];
		string s = "";
		// Three alternating seconds let both players see the match before Boris stops.
		for (int i = 0; i < 3; i++) {
			s = a.Send("wait 1").Show();
			b.Send("wait 1").Show();
		}
		Assert.Equal("Boris", Player.Text(s, "Player2"));
		// Boris runs no more frames: Anna waits for his move until the battle's time is out
		s = a.Send("wait 260").Show();
		Assert.Equal("No connection to the server", Player.Text(s, "Message"));
	}

	[Fact]
	public void OnlyTheSamePasswordMeets() {
		using var stats = new Stats();
		int room = Stats.FreePort();
		// OnModeTU 0 with mode 0 is the tutorial battle, the one that takes a password.
		string[] search = { "click Sc_3 OnModeTU 0", "wait 0.1", "click Sc_3 OnMode 0", "wait 0.1" }, attack = { "click Player Auto", "click Player StartAttack", "wait 1" };
		using var a = new Player(stats.Port, "Anna", roomPort: room);
		using var b = new Player(stats.Port, "Boris", roomPort: room);
		using var c = new Player(stats.Port, "Clara", roomPort: room);
		a.Send("wait 6", "click Buttons bPlay", "wait 1").Send(search).Send("set Password text tide").Send(attack).Show();
		b.Send("wait 6", "click Buttons bPlay", "wait 1").Send(search).Send("set Password text storm").Send(attack).Show();
		string sa = a.Send("wait 40").Show(), sb = b.Send("wait 40").Show();
		// Different passwords keep Anna and Boris apart for 40 seconds, so neither screen shows an
		// opponent.
		Assert.Equal(new string[] { null, null }, new[] { Player.Text(sa, "Player2"), Player.Text(sb, "Player2") });
		Assert.Equal("Searching for an opponent...", Player.Text(sb, "Diagnostics"));
		c.Send("wait 6", "click Buttons bPlay", "wait 1").Send(search).Send("set Password text tide").Send(attack).Show();
		string sc = "";
		// Anna and Clara, who share a password, must meet within five alternating seconds.
		for (int i = 0; i < 5; i++) {
			sa = a.Send("wait 1").Show();
			sc = c.Send("wait 1").Show();
		}
		Assert.Equal(new[] { "Clara", "Anna" }, new[] { Player.Text(sa, "Player2"), Player.Text(sc, "Player2") });
	}
}
