using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LeaderboardTests
{
    [Fact]
    public void EntriesAreSavedRankedByScoreAndReadBackByTheNextManager()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        var manager = new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>();
        manager.AddEntry("Low", 5);
        manager.AddEntry("High", 30);
        manager.AddEntry("Middle", 12);

        // A second manager reads leaderboard.json back in its Awake.
        var entries = new GameObject("LeaderboardManager").AddComponent<LeaderboardManager>().leaderboard.entries;
        Assert.Equal(new[] { "High", "Middle", "Low" }, entries.ConvertAll(e => e.playerName));
        Assert.Equal(new[] { 30, 12, 5 }, entries.ConvertAll(e => e.score));
        Directory.Delete(Application.persistentDataPath, true);
    }
}
