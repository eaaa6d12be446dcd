// Stand-in for Google Play Games' PlayGamesPlatform: prints each request; sign-in and reports succeed.
using System;

namespace GooglePlayGames;

public class PlayGamesPlatform
{
    public static PlayGamesPlatform Instance { get; } = new();

    private static void Print(string what, Action<bool> callback = null)
    {
        Console.WriteLine("PlayGames " + what);
        // Every callback gets true at once here, while real sign-in and reports can fail and
        // answer false.
        callback?.Invoke(true);
    }
    public static void Activate() => Print("activated");
    public void Authenticate(Action<bool> callback)
    {
        Print("signed in", callback);
    }
    public void ReportProgress(string achievementId, double progress, Action<bool> callback) =>
        Print((progress >= 100 ? "unlock " : "progress " + progress + " ") + achievementId, callback);
    public void ReportScore(long score, string leaderboardId, Action<bool> callback) =>
        Print("score " + score + " to " + leaderboardId, callback);
    public void ShowAchievementsUI() => Print("achievements shown");
    public void ShowLeaderboardUI(string leaderboardId) => Print("leaderboard " + leaderboardId + " shown");
}
