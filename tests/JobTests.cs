/*
 * Plays the game through the player stub as a user would. Each test types text, presses buttons
 * and keys, clicks screen pixels or waits, then checks the screen text from Show, the engine's
 * static state, or components found in the scene. The player runs frames in real time, so every
 * wait and WaitFor timeout is in wall-clock seconds, and the tests take that long to run. The
 * GameTest base gives each test a fresh scene and its own data folder. Only the leaderboard test
 * restarts the scene itself, so that the first run's saved file is read again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// One test for each job of the game, played as a player would.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void NameIsStoredAndStartOpensTheGame()
    {
        Player.TypeText("Alice");
        Player.PressButton("StartButton");

        Assert.StartsWith("Alice (", PlayerPrefs.GetString("PlayerName", null));
        Assert.Null(Line("PreGameOverlay"));
        Assert.NotNull(Line("GameCanvas"));
        Assert.True(GameManager.InGame);
    }

    [Fact]
    public void TutorialPagesTurnOnKeysAndTheGameIsFrozenUntilTheLast()
    {
        Player.TypeText("Alice");
        Player.PressButton("StartButton");
        Assert.Equal(0f, Time.timeScale);

        Player.PressKey("Return");
        Assert.Null(Line("Page1"));
        Assert.NotNull(Line("Page2"));
        Player.PressKey("Return");
        Assert.Equal(0f, Time.timeScale);
        Player.PressKey("Return");
        Assert.Null(Line("TutorialPanel"));
        Assert.Equal(1f, Time.timeScale);

        // Once closed, the tutorial leaves a pause alone.
        Player.PressKey("Escape");
        Player.PressKey("Return");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void TheCatChangesStateAndMovesOnItsOwn()
    {
        Play();
        Assert.Contains("anim=IdleState", Line("Cat"));

        // Idle lasts 3 to 5 s; a spider can't have hurt the cat (PanicState, then RunState) yet.
        Assert.True(WaitFor(() => Regex.IsMatch(Line("Cat"), "anim=(Walk|Grooming|Run)State"), 5.5f));
        var x = Cat.position.x;
        Assert.True(WaitFor(() => Cat.position.x != x || Line("Cat").Contains("anim=GroomingState"), 1f));
    }

    [Fact]
    public void AClickNearTheCatBlowsABubbleThatGrowsRisesAndPops()
    {
        Play();
        // Through ScreenPoint, 960 px is the camera's centre column, and 700 px is (700 - 540) /
        // 540 × 5 ≈ 1.48 units above the camera's centre.
        Player.Click(960f, 700f);
        var bubble = Find<BubbleController>();
        Assert.True(bubble.transform.localScale.x < 1f);
        // The bubble's speed varies; the asset's stays.
        Assert.Equal(1f, ((List<Bubble>)typeof(BubbleSystem).GetField("_primaryBubbles", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<BubbleSystem>()))[0].Speed);
        var y = bubble.transform.position.y;

        Player.Wait(1f);
        Assert.Equal(1.5f, bubble.transform.localScale.x);
        Assert.True(bubble.transform.position.y > y);
        // An empty bubble pops 3 s after it is blown; one that caught a falling spider 4 s after the
        // catch.
        Assert.True(WaitFor(() => !bubble, 6.5f));
        var explosion = Find<Destroyer>();
        Assert.True(explosion);
        Assert.True(WaitFor(() => !explosion, 1.5f));
    }

    [Fact]
    public void ARisingBubbleCatchesASpiderScoresTenAndPopsWithIt()
    {
        Play();
        Spider spider = null;
        // The relational pattern keeps both bounds exclusive. The search polls for up to 30 real
        // seconds until a spider is in that band and within 4 units of the cat horizontally.
        Assert.True(WaitFor(() => (spider = Object.FindObjectsOfType(typeof(Spider)).Cast<Spider>()
            .FirstOrDefault(s => s.transform.position.y is > 2.5f and < 5.5f && Math.Abs(s.transform.position.x - Cat.position.x) < 4f)) != null, 30f));
        // Aims 1.5 units below the spider, so the new bubble rises into it.
        var screen = ScreenPoint(spider.transform.position - new Vector3(0f, 1.5f, 0f));
        Player.Click(screen.x, screen.y);

        Assert.True(WaitFor(() => Find<ScoreManager>().GetScore() == 10, 2f));
        // A caught spider is reparented under the bubble, so it then rises with it.
        Assert.Equal("Bubble(Clone)", spider.transform.parent.name);
        var y = spider.transform.position.y;
        Player.Wait(0.3f);
        Assert.True(spider.transform.position.y > y);
        Assert.True(WaitFor(() => !spider, 4f));
    }

    [Fact]
    public void SpidersOfTheThreeKindsSpawnAtHeightSevenFasterAsTimeGoesOn()
    {
        Play();
        Assert.True(WaitFor(() => Find<Spider>(), 2.5f));
        var spider = Find<Spider>();
        Assert.Contains(spider.name, new[] { "Spider(Clone)", "JumpingSpider(Clone)", "ToughSpider(Clone)" });
        Assert.InRange(spider.transform.position.y, 6.5f, 7f);

        Assert.True(WaitFor(() => Object.FindObjectsOfType(typeof(Spider)).Length == 2, 2.5f));
        // As with the bubble list above, this reads a private field by reflection, so its name and
        // float type are tied to Spawner.
        var rate = (float)typeof(Spawner).GetField("currentSpawnRate", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<Spawner>());
        Assert.InRange(rate, 1.9f, 1.99f);
    }

    [Fact]
    public void SpidersDescendOnThreadsWalkToTheCatHurtItAndLeapAway()
    {
        Play();
        Assert.True(WaitFor(() => Find<Spider>(), 2.5f));
        var spider = Find<Spider>();
        var y = spider.transform.position.y;
        Player.Wait(0.3f);
        Assert.True(spider.transform.position.y < y);
        Assert.Equal(2, spider.GetComponent<LineRenderer>().positionCount);

        // Allows up to 40 s, since a spider must first descend, walk to the cat and reach it.
        Assert.True(WaitFor(() => Health < 3f, 40f));
        Assert.Contains("anim=JumpState", Player.Show());
    }

    [Fact]
    public void AHurtCatPanicsForASecondWithoutFurtherDamageThenRuns()
    {
        Play();
        // Health starts at 3 (see the restart test), so the first Space takes it to 2. The second
        // Space lands during the panic and changes nothing. Once the cat runs, the third Space
        // takes health to 1.
        Player.PressKey("Space");
        Assert.Contains("anim=PanicState", Line("Cat"));
        Assert.Equal(2f, Health);

        Player.PressKey("Space");
        Assert.Equal(2f, Health);
        Assert.True(WaitFor(() => Line("Cat").Contains("anim=RunState"), 1.5f));
        Player.PressKey("Space");
        Assert.Equal(1f, Health);
    }

    [Fact]
    public void HeartsAndScoreShowOnScreenAndTheHeartsFloat()
    {
        Play();
        // One Alpha1 and two Alpha2 presses leave two full hearts, one empty heart and a score of
        // 2.
        Player.PressKey("Alpha1");
        Press("Alpha2", 2);

        var screen = Player.Show();
        // Counts occurrences: splitting on the text yields one more part than there are matches,
        // so "a x b x" splits into 3 parts for 2 matches.
        Assert.Equal(2, screen.Split("sprite=HeartFull").Length - 1);
        Assert.Equal(1, screen.Split("sprite=HeartEmpty").Length - 1);
        Assert.Contains("text=\"2\"", Line("Score"));
        var heart = Find<HealthHeart>().transform.localPosition;
        Player.Wait(0.2f);
        Assert.NotEqual(heart, Find<HealthHeart>().transform.localPosition);
    }

    [Fact]
    public void AtZeroHealthTheCatDiesAndTheRunIsSavedUnderTheName()
    {
        Play("Bob");
        // One Alpha2 gives a score of 1, then three Alpha1 presses take health from 3 to 0.
        Player.PressKey("Alpha2");
        Press("Alpha1", 3);

        Assert.Contains("anim=DeathState", Line("Cat"));
        Assert.False(GameManager.InGame);
        Assert.Contains("text=\"Score: 1\"", Line("FinalScore"));
        Assert.Contains("\"playerName\": \"Bob (", File.ReadAllText(Path.Combine(Application.persistentDataPath, "leaderboard.json")));

        // A hurt after death doesn't fail, and the cat stays dead.
        Assert.DoesNotContain("Exception", Log(() => Player.PressKey("Space")));
        Assert.Contains("anim=DeathState", Line("Cat"));
    }

    [Fact]
    public void TheLeaderboardRanksTheSavedRunsAndIsReadAgainAtTheNextStart()
    {
        Play("Low");
        Press("Alpha1", 3);
        // Restarts the scene without a new test instance. The data folder stays the same, so the
        // first run's leaderboard.json is read at the next start.
        Player.Start(0);
        Play("High");
        Player.PressKey("Alpha2");
        Press("Alpha1", 3);
        Player.PressButton("LeaderboardButton");

        // Takes every shown line whose object name ends in "Entry". The first row is the higher
        // score: HIGH scored 1 and LOW scored 0.
        var rows = Player.Show().Split('\n').Where(l => l.Contains("Entry (")).ToArray();
        Assert.Equal(2, rows.Length);
        Assert.Matches("text=\"1\\. HIGH \\(\\d\\d:\\d\\d\\): 1\"", rows[0]);
        Assert.Matches("text=\"2\\. LOW \\(\\d\\d:\\d\\d\\): 0\"", rows[1]);
    }

    [Fact]
    public void RestartAfterGameOverLoadsTheSceneAnewWithScoreAndHeartsReset()
    {
        Play();
        Player.PressKey("Alpha2");
        Press("Alpha1", 3);
        var cat = Find<CatBehaviour>();
        Player.PressButton("RestartButton");

        Assert.False(cat);
        Assert.NotNull(Line("PreGameOverlay"));
        Play();
        Assert.Equal(3f, Health);
        Assert.Contains("text=\"0\"", Line("Score"));
    }

    [Fact]
    public void EscapePausesAndTheOverlayResumesRestartsAndExits()
    {
        Play();
        Player.PressKey("Escape");
        Assert.NotNull(Line("PauseOverlay"));
        Assert.Equal(0f, Time.timeScale);
        Player.PressButton("ResumeButton");
        Assert.Null(Line("PauseOverlay"));
        Assert.Equal(1f, Time.timeScale);

        Player.PressKey("Escape");
        var cat = Find<CatBehaviour>();
        Player.PressButton("PauseRestartButton");
        Assert.False(cat);
        Assert.Equal(1f, Time.timeScale);

        Player.PressKey("Escape");
        Player.PressButton("ExitButton");
        Assert.True(Player.HasQuit);
    }

    [Fact]
    public void TheCameraFollowsTheCatAndTheBackgroundMovesAgainstIt()
    {
        Play();
        // Holds D across about 60 frames of real time. The camera may trail the cat, so it only
        // has to lie between x = 1 and the cat.
        Player.HoldKey("D", 1f);

        Assert.True(Cat.position.x > 2f);
        Assert.InRange(Camera.main.transform.position.x, 1f, Cat.position.x);
        Assert.All(Find<ParallaxBackground>().transform.Cast<Transform>(), layer => Assert.True(layer.position.x < 0f));
    }

    [Fact]
    public void KeysAAndDMoveTheCatAndF2LogsTheScoreStore()
    {
        Play();
        // The cat starts near x = 0, so 0.3 s of A must carry it past -0.5.
        Player.HoldKey("A", 0.3f);
        Assert.True(Cat.position.x < -0.5f);
        var x = Cat.position.x;
        Player.HoldKey("D", 0.3f);
        Assert.True(Cat.position.x > x);

        Assert.Contains("Dictionary", Log(() => Player.PressKey("F2")));
    }

    [Fact]
    public void TheNamedSoundPlaysAndStops()
    {
        Play();
        // The tutorial's page sounds are still playing right after Play.
        Assert.Contains("playing=FlipPage playing=PageFlip", Line("AudioManager"));
        Player.PressKey("Space");
        Assert.Contains("playing=CatMeow", Line("AudioManager"));

        AudioManager.Instance.StopSFX("FlipPage");
        Assert.DoesNotContain("FlipPage", Line("AudioManager"));
        // Asks for a sound that is expected to be unknown, which should log a warning instead of
        // throwing.
        Assert.Contains("Warning", Log(() => AudioManager.Instance.PlaySFX("Purr")));
    }
}
