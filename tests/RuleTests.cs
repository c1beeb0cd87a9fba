/*
 * Each test drives the running game through simulated input (typing, button presses, clicks, keys
 * and waits) and then checks the resulting state: stored preferences, bubble counts, health,
 * leaderboard entries and spider transforms. Most tests call Play before sending input, and some
 * spawn spider prefabs from the Spawner and hand them the cat.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AnEmptyNameGetsTheDefaultNameWithTheTime()
    {
        Player.TypeText("");
        Player.PressButton("StartButton");

        // The pattern allows only "Player (" with two-digit hours and minutes; the null default
        // makes a missing key fail the match.
        Assert.Matches(@"^Player \(\d\d:\d\d\)$", PlayerPrefs.GetString("PlayerName", null));
    }

    [Fact]
    public void AClickBeyondTheRadiusOrInsideTheCooldownBlowsNothing()
    {
        Play();
        Player.Click(0f, 0f);
        Player.RightClick(1900f, 1000f);
        Assert.Empty(Object.FindObjectsOfType(typeof(BubbleController)));

        // Two immediate left clicks leave one bubble, so the second falls inside the cooldown.
        Player.Click(960f, 700f);
        Player.Click(1000f, 700f);
        Assert.Single(Object.FindObjectsOfType(typeof(BubbleController)));
        Player.RightClick(900f, 600f);
        Player.RightClick(900f, 600f);
        // The first right click adds a bubble and the second is blocked, taking the count from one
        // to two.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(BubbleController)).Length);
        Player.Wait(0.3f);
        Player.Click(1000f, 700f);
        // After 0.3 seconds the same left click counts again.
        Assert.Equal(3, Object.FindObjectsOfType(typeof(BubbleController)).Length);
    }

    [Fact]
    public void HealthStopsAtZeroAndRepeatedGameOversSaveOneEntry()
    {
        Play();
        Press("Alpha1", 5);

        // After five Alpha1 presses, health must sit exactly at zero and the leaderboard must
        // still hold one entry.
        Assert.Equal(0f, Health);
        Assert.Single(Find<LeaderboardManager>().leaderboard.entries);
    }

    [Fact]
    public void TheJumpingSpiderLeapsAtTheCatTheToughOneIsBiggerAndTheZoneRemovesFallers()
    {
        Play();
        var spawner = Find<Spawner>();
        var jumper = Object.Instantiate(spawner.jumpingSpiderOBJ, new Vector3(5.3f, 0.2f, 0f), Quaternion.identity);
        var faller = Object.Instantiate(spawner.spiderObj, new Vector3(15f, -3f, 0f), Quaternion.identity);
        var tough = Object.Instantiate(spawner.toughSpiderOBJ, new Vector3(-8f, 5f, 0f), Quaternion.identity);
        jumper.cat = faller.cat = tough.cat = Cat;

        // Walking, the jumper would need four seconds to reach the cat.
        Assert.True(WaitFor(() => Health < 3f, 2f));
        // Unity's bool conversion on an object turns false once it is destroyed.
        Assert.True(WaitFor(() => !faller, 2f));
        Assert.True(tough.transform.localScale.x >= 1.125f);
        Assert.True(jumper.transform.localScale.x <= 1.1f);
    }

    [Fact]
    public void ACaughtSpiderHurtsNoOneAndTheToughOneHaltsAfterGameOver()
    {
        Play();
        var spawner = Find<Spawner>();
        var spider = Object.Instantiate(spawner.spiderObj, new Vector3(1.6f, 0f, 0f), Quaternion.identity);
        var tough = Object.Instantiate(spawner.toughSpiderOBJ, new Vector3(-6f, 0f, 0f), Quaternion.identity);
        spider.cat = tough.cat = Cat;

        // A small bubble at x 1.1 catches the spider; the cat then walks into it as it rises.
        var screen = ScreenPoint(new Vector3(1.1f, 0f, 0f));
        Player.RightClick(screen.x, screen.y);
        // Unity names a prefab instance with "(Clone)", so this shows the spider was reparented
        // under a bubble.
        Assert.Equal("Bubble(Clone)", spider.transform.parent.name);
        Player.HoldKey("D", 0.25f);
        Assert.Equal(3f, Health);

        Press("Alpha1", 3);
        var x = tough.transform.position.x;
        Player.Wait(0.3f);
        // An exact float comparison means any movement after game over fails the test.
        Assert.Equal(x, tough.transform.position.x);
    }
}
