/*
 * Tests that drive a run through the World helpers (Start, Do, Pieces, Place) and then check the
 * track and the managers. Each test changes the settings from AttainSettingsWithMode before
 * calling Start, so the run is built from the changed values. The pool test calls SetupThePool
 * before taking any copies.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: rows, difficulty, settings, missions and the pool.</summary>
public class RuleTests : World
{
    [Fact]
    public void RowsKeepALaneFreeOfTallBlocksCoinsArcOverJumpableOnesAndPowersComeFirst()
    {
        File.OldMember();
        var settings = GameDesigner.instance.AttainSettingsWithMode(GameMode.Easy);
        settings.ranks = new[] { ObstacleRank.Normal };
        settings.sizes = new[] { ObstacleSize.Tall };
        // There are three blocks per row and only the Tall size is allowed, yet the test expects
        // just two Tall blocks, so one lane must stay passable.
        settings.initialObstacleInRow = 3;
        settings.coinFlowRate = 0;
        settings.powerFlowRate = 1000;
        Start(GameMode.Easy);

        var rows = Pieces().GroupBy(p => p.position.z).ToList();
        Assert.NotEmpty(rows);
        foreach (var row in rows.Where(r => r.Any(p => p.gameObject.CompareTag("Obstacle"))))
        {
            var blocks = row.Select(p => p.GetComponent<ObstacleController>()).Where(o => o).ToList();
            Assert.Equal(2, blocks.Count(o => o.obstacleSize == ObstacleSize.Tall));
            // This looks for coins in the lane of the one Normal block, within 2 units of the
            // row's z. There should be five, and the highest should sit above defaultYPos, so they
            // arc over the block.
            var coins = Pieces().Where(p => p.gameObject.CompareTag("Coin") && p.position.x == blocks.Single(o => o.obstacleSize == ObstacleSize.Normal).transform.position.x && Mathf.Abs(p.position.z - row.Key) <= 2).ToList();
            Assert.Equal(5, coins.Count);
            Assert.True(coins.Max(c => c.position.y) > ObstacleManager.instance.defaultYPos);
        }

        // These steps end the current run so that the next Start picks up the changed settings.
        Do("pause", "quit", "wait 2");
        settings.initialObstacleInRow = 1;
        // Both rates are 1, and the test expects powers and no coins, so a power wins the tie.
        settings.coinFlowRate = settings.powerFlowRate = 1;
        Start(GameMode.Easy);
        Assert.DoesNotContain(Pieces(), p => p.gameObject.CompareTag("Coin"));
        Assert.Contains(Pieces(), p => p.gameObject.tag.StartsWith("Power"));

        // A coin or power row with every lane taken and nothing to jump is built again, not stacked.
        Do("pause", "quit", "wait 2");
        settings.ranks = new[] { ObstacleRank.Normal, ObstacleRank.HorizontalMover };
        settings.initialObstacleInRow = 3;
        settings.coinFlowRate = 1;
        settings.powerFlowRate = 2;
        Start(GameMode.Easy);
        var obstacles = Pieces().Where(p => p.GetComponent<ObstacleController>()).ToList();
        // Every obstacle must have its own (x, z) pair, so nothing is stacked on a taken spot.
        Assert.Equal(obstacles.Count, obstacles.Select(p => (p.position.x, p.position.z)).Distinct().Count());
    }

    [Fact]
    public void DifficultyRaisesStopAtTheirLimits()
    {
        EmptyTrack();
        var settings = GameDesigner.instance.AttainSettingsWithMode(GameMode.Easy);
        settings.timeToProgress = 3;
        settings.initialZSpace = 8;
        settings.zSpaceReduce = 2;
        settings.initialCoinRowLength = 8;
        settings.coinRowLengthAdd = 2;
        Start(GameMode.Easy);
        Ball.SetBreakModeActivity(true);
        // At timeToProgress 3, eight seconds would allow more raises, but spacing ends at 8 - 2 -
        // 2 = 4 and the row length at 8 + 2 = 10.
        Do("wait 8");
        Assert.Equal(4f, ObstacleManager.instance.zSpacing);
        Assert.Equal(10, ObstacleManager.instance.coinRowLength);
    }

    [Fact]
    public void AModeWithoutAnEntryGetsEmptySettings()
    {
        var designer = GameDesigner.instance;
        // With the Hard entry removed, each call returns a new settings object with a zero speed.
        designer.gameModes.RemoveAll(g => g.mode == GameMode.Hard);
        var settings = designer.AttainSettingsWithMode(GameMode.Hard);
        Assert.Equal(0f, settings.initialPlayerSpeed);
        Assert.NotSame(settings, designer.AttainSettingsWithMode(GameMode.Hard));
    }

    [Fact]
    public void MissionsSkipFinishedOnesAndPayOnlyRecordedOnes()
    {
        EmptyTrack();
        // Marking the first mission finished makes the list show the next three missions.
        File.AddFinishedMission(MissionManager.instance.allMissions[0]);
        Start(GameMode.Easy);
        Assert.Equal(new[] { "JumpCount: 3 left", "CollectPower: 1 left", "CollectCoin: in Normal mode" }, UserInterfaceManager.instance.missionTexts.Select(t => t.text));

        Place("Normal Tall", 0, 2f);
        Do("wait 1", "claim");
        // Claiming pays nothing, because no mission progress was recorded in this run.
        Assert.Equal(0, File.GetCoins());
    }

    [Fact]
    public void ThePoolAnswersNullWhenNoCopyIsFree()
    {
        var pool = PoolManager.instance;
        pool.SetupThePool();
        var first = pool.GetPrefabByTag("Power - Double");
        pool.UpdatePool(first, true);
        // Both copies of the prefab are now marked in use, so the next request has no free copy
        // and returns null.
        pool.UpdatePool(pool.GetPrefabByTag("Power - Double"), true);
        Assert.Null(pool.GetPrefabByTag("Power - Double"));

        pool.UpdatePool(first, false);
        // Freeing the first copy makes that same object the one handed out again.
        Assert.Same(first, pool.GetPrefabByTag("Power - Double"));
    }
}
