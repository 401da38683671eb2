/*
 * Reports integer scores to leaderboards through Unity's Social API and opens the Google Play
 * Games leaderboard UI. Every public call first checks Net.s.IsLogin(), and does nothing when the
 * player is not logged in. Callers reach the component through the static s, which Start assigns.
 * Board names or column numbers are mapped to the same five leaderboard ID strings.
 */
using UnityEngine;

public class MyLeaderboard : MonoBehaviour {
    /// <summary>
    /// Stays null until this component's Start has run, so other scripts must not use it before
    /// then.
    /// </summary>
    public static MyLeaderboard s;

    // Use this for initialization
    void Start() {
        s = this;
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Matches board_ exactly, including the spelling "ToltalTime", so any other string reports
    /// nothing and returns false. The returned flag is changed only inside the Social.ReportScore
    /// callback.
    /// </summary>
    public bool ReportScore(int score_, string board_) {
        bool success = false;
        if (Net.s.IsLogin()) {
            switch (board_) {
                case "Victories":
                    Social.ReportScore(score_, "LEADERBOARD_ID_VICTORIES", (bool success_) => { success = success_; });
                    break;
                case "ToltalTime":
                    Social.ReportScore(score_, "LEADERBOARD_ID_TOTAL_TIME", (bool success_) => { success = success_; });
                    break;
                case "Shots":
                    Social.ReportScore(score_, "LEADERBOARD_ID_SHOTS", (bool success_) => { success = success_; });
                    break;
                case "Battles":
                    Social.ReportScore(score_, "LEADERBOARD_ID_BATTLES", (bool success_) => { success = success_; });
                    break;
                case "Hits":
                    Social.ReportScore(score_, "LEADERBOARD_ID_HITS", (bool success_) => { success = success_; });
                    break;
                default:
                    break;
            }
        }
        return success;
    }
    /// <summary>
    /// The first callback assigns its result directly, and each later one ANDs its result into the
    /// flag. WinPercent_ is sent to the Hits leaderboard ID.
    /// </summary>
    public bool ReportAllScores(int Victories_, int Battles_, int Shots_, int ToltalTime_, int WinPercent_) {
        bool success = false;
        if (Net.s.IsLogin()) {
            Social.ReportScore(Victories_, "LEADERBOARD_ID_VICTORIES", (bool success_) => { success = success_; });
            Social.ReportScore(Battles_, "LEADERBOARD_ID_BATTLES", (bool success_) => { success = success_ && success; });
            Social.ReportScore(Shots_, "LEADERBOARD_ID_SHOTS", (bool success_) => { success = success_ && success; });
            Social.ReportScore(ToltalTime_, "LEADERBOARD_ID_TOTAL_TIME", (bool success_) => { success = success_ && success; });
            Social.ReportScore(WinPercent_, "LEADERBOARD_ID_HITS", (bool success_) => { success = success_ && success; });
        }
        return success;
    }
    /// <summary>
    /// Columns 0 to 4 map, in order, to Victories, Battles, Shots, total time and Hits. Any other
    /// value opens nothing.
    /// </summary>
    public bool ShowLB(int column_) {
        bool ok = false;
        if(Net.s.IsLogin()) {
            switch (column_) {
                case 0:
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_VICTORIES"); // Открыть лидерборд Victories
                    break;
                case 1:
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_BATTLES"); // Открыть лидерборд Battles
                    break;
                case 2:
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_SHOTS"); // Открыть лидерборд Shots
                    break;
                case 3:
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_TOTAL_TIME"); // Открыть лидерборд ToltalTime
                    break;
                case 4:
                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_HITS"); // Открыть лидерборд Hits
                    break;
            }
        }
        return ok;
    }
}
