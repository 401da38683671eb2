/// <summary>
/// Labels.All() follows this order with two texts per member, and Labels.text must hold every
/// member.
/// </summary>
public enum LabelId {
	Arsenal, Attack, Attention, Auto, BreakingNews, Classic, Comments, CurrentData, Defeat, Duel,
	EnemyMove, EnemySunk, ForPrivateGame, GameMode, InSettings, InSettings1, InSettings2, InSettings3, InSettings4, InSettingsTU1,
	InSettingsTU2, InSettingsTU3, Leaderboard, LeaveBattle, Move10sec, Music, News, No, NoConnection, NoPassInTournament,
	NumberOfShots, Password, PersonalMessage, PlaceShip, Play, PleaseWait, Ready, Searching, ShipsCollided, ShotTimer,
	Shut10sec, Sounds, TemporarilyUnavailable, Top100, Tournament, Tutorial, Victory, WGameTime, WShots, WTotalGames,
	WTotalShots, WWins, Yes, YouSunk
}
