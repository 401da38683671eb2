/// <summary>
/// Plain data holder for a player's identifiers, device and app details, and two parallel sets of
/// game-statistics counters.
/// </summary>
public class Gamer
{
    public string clientUid, hashUid, nickname;
    public int shots;
    public string playService, pushNotificationUid, appVersion, osType, osVersion, language;
    public int totalPlayTime, totalWins, totalGames, totalLoses, totalMadeShots, winstofights;
    /// <summary>
    /// Mirrors the previous line's counters one for one, each name ending in T.
    /// </summary>
    public int totalPlayTimeT, totalWinsT, totalGamesT, totalLosesT, totalMadeShotsT, winstofightsT;
}
