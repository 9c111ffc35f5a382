/*
 * Builds the whole playable scene in code before the first frame. First it clears every
 * Singleton<> instance by reflection and resets Host with the save folder. It then creates one
 * GameObject per manager through Manager<T> and fills its public fields as an inspector would.
 * Prefabs from Host.NewPrefab feed the pool (one obstacle per rank and size pair, coins and four
 * powers) and the player model list. Materials, clips and fonts exist only as named empty objects.
 * BuildMenus runs last, creating one menu per MenuType under a Canvas, wiring the Text and Button
 * fields that UserInterfaceManager and PlayServiceManager read, and leaving only Main active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene as the Unity scene holds it: every manager on its own GameObject with its inspector
/// values, the pool's prefabs, the ball, the menus, the camera and the fader. Materials, clips and
/// fonts are blank named placeholders.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The ball and obstacles are put on these layers, and the movers get masks built as 1 &lt;&lt;
    /// layer, e.g. 1 &lt;&lt; 8 = 256 for the player.
    /// </summary>
    public const int PlayerLayer = 8, ObstacleLayer = 9;

    public static void Build(string saveFolder)
    {
        // Singletons are static: a new world starts with none.
        foreach (var type in typeof(GameManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>)))
        {
            // The field is looked up on the constructed base type, such as Singleton<GameManager>,
            // so each closed generic's own static instance is cleared. Only types whose direct
            // base is Singleton<> are found.
            type.BaseType.GetField("instance").SetValue(null, null);
        }
        Host.Reset(saveFolder);

        // The MainCamera tag is what lets Camera.main find this camera.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 4, -6);
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayerChasing>();

        var game = Manager<GameManager>();
        game.startPoint = -1;
        game.endPoint = 1;
        game.initialPlayerPosition = new Vector3(0, 1, 0);
        game.maxCoinRowLength = 9;
        game.minZSpacing = 5f;

        var designer = Manager<GameDesigner>();
        designer.defaultSky = Named<Material>("Default Sky");
        // Mode's arguments are ranks, sizes, obstacles per row, z spacing, player speed and time
        // to progress. Easy, for example, is one Normal obstacle per row, 10 units apart, at
        // player speed 8, progressing every 10 seconds; Hard puts two per row 8 apart at speed 12.
        designer.gameModes = new List<Game>
        {
            Mode(GameMode.Easy, new[] { ObstacleRank.Normal }, new[] { ObstacleSize.Normal }, 1, 10f, 8f, 10f),
            Mode(GameMode.Normal, new[] { ObstacleRank.Normal, ObstacleRank.HorizontalMover }, new[] { ObstacleSize.Normal, ObstacleSize.Tall }, 2, 9f, 10f, 10f),
            Mode(GameMode.Hard, new[] { ObstacleRank.Normal, ObstacleRank.HorizontalMover, ObstacleRank.VerticalMover }, new[] { ObstacleSize.Normal, ObstacleSize.Tall }, 2, 8f, 12f, 8f),
        };

        var ground = Manager<GroundManager>();
        ground.groundPrefab = Host.NewPrefab("Ground Block");
        ground.groundPrefab.AddComponent<Renderer>();
        ground.groundScale = new Vector3(1f, 0.2f, 60f);
        ground.expandEffectSpeed = 60f;
        ground.gameObject.AddComponent<PlayerChasing>();

        Manager<ObstacleManager>().defaultYPos = 1f;

        var pool = Manager<PoolManager>();
        pool.poolItems = new List<PoolItem>();
        // One break effect prefab is shared by every obstacle prefab.
        var vfx = Host.NewPrefab("Break Vfx");
        // Every ObstacleRank and ObstacleSize pair gets six pooled copies, including pairs that no
        // mode asks for.
        foreach (ObstacleRank rank in Enum.GetValues(typeof(ObstacleRank)))
        {
            foreach (ObstacleSize size in Enum.GetValues(typeof(ObstacleSize)))
            {
                pool.poolItems.Add(new PoolItem { prefab = Obstacle(rank, size, vfx), amount = 6 });
            }
        }
        pool.poolItems.Add(new PoolItem { prefab = Item("Coin"), amount = 40 });
        foreach (var power in new[] { "Double", "Bonus", "Break", "Attract" })
        {
            // The tags made here ("Power - Double" and so on) are exactly the strings
            // PlayerController.TakePower switches on.
            pool.poolItems.Add(new PoolItem { prefab = Item("Power - " + power), amount = 2 });
        }

        var players = Manager<PlayerManager>();
        players.playerModels = new List<GameObject> { Ball("Ball"), Ball("Ball Gold") };

        var store = Manager<StoreManager>();
        store.showcasePosition = new Vector3(-1, 1, 5);

        // Three missions per mode, ids 1 to 9. The second number is the target and the third is
        // the prize.
        Manager<MissionManager>().allMissions = new List<GameMission>
        {
            Mission(1, GameMode.Easy, MissionType.CollectCoin, 10, 50),
            Mission(2, GameMode.Easy, MissionType.JumpCount, 3, 30),
            Mission(3, GameMode.Easy, MissionType.CollectPower, 1, 40),
            Mission(4, GameMode.Normal, MissionType.CollectCoin, 20, 60),
            Mission(5, GameMode.Normal, MissionType.BreakObstacle, 1, 80),
            Mission(6, GameMode.Normal, MissionType.JumpCount, 10, 60),
            Mission(7, GameMode.Hard, MissionType.CollectCoin, 30, 100),
            Mission(8, GameMode.Hard, MissionType.CollectPower, 3, 100),
            Mission(9, GameMode.Hard, MissionType.BreakObstacle, 3, 150),
        };

        var audio = Manager<AudioManager>();
        audio.coinSounds = Clips("coin");
        audio.severalCoinSound = Clips("coins");
        audio.jumpSounds = Clips("jump");
        audio.moveSounds = Clips("move");
        audio.powerActivatedSounds = Clips("power on");
        audio.powerDeactivatedSounds = Clips("power off");
        audio.hitSounds = Clips("hit");
        audio.regularClick = Clips("click");
        audio.specialClick = Clips("special click");
        audio.neutralClick = Clips("neutral click");
        audio.deathSound = Clips("death");
        audio.defaultGameMusic = Named<AudioClip>("menu music");
        audio.gameMusic = new List<MusicStack>
        {
            new MusicStack { mode = GameMode.Easy, music = Clips("easy music").ToList() },
            new MusicStack { mode = GameMode.Normal, music = Clips("normal music").ToList() },
            new MusicStack { mode = GameMode.Hard, music = Clips("hard music 1", "hard music 2").ToList() },
        };

        Manager<AdManager>().interstitialId = "interstitial";
        // Created only so UIEffectStack.instance exists; UserInterfaceManager calls it for every
        // fade.
        Manager<UIEffectStack>();

        var fader = Manager<SceneFader>();
        fader.fadePanel = fader.gameObject.AddComponent<CanvasGroup>();
        // Starting at alpha 0 means Commands does not treat the screen as fading while no fade
        // runs.
        fader.fadePanel.alpha = 0f;

        BuildMenus(Manager<UserInterfaceManager>(), Manager<PlayServiceManager>());
    }

    static void BuildMenus(UserInterfaceManager ui, PlayServiceManager service)
    {
        var canvas = new GameObject("Canvas");
        var menus = new Dictionary<MenuType, UIMenuController>();
        foreach (MenuType type in Enum.GetValues(typeof(MenuType)))
        {
            var menu = Child(canvas, "Menu " + type).AddComponent<UIMenuController>();
            menu.type = type;
            // Main and Credits use the title font; every other menu uses the menu font.
            menu.font = Named<Font>(type == MenuType.Main || type == MenuType.Credits ? "Title Font" : "Menu Font");
            // ShowMenu fades a menu through its CanvasGroup, so every menu needs one.
            menu.gameObject.AddComponent<CanvasGroup>();
            Label(menu.gameObject, type.ToString());
            menus[type] = menu;
        }
        // The array order is the dictionary's value order, which ShownMenu follows when picking
        // the first active menu.
        ui.menus = menus.Values.ToArray();

        ui.userCoinsText = Label(menus[MenuType.Main].gameObject, "Coins");
        service.fileName = "user.dat";
        // These names, with spaces removed, are what Commands.ButtonNamed matches: "achievements",
        // "leaderboards" and "signin".
        service.relatedButton = new[] { Button(menus[MenuType.Main], "Achievements"), Button(menus[MenuType.Main], "Leaderboards") };
        service.reverseRelatedButton = new[] { Button(menus[MenuType.Main], "Sign In") };

        var inGame = menus[MenuType.InGame].gameObject;
        ui.scoreText = Label(inGame, "Score");
        ui.coinsText = Label(inGame, "Coins");
        // Three labels, so UpdateMissionPanels shows at most three missions.
        ui.missionTexts = new[] { Label(inGame, "Mission 1"), Label(inGame, "Mission 2"), Label(inGame, "Mission 3") };
        var notice = Child(inGame, "Mission Notice");
        ui.missionNotifyPanel = notice.AddComponent<CanvasGroup>();
        // Hidden at the start; Status shows a notice only once NotifyMissionPanel fades this panel
        // in.
        ui.missionNotifyPanel.alpha = 0f;
        ui.missionNotifyText = Label(notice, "Notice");

        var over = menus[MenuType.Over].gameObject;
        ui.overScoreText = Label(over, "Score");
        ui.overScoreText.fontSize = 40;
        ui.bestScoreText = Label(over, "Best");

        var tutorial = menus[MenuType.Tutorial].gameObject;
        // Each hint is a labelled GameObject named after the hint, which is the name Status
        // prints.
        ui.tapAnim = Label(tutorial, "tap").gameObject;
        ui.swipeRightAnim = Label(tutorial, "swipe right").gameObject;
        ui.swipeLeftAnim = Label(tutorial, "swipe left").gameObject;
        ui.swipeUpAnim = Label(tutorial, "swipe up").gameObject;

        // The scene opens on the main menu.
        foreach (var menu in ui.menus)
        {
            // Menus are only switched on or off here, with no fade, unlike ShowMenu.
            menu.gameObject.SetActive(menu.type == MenuType.Main);
        }
    }

    static T Manager<T>() where T : Component
    {
        // Each manager sits alone on a GameObject named after its type.
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    static T Named<T>(string name) where T : UnityEngine.Object, new()
    {
        // Needs a public parameterless constructor, so only the name tells these assets apart.
        return new T { name = name };
    }

    static AudioClip[] Clips(params string[] names)
    {
        return names.Select(Named<AudioClip>).ToArray();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(GameObject parent, string name)
    {
        // A label's text starts out equal to its object name.
        var text = Child(parent, name).AddComponent<Text>();
        text.text = name;
        return text;
    }

    static Button Button(UIMenuController menu, string name)
    {
        var button = Child(menu.gameObject, name).AddComponent<Button>();
        Label(button.gameObject, name);
        return button;
    }

    static Game Mode(GameMode mode, ObstacleRank[] ranks, ObstacleSize[] sizes, int inRow, float zSpace, float speed, float timeToProgress)
    {
        // Every mode shares the same growth rules: each progress step takes 0.5 off the z space
        // and adds 0.5 to obstacle and player speed and 1 to the coin row. Only the values passed
        // in differ between modes.
        return new Game
        {
            mode = mode,
            settings = new GameSettings
            {
                skybox = Named<Material>("Sky " + mode),
                groundMaterial = new MaterialTrio { first = Named<Material>(mode + " Left"), second = Named<Material>(mode + " Middle"), last = Named<Material>(mode + " Right") },
                ranks = ranks,
                sizes = sizes,
                initialObstacleInRow = inRow,
                initialZSpace = zSpace,
                initialObstacleSpeed = 3f,
                initialPlayerSpeed = speed,
                coinFlowRate = 3,
                initialCoinRowLength = 5,
                powerFlowRate = 4,
                timeToProgress = timeToProgress,
                zSpaceReduce = 0.5f,
                obstacleAddSpeed = 0.5f,
                playerAddSpeed = 0.5f,
                coinRowLengthAdd = 1,
            },
        };
    }

    static GameObject Obstacle(ObstacleRank rank, ObstacleSize size, GameObject vfx)
    {
        // Names such as "Normal Tall Block" are what Commands.Ahead prints, once "(Clone)" is
        // removed.
        var prefab = Host.NewPrefab(rank + " " + size + " Block");
        prefab.tag = "Obstacle";
        prefab.layer = ObstacleLayer;
        // A Tall obstacle is twice as high as a Normal one.
        prefab.transform.localScale = new Vector3(1, size == ObstacleSize.Tall ? 2 : 1, 1);
        prefab.AddComponent<Collider>();

        ObstacleController obstacle;
        // Vertical movers check a box 8 units long for the player layer.
        if (rank == ObstacleRank.VerticalMover)
        {
            var mover = prefab.AddComponent<MovingObstacle>();
            mover.checkAreaSize = new Vector3(1, 1, 8);
            mover.playerLayer = 1 << PlayerLayer;
            obstacle = mover;
        }
        else if (rank == ObstacleRank.HorizontalMover)
        {
            // Only the horizontal mover gets a Rigidbody here; it also checks the obstacle layer
            // and uses a box 6 units long.
            prefab.AddComponent<Rigidbody>();
            var mover = prefab.AddComponent<HorizontallyMovingObstacle>();
            mover.speed = 0.05f;
            mover.checkAreaSize = new Vector3(1, 1, 6);
            mover.playerLayer = 1 << PlayerLayer;
            mover.obstacleLayer = 1 << ObstacleLayer;
            obstacle = mover;
        }
        else
        {
            obstacle = prefab.AddComponent<ObstacleController>();
        }
        // Both mover types are assigned to an ObstacleController variable, so these common fields
        // are set through it for every rank.
        obstacle.obstacleRank = rank;
        obstacle.obstacleSize = size;
        obstacle.breakVfx = vfx;
        return prefab;
    }

    static GameObject Item(string tag)
    {
        var prefab = Host.NewPrefab(tag);
        // The tag equals the name, and these tags are what PlayerController compares on contact.
        prefab.tag = tag;
        prefab.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        prefab.AddComponent<Collider>();
        return prefab;
    }

    static GameObject Ball(string name)
    {
        var prefab = Host.NewPrefab(name);
        prefab.tag = "Player";
        prefab.layer = PlayerLayer;
        prefab.AddComponent<Collider>();
        // RequireComponent makes AddComponent<PlayerController> add a Rigidbody too, which
        // GetComponent then finds. Making it kinematic leaves the motion to PlayerController's own
        // transform updates.
        prefab.AddComponent<PlayerController>().GetComponent<Rigidbody>().isKinematic = true;
        return prefab;
    }

    static GameMission Mission(int id, GameMode mode, MissionType type, int target, int prize)
    {
        // The target is written into all four counter fields, whatever the mission type.
        return new GameMission
        {
            missionId = id,
            mode = mode,
            type = type,
            prize = prize,
            coins = target,
            jumps = target,
            brokenObstacles = target,
            powers = target,
        };
    }
}
