/*
 * Drives the player process with typed commands and checks its screen dumps and the stats server's
 * records, for ship placement, a classic battle and a duel against the bot, and the low-shots
 * warnings. Each test makes its own Stats server and Player process, so records start from the
 * seed. Screens are read by object name, with the position in parentheses and any text in quotes.
 * The player's own board is the lower half of the screen (y above 480) and the enemy board the
 * upper half.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Placing ships, the classic battle and the duel against the bot, and the shots warnings: through the player.
public class BattleTests {
	/// <summary>
	/// A battle is over once the result panel's title, quoted Victory or Defeat, shows in the dump.
	/// </summary>
	static bool Over(string s) { return s.Contains("\"Victory\"") || s.Contains("\"Defeat\""); }

	// Positions of the shown objects of that name.
	static List<string> At(string screen, string name) {
		// Multiline anchoring matches only lines that start with the name, and Regex.Escape keeps
		// names like Ship3(Clone) literal. A line Deck (130,820) gives 130,820, in screen order.
		return Regex.Matches(screen, "^" + Regex.Escape(name) + @" \((\d+,\d+)\)", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToList();
	}

	// Plays on by tapping every cell of the board each second until the result panel shows.
	static string PlayToTheEnd(Player pl, string board, int y0, List<string> screens = null) {
		string s = "";
		// Each round is twenty game seconds of taps, so up to 2000 seconds in all. s starts empty,
		// so the first round always runs.
		for (int i = 0; i < 100 && !Over(s); i++) {
			s = pl.Send(Player.TapAll(board, 20, 90, y0).ToArray()).Show();
			if (screens != null) screens.Add(s);
		}
		Assert.True(Over(s));
		return s;
	}

	[Fact]
	public void ShipsArePlacedRotatedRefusedPickedUpAndPlacedByAuto() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Placer");
		pl.Send(Player.ToClassic);
		string s = pl.Send("down Handle0 80 400", "wait 0.1", "drag Handle0 130 820", "wait 0.1", "up Handle0 130 820",
			"down Handle1 80 340", "wait 0.1", "drag Handle1 330 580", "wait 0.1", "up Handle1 330 580", "wait 0.1", "click Ship3(Clone) Rotate", "wait 6").Show();
		// The four-decker lies along its row from the drop point, one cell per 40 px. The
		// three-decker, turned by Rotate, runs down its column from 330,580.
		Assert.Equal(new[] { "130,820", "170,820", "210,820", "250,820", "330,580", "330,620", "330,660" }, At(s, "Deck").Take(7));
		// A placed ship no longer shows its handle.
		Assert.Null(Player.Text(s, "Handle0"));

		s = pl.Send("down Handle2 280 340", "wait 0.1", "drag Handle2 130 780", "wait 0.1", "up Handle2 130 780",
			"down Handle3 80 280", "wait 0.1", "drag Handle3 520 700", "wait 0.1", "up Handle3 520 700", "wait 6").Show();
		// Both drops are refused. The three-decker, dropped one cell above the four-decker, stays
		// where it was picked up, and so does the two-decker.
		Assert.Equal("280,340", At(s, "Ship3(Clone)").Single());
		Assert.Contains("80,280", At(s, "Ship2(Clone)"));

		// Clicking a placed ship picks it up again and brings its handle back at the ship's place.
		s = pl.Send("click Ship4(Clone) Click", "wait 0.1").Show();
		Assert.Equal("130,820", At(s, "Handle0").Single());
		s = pl.Send("down Handle0 130 820", "wait 0.1", "drag Handle0 130 500", "wait 0.1", "up Handle0 130 500", "click Player DontWinkShip", "wait 0.1").Show();
		Assert.Equal(new[] { "130,500", "170,500", "210,500", "250,500" }, At(s, "Deck").Take(4));

		// Auto places the whole fleet, twenty decks, on the lower board and leaves no handle.
		s = pl.Send("click Player Auto", "wait 0.1").Show();
		Assert.Equal(20, At(s, "Deck").Count(p => int.Parse(p.Split(',')[1]) > 480));
		Assert.DoesNotContain("Handle", s);
	}

	[Fact]
	public void ClassicBattleAgainstTheBotRunsToTheResultAndSendsTheStats() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Gunner");
		string s = pl.Send(Player.ToClassic).Send("click Player Auto", "click Player StartAttack", "wait 1").Show();
		Assert.Equal("Searching for an opponent...", Player.Text(s, "Diagnostics"));
		// The top list is fetched before the battle so that the bot's record can be compared after
		// it.
		string top = stats.Get("player/top?order=totalWins");
		var screens = new List<string>();
		s = PlayToTheEnd(pl, "EnemyBoard", 80, screens);
		// the bot's record gains this battle's length and its shots: the markers on my board
		string bot = Player.Text(screens[0], "Player2"), before = stats.Player(bot, top), after = stats.Player(bot);
		string[] time = Player.Text(s, "GameTime").Split(':');
		// GameTime reads m:ss, so 3:07 is 187 seconds, which must equal the bot's totalPlayTime
		// gain.
		Assert.Equal(int.Parse(time[0]) * 60 + int.Parse(time[1]), int.Parse(Stats.Field(after, "totalPlayTime")) - int.Parse(Stats.Field(before, "totalPlayTime")));
		Assert.Equal(At(s, "Miss(Clone)").Concat(At(s, "Hit(Clone)")).Count(p => int.Parse(p.Split(',')[1]) > 480),
			int.Parse(Stats.Field(after, "totalMadeShots")) - int.Parse(Stats.Field(before, "totalMadeShots")));
		// The Shots object at x 370 shows the shots made in this battle, and the first Shots line
		// shows what is left: from 100, making 37 leaves 63.
		string shots = s.Split('\n').First(l => l.StartsWith("Shots (370")).Split('"')[1];
		string me = stats.Player("Gunner");
		Assert.Equal("1", Stats.Field(me, "totalGames"));
		Assert.Equal(shots, Stats.Field(me, "totalMadeShots"));
		Assert.Equal((100 - int.Parse(shots)).ToString(), Stats.Field(me, "shots"));
		Assert.Equal((100 - int.Parse(shots)).ToString(), Player.Text(s, "Shots"));
		Assert.Equal("1", Player.Text(s, "TotalGames"));
		// On every screen, any deck shown on the enemy board must sit under a Hit marker, since
		// enemy ships show only where hit.
		foreach (string screen in screens) {
			var hits = At(screen, "Hit(Clone)");
			Assert.All(At(screen, "Deck").Where(p => int.Parse(p.Split(',')[1]) < 470), d => Assert.Contains(d, hits));
		}
	}

	[Fact]
	public void DuelAgainstTheBotMovesTheShipAndRunsToItsEnd() {
		using var stats = new Stats();
		string s = "";
		bool moved = false;
		for (int game = 0; game < 5 && !moved; game++) {	// the bot may sink the ship before its first move
			using var pl = new Player(stats.Port, "Duelist");
			// Take(6) stops after choosing the tournament, so OnMode 1 picks the duel. The duel
			// has only Handle6, which starts at 80,220.
			s = pl.Send(Player.ToClassic.Take(6).ToArray()).Send("click Sc_3 OnMode 1", "wait 1").Show();
			Assert.Equal("Place your ship in the zone", Player.Text(s, "DuelText"));
			Assert.Equal(new[] { "80,220" }, At(s, "Handle6"));
			Assert.DoesNotContain("Handle0", s);
			s = pl.Send("down Handle6 80 220", "wait 0.1", "drag Handle6 130 540", "wait 0.1", "up Handle6 130 540", "wait 6", "click Player StartAttack", "wait 1").Show();
			Assert.Equal(new[] { "130,540" }, At(s, "Deck"));
			for (int i = 0; i < 1000 && !Over(s); i++) {
				// Each round taps two seconds of the DuelBoard grid from an origin that shifts 40
				// px per round. For example, round 8 starts at 130,580.
				s = pl.Send(Player.TapAll("DuelBoard", 2, 90 + 40 * (i % 7), 500 + 40 * (i % 3)).ToArray()).Show();
				if (!moved && Player.Text(s, "DuelText") == "Move your ship! 10 sec") {
					string[] at = At(s, "Deck").Single().Split(',');
					// The ship moves one cell right when it is left of x 400 and one cell left
					// otherwise, so 130,540 goes to 170,540.
					int x = int.Parse(at[0]), y = int.Parse(at[1]), nx = x < 400 ? x + 40 : x - 40;
					s = pl.Send("down Handle6 " + x + " " + y, "wait 0.1", "drag Handle6 " + nx + " " + y, "wait 0.1", "up Handle6 " + nx + " " + y, "wait 0.1").Show();
					Assert.Equal(new[] { nx + "," + y }, At(s, "Deck"));
					moved = true;
				}
			}
			Assert.True(Over(s));
			// If Shoot! 10 sec is the final text, the shots ran out, and the message then says so.
			Assert.Contains(Player.Text(s, "DuelText"), new[] { "Your ship is sunk!", "Enemy ship sunk!", "Ships collided!", "Shoot! 10 sec" });
			if (Player.Text(s, "DuelText") == "Shoot! 10 sec") Assert.Equal("Your shots ran out: the battle is lost.", Player.Text(s, "Message"));
			// Each game uses a new process under the same name, so the server's record gains one
			// game per loop.
			Assert.Equal((game + 1).ToString(), Stats.Field(stats.Player("Duelist"), "totalGames"));
		}
		Assert.True(moved);
	}

	[Fact]
	public void ShotsWarningsWhenFewWhenNoneAndWhenTheyRunOut() {
		using var stats = new Stats();
		string data;
		// Finish lets the first process exit, and the later runs reuse its data folder.
		using (var first = new Player(stats.Port, "Miser")) { data = first.Data; first.Send("wait 6").Finish(); }
		string uid = Stats.Field(stats.Player("Miser"), "clientUid");
		// The server is told to leave three shots, few enough for the warning.
		stats.Get("player/set?clientUid=" + uid + "&shots=3");
		using (var pl = new Player(stats.Port, "Miser", data)) {
			string s = pl.Send(Player.ToClassic).Show();
			Assert.Equal("You have few shots left. Buy shots in the Arsenal?", Player.Text(s, "Message"));
			pl.Send("click Main WarningShotsClose", "click Player Auto", "click Player StartAttack", "wait 25");
			// With three shots the battle ends when they are gone.
			s = PlayToTheEnd(pl, "EnemyBoard", 80);
			Assert.Equal("Your shots ran out: the battle is lost.", Player.Text(s, "Message"));
			Assert.Equal(new[] { "Defeat", "0" }, new[] { Player.Text(s, "Title"), Player.Text(s, "Shots") });
		}
		using (var pl = new Player(stats.Port, "Miser", data)) {
			string s = pl.Send(Player.ToClassic).Send("click Main WarningShotsClose", "click Player Auto", "click Player StartAttack", "wait 0.1").Show();
			Assert.Equal("You have no shots left. Buy shots in the Arsenal.", Player.Text(s, "Message"));
			// With no shots left, the Attack button still shows, and OK on the warning opens the
			// Arsenal scene.
			Assert.Contains("Attack (440,130) \"Attack\"", s);
			s = pl.Send("click Main OnWarningShotsOk", "wait 0.1").Show();
			Assert.StartsWith("== Sc_21_buy", s);
		}
	}
}
