/*
 * Checks the options, rating, Arsenal and battle-mode screens of the player process by reading the
 * quoted texts, positions and control states in its screen dumps. Each test has its own Stats
 * server seeded from seed.json, so the rating rows and the starting shot count come from the seed.
 * Option values are checked across two runs that share one data folder.
 */
using System.Linq;
using Xunit;

// The options, rating, Arsenal and battle screens, through the player.
public class ScreenTests {
	static string[] Rows(string screen, string column) {
		// Keeps the quoted text of every line for that column, leaving out any at y 845, and
		// strips the quotes.
		return screen.Split('\n').Where(l => l.StartsWith(column + " (") && !l.Contains(",845)")).Select(l => l.Substring(l.IndexOf('"')).Trim('"', '\r')).ToArray();
	}

	[Fact]
	public void OptionsAreKeptAcrossStarts() {
		using var stats = new Stats();
		string data;
		using (var pl = new Player(stats.Port, "Tuner")) {
			data = pl.Data;
			pl.Send("wait 6", "click Buttons bOptions", "wait 0.1", "set Music value 0.2", "click OptionsScreen OnVolumeMusic",
				"set Sound value 0.9", "click OptionsScreen OnVolumeSound", "up OptionsScreen 300 700", "click OptionsScreen OnToggleTextOTO 1").Finish();
		}
		using var again = new Player(stats.Port, "Tuner", data);
		string s = again.Send("wait 6", "click Buttons bOptions", "wait 0.1").Show();
		// The slider dump prints its value with two decimals. The tap at 300,700 moved the finger
		// marker, and the toggle shows [x] when it is on.
		Assert.Contains("Music (320,420) = 0.20", s);
		Assert.Contains("Sound (320,350) = 0.90", s);
		Assert.Contains("Finger (300,700)", s);
		Assert.Contains("CommentsOff (390,280) [x]", s);
	}

	[Fact]
	public void RatingListsTheTopByTheChosenColumnAndMarksThePlayer() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Rookie");
		string s = pl.Send("wait 6", "click Buttons bRating", "wait 0.1").Show();
		Assert.Equal("Top 100", Player.Text(s, "Title"));
		string[] names = Rows(s, "Gamer");
		Assert.Equal(17, names.Length);
		Assert.Equal("Admiral Nelson", names[0]);
		string mine = s.Split('\n').First(l => l.StartsWith("Gamer") && l.EndsWith("\"Rookie\""));
		// The player's row is found by its y. From Gamer (100,605) followed by the quoted name,
		// the substring 605) must appear as MyRow (10,605).
		Assert.Contains("MyRow (10," + mine.Substring(mine.IndexOf(',') + 1, mine.IndexOf(')') - mine.IndexOf(',')), s);

		s = pl.Send("click RatingScreen SortByTime", "wait 0.1").Show();
		// A time like 1:02:03 folds to 3723 seconds, and the times must be in descending order.
		int[] times = Rows(s, "Time").Select(t => t.Split(':').Aggregate(0, (a, x) => a * 60 + int.Parse(x))).ToArray();
		Assert.Equal(times.OrderByDescending(t => t), times);
		Assert.Contains("ColumnTime", s);

		// OnTempButton switches to the tournament top, which has its own title and wins.
		s = pl.Send("click RatingScreen OnTempButton", "wait 0.1").Show();
		Assert.Equal("Winter tournament 2026", Player.Text(s, "Title"));
		Assert.Equal("30", Rows(s, "Victory")[0]);

		s = pl.Send("click RatingScreen ShowGoogleLiderboard").Show();
		Assert.Contains("Leaderboard LEADERBOARD_ID_VICTORIES: Rookie 0", s);
	}

	[Fact]
	public void ArsenalUnpaidLeavesTheShotsAsTheyWere() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Buyer");
		string s = pl.Send("wait 6", "click Buttons bBuy", "wait 0.1").Show();
		Assert.Equal("1000 shots", Player.Text(s, "Buy1000"));
		s = pl.Send("click ArsenalScreen Buy1000", "wait 1").Show();
		// The store reports the purchase as unpaid, so the shots stay at 100 on screen and on the
		// server.
		Assert.Contains("Store: shots_1000 not paid", s);
		Assert.Equal("100", Player.Text(s, "Shots"));
		Assert.Equal("100", Stats.Field(stats.Player("Buyer"), "shots"));
	}

	[Fact]
	public void BattleScreenOffersModesHintsLinkPasswordAndAsksBeforeLeavingAFight() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Cadet");
		string s = pl.Send("wait 6", "click Buttons bPlay", "wait 0.1").Show();
		Assert.Equal(new[] { "Tutorial", "Tournament" }, new[] { Player.Text(s, "Tutorial"), Player.Text(s, "Tournament") });
		Assert.Equal("Tutorial: play for free with a password", Player.Text(s, "TournamentHint"));
		// After ten seconds the hint changes to the community link, and OnURL prints the OpenURL
		// it calls.
		s = pl.Send("wait 10", "click Sc_3 OnURL").Show();
		Assert.Equal("Join the community (tap here)", Player.Text(s, "TournamentHint"));
		Assert.Contains("OpenURL http://community.example/game", s);

		s = pl.Send("click Sc_3 OnModeTU 0", "wait 0.1").Show();
		// In tutorial mode the shot count shows dashes instead of a number.
		Assert.Equal("- - -", Player.Text(s, "Shots"));
		Assert.Equal("Classic", Player.Text(s, "Classic"));
		// A further 5.1 seconds switch the mode hint to the duel's.
		s = pl.Send("wait 5.1").Show();
		Assert.Equal("Duel: one ship, missiles and moves", Player.Text(s, "ModeHint"));
		s = pl.Send("click Sc_3 OnMode 0", "wait 0.1").Show();
		Assert.Equal(new[] { "Tutorial", "Classic" }, new[] { Player.Text(s, "Mode0"), Player.Text(s, "Mode2") });
		Assert.Contains("Password (330,180) []", s);

		// Twenty-five seconds into the battle, the leave button asks before leaving.
		s = pl.Send("click Player Auto", "click Player StartAttack", "wait 25", "click Buttons3 bNews3").Show();
		Assert.Equal("Leave the battle? It counts as a defeat.", Player.Text(s, "Message"));
		s = pl.Send("click Player OnNoQuitFighting", "wait 0.1").Show();
		Assert.StartsWith("== Sc_3", s);
		// No closes the leave panel and stays on Sc_3, while Yes ends the battle as a defeat.
		Assert.Null(Player.Text(s, "LeavePanel"));
		s = pl.Send("click Buttons3 bNews3", "click Player OnYesQuitFighting", "wait 0.1").Show();
		Assert.Equal("Defeat", Player.Text(s, "Title"));
	}
}
