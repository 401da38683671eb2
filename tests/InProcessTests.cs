/*
 * Runs the game inside the test process. A shared fixture points the game at its own Stats server
 * and a temporary data folder, loads the first scene and lets six seconds pass. The tests then
 * feed it the player's command lines. Tests in the in-process collection share this one game and
 * its statics and run one after another, each starting from the screen the last one left.
 */
using System;
using System.IO;
using Store;
using UnityEngine;
using Xunit;

// The game run in this process by the player's own scenes and commands, for what only a test may do
// (make the store answer "paid") or what the screen does not show (the music).
public sealed class InProcessGame : IDisposable {
	public readonly Stats Stats = new Stats();
	public InProcessGame() {
		Environment.SetEnvironmentVariable("WWW_HOSTS", "battle-stats.example=127.0.0.1:" + Stats.Port);
		Environment.SetEnvironmentVariable("UNITY_DATA", Directory.CreateTempSubdirectory("inprocess").FullName);
		Environment.SetEnvironmentVariable("PLAY_GAMES_USER", "Local");
		Scenes.Register();
		EngineHost.Load("Sc_0");
		Run("wait 6");
	}
	/// <summary>
	/// Each command is split on spaces into the words Program.Command takes, so an argument cannot
	/// hold a space.
	/// </summary>
	public void Run(params string[] commands) { foreach (string c in commands) Program.Command(c.Split(' ')); }
	public void Dispose() { Stats.Dispose(); }
}

[CollectionDefinition("in-process")]
public class InProcess : ICollectionFixture<InProcessGame> { }

[Collection("in-process")]
public class InProcessTests {
	readonly InProcessGame game;
	public InProcessTests(InProcessGame game) { this.game = game; }

	[Fact]
	public void ArsenalPaidPurchaseAddsTheShots() {
		game.Run("click Buttons bBuy", "wait 0.1");
		int before = StatServer.s.gam.shots;
		PlayStore.AnswerPaidForTest(true);
		// The finally puts the store back to unpaid even if the purchase throws, so later tests in
		// the collection get the normal answer.
		try { game.Run("click ArsenalScreen Buy1000", "wait 1"); }
		finally { PlayStore.AnswerPaidForTest(false); }
		Assert.Equal(before + 1000, StatServer.s.gam.shots);
		Assert.Equal((before + 1000).ToString(), g.s.tShots.text);
		Assert.Equal((before + 1000).ToString(), Stats.Field(game.Stats.Player("Local"), "shots"));
	}

	[Fact]
	public void BackgroundMusicFromTheServerPlaysDuringTheBattle() {
		Assert.True(Sound.s.cLoadedClip.isReadyToPlay);
		game.Run("click Buttons bPlay", "wait 1", "click Sc_3 OnModeTU 0", "wait 0.1", "click Sc_3 OnMode 0", "click Player Auto", "click Player StartAttack", "wait 1");
		Assert.False(Sound.s.playLoadClip);
		game.Run("wait 24");
		bool playing = false;
		// isPlaying is sampled a hundred times, 0.1 s apart, and one true is enough.
		for (int i = 0; i < 100; i++, game.Run("wait 0.1")) playing |= Sound.s.sLoadedClip.isPlaying;
		Assert.True(playing);
		game.Run("click Buttons3 bNews3", "click Player OnYesQuitFighting", "wait 0.1", "click Buttons3 bNews3", "wait 0.1");
		Assert.False(Sound.s.playLoadClip);
	}
}
