/*
 * Exercises the whole game through the World base class. Each test begins at the main menu (the
 * first test checks this), sends commands such as "play", "tap", "left" or "wait 2" through Do,
 * and places named track pieces with Place. It then checks the menu shown, the ball, the managers,
 * the saved file and the text Do returns. Game time moves only inside "wait" commands, so every
 * check on movement, score or fading depends on the seconds waited. Place takes a lane (-1, 0 or 1
 * in these tests) and a distance from the ball; a negative distance puts the piece behind the
 * ball.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, through the example's scene and commands.</summary>
public class JobTests : World
{
    /// <summary>
    /// The signin command is refused because the fresh user is already signed in, which disables
    /// the sign-in button and leaves every button in relatedButton interactable.
    /// </summary>
    [Fact]
    public void LaunchOpensTheMainMenuWithANewUserSignedIn()
    {
        Assert.Equal("Main", Menu());
        Assert.False(PoolManager.instance.gameObject.activeSelf);
        Assert.False(StoreManager.instance.gameObject.activeSelf);
        Assert.True(File.IsItFirstTime());
        Assert.True(PlayServiceManager.instance.IsSignedIn());
        Assert.NotNull(PlayGamesPlatform.Instance);
        Assert.Equal("menu music", AudioManager.instance.GetComponent<AudioSource>().clip.name);
        Assert.Contains("the signin button is disabled", Do("signin"));
        Assert.True(PlayServiceManager.instance.relatedButton.All(b => b.interactable));
    }

    [Fact]
    public void MenusOpenAndTakeTheirFonts()
    {
        Assert.Contains("sounds click", Do("play"));
        Assert.Equal("GameModeSelection", Menu());
        // Each menu change is followed by a 2 s wait before the next menu command, as everywhere
        // in these tests.
        Do("quit", "wait 2", "credits");
        Assert.Equal("Credits", Menu());
        var credits = UserInterfaceManager.instance.menus.Single(m => m.type == MenuType.Credits);
        // The credits menu's first child carries the Text whose font must have been set to the
        // title font.
        Assert.Equal("Title Font", credits.transform.GetChild(0).GetComponent<Text>().font.name);
    }

    [Fact]
    public void ARunInEachModeBuildsItsLevelAndRaisesTheDifficulty()
    {
        foreach (var mode in new[] { GameMode.Easy, GameMode.Normal, GameMode.Hard })
        {
            // Marks the user as not new, so Start opens InGame and not the Tutorial menu that a
            // first Start shows in the tutorial test.
            File.OldMember();
            var settings = GameDesigner.instance.AttainSettingsWithMode(mode);
            settings.powerFlowRate = 1000;
            Start(mode);
            Assert.Equal("InGame", Menu());
            Assert.Same(settings.skybox, RenderSettings.skybox);
            Assert.Equal(settings.groundMaterial.last, GroundManager.instance.transform.GetChild(2).GetComponent<Renderer>().sharedMaterial);
            // Split(' ')[0] is the clip name's first word, which must equal the mode in lower
            // case, for example "hard" for GameMode.Hard.
            Assert.Equal(mode.ToString().ToLower(), AudioManager.instance.GetComponent<AudioSource>().clip.name.Split(' ')[0]);
            Assert.Equal(settings.initialPlayerSpeed, Ball.forwarDefaultSpeed);
            Assert.Contains(Pieces(), p => p.position.z > Ball.transform.position.z && p.GetComponent<ObstacleController>());
            Assert.Equal(3, UserInterfaceManager.instance.missionTexts.Count(t => t.text != ""));

            // Past the first checkpoint the pace rises once.
            Ball.SetBreakModeActivity(true);
            // Break mode makes the ball break blocks instead of ending the run (see the power
            // test), so no collision can cut this wait short.
            Do("wait " + settings.timeToProgress);
            Assert.Equal(settings.initialPlayerSpeed + settings.playerAddSpeed, Ball.forwarDefaultSpeed);
            Assert.Equal(settings.initialZSpace - settings.zSpaceReduce, ObstacleManager.instance.zSpacing);
            // With a timeToProgress of 10, for example, the score must be between 11 and 13 after
            // the wait.
            Assert.InRange(Game.GetScore(), settings.timeToProgress + 1, settings.timeToProgress + 3);

            // Passed pieces go back to the pool, so rows go on being built ahead.
            Do("wait 60");
            // After 60 more seconds an obstacle must still lie ahead, which happens only if rows
            // keep being built as the ball advances.
            Assert.Contains(Pieces(), p => p.position.z > Ball.transform.position.z && p.GetComponent<ObstacleController>());
            // Ends the run and returns to the main menu, so the next mode starts from the same
            // state.
            Do("pause", "quit", "wait 2");
        }
    }

    [Fact]
    public void SwipesChangeLanesAndTapsJumpNormalBlocks()
    {
        EmptyTrack();
        Start(GameMode.Easy);
        // After two left swipes the ball sits at x = -1, and one right swipe later brings it back
        // to 0. Each swipe is given 0.5 s to finish.
        Do("left", "wait 0.5", "left", "wait 0.5");
        Assert.Equal(-1f, Ball.transform.position.x);
        // The two-argument precision form compares after rounding to one decimal place, so the
        // camera and the ground only have to keep level with the ball's z within that.
        Assert.Equal(Ball.transform.position.z, Camera.main.transform.position.z, 1);
        Assert.Equal(Ball.transform.position.z, GroundManager.instance.transform.position.z, 1);

        Place("Normal Normal", -1, 3f);
        // The block is placed in the ball's lane 3 ahead. A tap jumps it: one jump is counted, the
        // run goes on, and the last movement is upward.
        Do("tap", "wait 1");
        Assert.Equal(1, Game.GetJumps());
        Assert.Equal("InGame", Menu());
        Assert.Equal(Vector3.up, Ball.lastMovement);

        Do("right", "wait 0.5");
        Assert.Equal(0f, Ball.transform.position.x);
        Assert.Equal(Vector3.right, Ball.lastMovement);

        // A tall block is not cleared by a jump, so the same tap and wait end the run.
        Place("Normal Tall", 0, 3f);
        Do("tap", "wait 1");
        Assert.Equal("Over", Menu());
    }

    [Fact]
    public void CoinsAreCollectedIntoTheRunAndTheFile()
    {
        EmptyTrack();
        Start(GameMode.Easy);
        // The coin lies 2 ahead in the ball's lane and must be reached within 0.5 s. Once
        // collected it is deactivated and counted both in the run and in the saved file.
        var coin = Place("Coin", 0, 2f);
        Assert.Contains("sounds coin", Do("wait 0.5"));
        Assert.False(coin.activeSelf);
        Assert.Equal(1, Game.GetCoins());
        Assert.Equal(1, File.GetCoins());
    }

    [Fact]
    public void PowersWorkForTheirTimeAndAreCounted()
    {
        EmptyTrack();
        Start(GameMode.Easy);
        // Four powers lie in a row 2 to 5 ahead, all picked up within the next second.
        Place("Power - Double", 0, 2f);
        Place("Power - Bonus", 0, 3f);
        Place("Power - Attract", 0, 4f);
        Place("Power - Break", 0, 5f);
        Assert.Contains("power on", Do("wait 1"));
        Assert.Equal(4, Game.GetPowers());

        // The coin is in lane 1 while the ball stays in lane 0, yet it is collected. The tall
        // block in the ball's lane is broken instead of ending the run.
        var coin = Place("Coin", 1, 3f);
        var block = Place("Normal Tall", 0, 6f);
        int score = Game.GetScore();
        Assert.Contains("hit", Do("wait 1"));
        Assert.False(block.activeSelf);
        Assert.Equal(1, Game.GetBrokenObstacles());
        Assert.Equal(2, Game.GetCoins());
        Assert.False(coin.activeSelf);
        Assert.InRange(Game.GetScore() - score, 2, 4);

        // After 4 s the powers have run out. One coin now adds only one, so the count goes from 2
        // to 3, and a normal block in the ball's lane ends the run.
        Do("wait 4");
        Place("Coin", 0, 2f);
        Place("Normal Normal", 0, 6f);
        Do("wait 1");
        Assert.Equal(3, Game.GetCoins());
        Assert.Equal("Over", Menu());
    }

    [Fact]
    public void MovingObstaclesStartWhenTheBallComesNear()
    {
        EmptyTrack();
        Start(GameMode.Hard);
        // A piece 3 behind the ball is already inactive 0.1 s later.
        var passed = Place("Normal Normal", 1, -3f);
        Do("wait 0.1");
        Assert.False(passed.activeSelf);

        // Break mode keeps the blocks placed at 20 from ending the run while the movers are
        // watched.
        Ball.SetBreakModeActivity(true);
        var roller = Place("VerticalMover Normal", -1, 20f);
        var blocked = Place("HorizontalMover Normal", 1, 20f);
        Place("Normal Normal", 0, 20f);
        var free = Place("HorizontalMover Normal", 1, 40f);
        float z = roller.transform.position.z;
        Do("wait 0.2");
        // At 20 ahead the roller has not moved after 0.2 s. After a further second its z has
        // dropped, so it started once the ball came near.
        Assert.Equal(z, roller.transform.position.z);

        Do("wait 1");
        Assert.True(roller.transform.position.z < z);
        // The mover in lane 1 stays there because lane 0 beside it is taken by the normal block.
        // The one at 40, with nothing beside it, reaches x = 0 after 1.8 s more.
        Assert.Equal(1f, blocked.transform.position.x);
        Do("wait 1.8");
        Assert.Equal(0f, free.transform.position.x);
    }

    [Fact]
    public void HittingABlockEndsTheRunWithScoresSavedAndAnAdEveryThirdRun()
    {
        File.OldMember();
        for (int run = 1; run <= 3; run++)
        {
            // Run 1 goes from the main menu through "play" and "easy". Later runs wait a second on
            // the game-over menu and use "retry". Only the third death shows an interstitial ad.
            Do(run == 1 ? "play" : "wait 1", run == 1 ? "easy" : "retry", "wait 2");
            Place("Normal Tall", 0, 2f);
            var status = Do("wait 1");
            Assert.Contains("death", status);
            Assert.Equal(run == 3, status.Contains("interstitial ad shown"));
        }
        Assert.Equal("Over", Menu());
        Assert.Equal(Game.GetScore().ToString(), UserInterfaceManager.instance.overScoreText.text);
        Assert.Equal("Best " + PlayServiceManager.instance.GetBestScore(), UserInterfaceManager.instance.bestScoreText.text);
        Assert.True(PlayServiceManager.instance.GetBestScore() > 0);
        // The assertion inside the lambda runs only if LoadScores calls it back. It requires the
        // leaderboard score to be at least the last run's score.
        PlayGamesPlatform.Instance.LoadScores(SkyRollballResources.leaderboard_easy_mode, 0, 1, 0, 0, data => Assert.True(data.PlayerScore.value >= Game.GetScore()));
        Assert.True(System.IO.File.Exists(Path.Combine(folder, "user.dat")));
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        EmptyTrack();
        Start(GameMode.Easy);
        Do("pause");
        float z = Ball.transform.position.z;
        int score = Game.GetScore();
        // While paused, 3 s of waiting moves neither the ball nor the score, and a tap does not
        // jump.
        Do("wait 3", "tap");
        Assert.Equal("Pause", Menu());
        Assert.Equal(z, Ball.transform.position.z);
        Assert.Equal(score, Game.GetScore());
        Assert.Equal(0, Game.GetJumps());

        // 1.1 s after resuming, both the ball's z and the score have grown.
        Do("resume", "wait 1.1");
        Assert.True(Ball.transform.position.z > z);
        Assert.True(Game.GetScore() > score);
    }

    [Fact]
    public void QuitTearsTheRunDownAndRetryStartsANewOne()
    {
        EmptyTrack();
        Start(GameMode.Normal);
        Place("Normal Tall", 0, 2f);
        // The tall block ends the run within the 2 s. Retry then gives exactly one Player, zero
        // coins and a ball between z = 0 and 8.
        Do("wait 2", "retry", "wait 2");
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal(0, Game.GetCoins());
        Assert.InRange(Ball.transform.position.z, 0f, 8f);
        Do("wait 1");
        Assert.Equal(Ball.transform.position.z, Camera.main.transform.position.z, 1);

        // Quitting from pause must remove the ball, clear the ground, restore the default sky, set
        // the time scale back to 1 and deactivate the obstacle manager.
        Do("pause", "quit", "wait 2");
        Assert.Equal("Main", Menu());
        Assert.Null(Ball);
        Assert.False(GroundManager.instance.IsThereAnyGround());
        Assert.Same(GameDesigner.instance.defaultSky, RenderSettings.skybox);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ObstacleManager.instance.gameObject.activeSelf);
    }

    [Fact]
    public void TheTutorialFollowsTheMovesThenMarksTheUserOld()
    {
        Start(GameMode.Easy);
        Assert.Equal("Tutorial", Menu());
        Assert.DoesNotContain(Pieces(), p => p.GetComponent<ObstacleController>());
        // Each hint must appear within a second, before its move is made, in the order tap, swipe
        // right, swipe left, swipe up.
        foreach (var (move, hint) in new[] { ("tap", "tap"), ("right", "swipe right"), ("left", "swipe left"), ("up", "swipe up") })
        {
            Assert.Contains("hint " + hint, Do("wait 1"));
            Do(move);
        }
        // After the last move and 2 s, the tutorial returns to the main menu and the user is no
        // longer new, so the next Start builds obstacles.
        Do("wait 2");
        Assert.Equal("Main", Menu());
        Assert.False(File.IsItFirstTime());

        Start(GameMode.Easy);
        Assert.Contains(Pieces(), p => p.GetComponent<ObstacleController>());
    }

    [Fact]
    public void AFinishedMissionIsAnnouncedPaidAndRecorded()
    {
        EmptyTrack();
        Start(GameMode.Easy);
        // The second mission text counts the jumps still needed. Two taps, each followed by a
        // second, bring it from 3 left to 1 left, and the third tap completes it.
        Assert.Equal("JumpCount: 3 left", UserInterfaceManager.instance.missionTexts[1].text);
        Do("tap", "wait 1", "tap", "wait 1");
        Assert.Equal("JumpCount: 1 left", UserInterfaceManager.instance.missionTexts[1].text);
        var status = Do("tap");
        Assert.Contains("notice Mission complete: JumpCount +30", status);
        Assert.Contains("sounds jump, coins", status);
        Assert.True(File.HasMission(2));
        // The mission reward of 30 goes straight into the saved coins.
        Assert.Equal(30, File.GetCoins());
        // The notice fades out in real time, also while the game is paused.
        Do("pause", "wait 4");
        Assert.DoesNotContain("notice", Do("resume"));

        Place("Normal Tall", 0, 2f);
        // Claiming on the game-over menu adds another 30, taking the saved coins from 30 to 60.
        Do("wait 1", "claim");
        Assert.Equal(60, File.GetCoins());
    }

    [Fact]
    public void TheStoreShowsThePlayerModelsUntilLeft()
    {
        Do("store", "wait 2");
        Assert.Equal("StorePlayerProducts", Menu());
        // The store shows clones of the two ball models in this order as its first two children,
        // and leaving the store removes every child.
        Assert.Equal(new[] { "Ball(Clone)", "Ball Gold(Clone)" }, Enumerable.Range(0, 2).Select(i => StoreManager.instance.transform.GetChild(i).gameObject.name));
        Do("quit", "wait 2");
        Assert.Equal("Main", Menu());
        Assert.Equal(0, StoreManager.instance.transform.childCount);
    }

    [Fact]
    public void PlayGamesSignsInByItsButtonOnceOnlineThenShowsItsOverlays()
    {
        // Relaunched this way the user starts signed out: achievements are refused, and signin
        // neither logs anything nor signs in until the "online" command.
        Commands.Launch(folder, false);
        var service = PlayServiceManager.instance;
        service.UnlockAchievement(SkyRollballResources.achievement_welcome);
        Assert.Contains("the achievements button is disabled", Do("achievements"));
        Assert.DoesNotContain("log", Do("signin"));
        Assert.False(service.IsSignedIn());

        Do("online", "signin");
        Assert.True(service.IsSignedIn());
        service.UnlockAchievement(SkyRollballResources.achievement_welcome);
        // After signing in, the achievements overlay lists the unlocked welcome achievement, and
        // the leaderboards overlay has no scores yet.
        Assert.Contains("achievements: ACHIEVEMENT_WELCOME_ID", Do("achievements"));
        Assert.Contains("leaderboards: none", Do("leaderboards"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        File.OldMember();
        File.AddCoins(12);
        Start(GameMode.Easy);
        Place("Normal Tall", 0, 2f);
        Do("wait 1");

        // A second launch on the same folder reads back the 12 coins (the run collected none) and
        // the user's old-member status.
        Commands.Launch(folder);
        Assert.Equal(12, File.GetCoins());
        Assert.False(File.IsItFirstTime());
    }

}
