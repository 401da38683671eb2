/*
 * Drives the game client through a Player that takes typed commands (wait, click, set, key)
 * against a Stats server on a port, then checks both the shown screen and the player record stored
 * on the server. Each test makes its own Stats and Player with using, so both are disposed when
 * the test ends. Send is chained with Show, whose screen dump Player.Text reads by element name,
 * or with Finish for the output left at exit.
 */
using System.IO;
using System.Linq;
using Xunit;

// The start, the news, the connection warning, the back key and the debug panel: through the player, as a person types.
public class StartTests {
	[Fact]
	public void StartRegistersTheNewPlayerAndShowsTheNews() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Player");
		// Waiting 6 lets the start reach the news screen, and the dump begins with the current
		// scene's name.
		string s = pl.Send("wait 6").Show();
		Assert.StartsWith("== Sc_11_news", s);
		Assert.Equal("100", Player.Text(s, "Shots"));
		Assert.Equal("Player", Player.Text(s, "Player1"));
		Assert.Contains("Place ten ships", Player.Text(s, "Rules"));
		Assert.Contains("Winter tournament", Player.Text(s, "NewsText"));
		Assert.Contains("100 shots are waiting", Player.Text(s, "Message"));
		// The server side must agree with the screen: registration stored 100 shots for this name.
		string me = stats.Player("Player");
		Assert.Equal("100", Stats.Field(me, "shots"));
		Assert.StartsWith("kii-", Stats.Field(me, "pushNotificationUid"));
		// the push server's password is a random one kept on the phone, not one made from the user's name
		Assert.Matches("^[0-9A-F]{32}$", File.ReadAllText(Path.Combine(pl.Data, "options.txt")).Split(';')[9]);

		// Closing the personal news removes its cloned object, so Text finds nothing and returns
		// null.
		s = pl.Send("click Main PersNewsClose", "wait 0.1").Show();
		Assert.Null(Player.Text(s, "PersonalNews(Clone)"));
		Assert.Contains("Push => User  Login Ok", Player.Text(pl.Send("click DebugPanel SetActive True").Show(), "Log"));
	}

	[Fact]
	public void ConnectionWarningWhenTheServerIsNotReachedAndItsOkStartsAgain() {
		// No server listens on this free port yet, so the first start cannot connect.
		int port = Stats.FreePort();
		using var pl = new Player(port, "Lonely");
		string s = pl.Send("wait 6").Show();
		Assert.Equal("No connection to the server", Player.Text(s, "Message"));
		Assert.Equal("Please wait...", Player.Text(s, "Rules"));
		using var stats = new Stats(port);
		// Pressing Ok once a server is up goes back to the first scene, and a later 6-second wait
		// reaches the news as in a normal start.
		s = pl.Send("click Main OnWarningConnectionOk", "wait 0.02").Show();
		Assert.StartsWith("== Sc_0", s);
		s = pl.Send("wait 6").Show();
		Assert.StartsWith("== Sc_11_news", s);
		Assert.Null(Player.Text(s, "WarningConnection"));
		Assert.Equal("100", Player.Text(s, "Shots"));
	}

	[Fact]
	public void InspectorRegistersTheTestPlayers() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Inspector");
		pl.Send("wait 6", "set NewsScreen state 500", "wait 5", "set NewsScreen state 600", "wait 1").Show();
		string tester = stats.Player("Тестер");
		// Select keeps the field order, so 601016 pairs with clientUid, 1000 with shots and 0 with
		// totalWins.
		Assert.Equal(new[] { "601016", "1000", "0" }, new[] { "clientUid", "shots", "totalWins" }.Select(f => Stats.Field(tester, f)));
		string last = stats.Player("Игрок-1020");
		Assert.NotEqual("0", Stats.Field(last, "totalGames"));
	}

	[Fact]
	public void BackKeyQuitsAndSignsOut() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Leaver");
		// Finish returns the output after Escape, which must sign out before it ends with Quit.
		string rest = pl.Send("wait 6", "key Escape").Finish();
		Assert.Contains("Play Games: signed out", rest);
		Assert.EndsWith("Quit", rest);
	}

	[Fact]
	public void DebugPanelSwitchesTheLanguageAndShowsTheLog() {
		using var stats = new Stats();
		using var pl = new Player(stats.Port, "Polyglot", language: "Russian");
		string s = pl.Send("wait 6").Show();
		Assert.Equal("Последние новости", Player.Text(s, "BreakingNews"));
		Assert.Contains("Правила", Player.Text(s, "Rules"));
		s = pl.Send("click DebugPanel SetActive True").Show();
		Assert.Contains("Stat.Server - Registration-Ok", Player.Text(s, "Log"));
		// After DebPanelOnOff, reopening the news with bNews redraws its texts in English.
		s = pl.Send("click Main DebPanelOnOff", "click DebugPanel SetActive False", "click Buttons bNews", "wait 0.1").Show();
		Assert.Equal("Breaking news", Player.Text(s, "BreakingNews"));
		Assert.Equal("ENG", Player.Text(pl.Send("click DebugPanel SetActive True").Show(), "Lang"));
	}
}
