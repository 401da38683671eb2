/*
 * Calls the game's classes directly: the classic bot's shot choice, the byte-chunk input buffer,
 * saving options to a file and parsing the stats server's JSON replies. The tests live in the
 * in-process collection, so they run one at a time with InProcessTests and share statics such as
 * p.enemyBoard and g.path with that game.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's own rules, called in this process (one collection: they share the game's statics).
[Collection("in-process")]
public class RuleTests {
	[Fact]
	public void AIClassicNeverShootsACellTwice() {
		AIClassic ai = new GameObject("ai").AddComponent<AIClassic>();
		// The AI's shots are tracked in p.enemyBoard[1], which is cleared first because the
		// statics are shared.
		for (int i = 0; i < 100; i++) p.enemyBoard[1][i] = 0;
		var shots = new HashSet<int>();
		for (int i = 0; i < 100; i++) {
			int c = ai.Hit();
			// 100 calls over 100 cells, each cell set to 2000 after its shot, must give every cell
			// exactly once.
			Assert.True(shots.Add(c));
			p.enemyBoard[1][c] = 2000;
		}
	}

	[Fact]
	public void AIClassicSinksADamagedShipAlongItsLine() {
		AIClassic ai = new GameObject("ai").AddComponent<AIClassic>();
		for (int i = 0; i < 100; i++) p.enemyBoard[1][i] = 0;
		int[] ship = { 52, 53, 54, 55 };
		var hits = new List<int>();
		while (hits.Count < ship.Length) {
			int c = ai.Hit();
			// After one hit, the next shot must be next to it in its row or column, so 52 gives
			// 51, 53, 42 or 62. After two hits the shots stay in row 5, cells 50 to 59.
			if (hits.Count >= 2) Assert.Equal(5, c / 10);
			else if (hits.Count == 1) Assert.Contains(c - hits[0], new[] { 1, -1, 10, -10 });
			p.enemyBoard[1][c] = 2000;
			// A hit on the ship is set to 3000 and reported through Damage.
			if (ship.Contains(c)) { p.enemyBoard[1][c] = 3000; hits.Add(c); ai.Damage(); }
		}
	}

	[Fact]
	public void InputBufKeepsOrderAndResetEmptiesIt() {
		var buf = new InputBuf();
		byte[] data;
		buf.Write(new byte[] { 1 });
		buf.Write(new byte[] { 2, 3 });
		// Reads return the writes one chunk at a time, in order, and return false once the buffer
		// is empty.
		Assert.True(buf.Read(out data));
		Assert.Equal(new byte[] { 1 }, data);
		Assert.True(buf.Read(out data));
		Assert.Equal(new byte[] { 2, 3 }, data);
		Assert.False(buf.Read(out data));
		buf.Write(new byte[] { 4 });
		// Reset drops the unread chunk.
		buf.Reset();
		Assert.False(buf.Read(out data));
	}

	[Fact]
	public void SFileKeepsTheOptionsAcrossASaveAndALoad() {
		// A fresh folder has no options file, so the first load gives false.
		g.path = Directory.CreateTempSubdirectory("options").FullName + "/";
		Assert.False(sFile.LoadOptions());
		Sound.vMusicOpt = 0.25f;
		Sound.vSoundsOpt = 0.125f;
		p.SightOffset = new Vector3(12.5f, -30f, 0);
		p.TextOTO = 0;
		p.Messages = new[] { 1, 2, 3, 4 };
		sFile.SaveOptions();
		Sound.vMusicOpt = Sound.vSoundsOpt = 1;
		p.SightOffset = Vector3.zero;
		p.TextOTO = 1;
		p.Messages = new int[4];
		Assert.True(sFile.LoadOptions());
		Assert.Equal(new[] { 0.25f, 0.125f, 12.5f, -30f }, new[] { Sound.vMusicOpt, Sound.vSoundsOpt, p.SightOffset.x, p.SightOffset.y });
		Assert.Equal(0, p.TextOTO);
		Assert.Equal(new[] { 1, 2, 3, 4 }, p.Messages);
	}

	[Fact]
	public void JSONparserReadsAGamerAndATop100Reply() {
		var j = new JSONparser();
		string error = "";
		var gam = new Gamer();
		// The key wintofights fills the field winstofights.
		j.ParseGamer("{\"error\":\"Ok\",\"player\":{\"clientUid\":\"601001\",\"nickname\":\"Nemo\",\"shots\":100,\"totalWins\":7,\"wintofights\":70,\"totalWinsT\":2}}", ref error, ref gam);
		Assert.Equal("Ok", error);
		Assert.Equal(new object[] { "601001", "Nemo", 100, 7, 70, 2 }, new object[] { gam.clientUid, gam.nickname, gam.shots, gam.totalWins, gam.winstofights, gam.totalWinsT });

		var gams = Enumerable.Range(0, 100).Select(i => new Gamer()).ToArray();
		int max = 0;
		string title = "";
		j.ParseGamer100("{\"intervalStatTitle\":\"Winter\",\"error\":\"Ok\",\"players\":[{\"nickname\":\"A\",\"totalWins\":9},{\"nickname\":\"B\",\"totalWins\":3,\"wintofightsT\":42.9}]}", ref error, ref gams, ref max, ref title);
		Assert.Equal(2, max);
		Assert.Equal("Winter", title);
		Assert.Equal(new[] { "A", "B" }, new[] { gams[0].nickname, gams[1].nickname });
		// wintofightsT 42.9 arrives as 42 in an int field, and max becomes the number of players
		// read.
		Assert.Equal(new[] { 3, 42 }, new[] { gams[1].totalWins, gams[1].winstofightsT });

		j.ParseGamer100("{\"intervalStatTitle\":\"Spring\",\"error\":\"Ok\",\"players\":[]}", ref error, ref gams, ref max, ref title);
		// An empty players array sets max back to 0.
		Assert.Equal(0, max);
	}
}
