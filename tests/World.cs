using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine and the singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh world for each test: the example's scene in a new save folder, launched.
/// </summary>
public abstract class World : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));

    protected World()
    {
        Directory.CreateDirectory(folder);
        UnityEngine.Random.InitState(7);
        Commands.Launch(folder);
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected static GameManager Game => GameManager.instance;
    protected static PlayerController Ball => UnityEngine.Object.FindObjectOfType<PlayerController>();
    protected static UserFile File => PlayServiceManager.instance.userFile;

    protected static string Do(params string[] commands)
    {
        string status = null;
        foreach (var command in commands)
        {
            status = Commands.Do(command);
        }
        return status;
    }

    /// <summary>Starts a run and waits until the ball rolls.</summary>
    protected static void Start(GameMode mode)
    {
        Do("play", mode.ToString().ToLower(), "wait 2");
        Assert.NotNull(Ball);
    }

    /// <summary>A returning user on a track with no rows, for placing pieces by hand.</summary>
    protected static void EmptyTrack()
    {
        File.OldMember();
        foreach (var game in GameDesigner.instance.gameModes)
        {
            game.settings.initialObstacleInRow = 0;
            game.settings.coinFlowRate = game.settings.powerFlowRate = 1000;
        }
    }

    /// <summary>Puts a free pool piece (a tag, or "rank size") in a lane, some units ahead of the ball.</summary>
    protected static GameObject Place(string piece, int lane, float ahead)
    {
        var words = piece.Split(' ');
        var pool = PoolManager.instance;
        var copy = words.Length == 2 && Enum.TryParse(words[0], out ObstacleRank rank)
            ? pool.GetPrefabByRankAndSize(rank, Enum.Parse<ObstacleSize>(words[1]))
            : pool.GetPrefabByTag(piece);
        var mover = copy.GetComponent<MovingObstacle>();
        if (mover) mover.speed = ObstacleManager.instance.movingObstacleSpeed;
        copy.transform.position = new Vector3(lane, 0.5f + copy.transform.localScale.y / 2f, Ball.transform.position.z + ahead);
        pool.UpdatePool(copy, true);
        return copy;
    }

    protected static Transform[] Pieces()
    {
        var pool = PoolManager.instance.transform;
        return Enumerable.Range(0, pool.childCount).Select(pool.GetChild).Where(t => t.gameObject.activeSelf).ToArray();
    }

    protected static string Menu()
    {
        return UserInterfaceManager.instance.menus.Single(m => m.gameObject.activeSelf).type.ToString();
    }
}
