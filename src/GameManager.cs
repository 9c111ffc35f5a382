/*
 * Runs the game's session flow: it gathers the other manager singletons, switches the game and
 * store managers on and off, and drives the fades between main menu, store and play. Choosing a
 * mode leads to StartGame, which fades out and calls GameStart. GameStart resets the counters and
 * sets up pool, sky, ground, obstacles, missions, music and player from the mode's settings, and
 * then the screen fades back in. During a run a per-second timer adds score and raises difficulty
 * at each checkpoint, while other classes raise the counters here and missions read them.
 * First-time users get a tutorial instead of obstacles and the timer, which ends in a save and a
 * return to the menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    // Utilities ::
    bool ready = false;
    /// <summary>
    /// Elapsed-second mark at which the next difficulty step happens; reset to 0 per run, then
    /// raised by timeToProgress in SetupManagers and again in each RaiseDifficulty.
    /// </summary>
    float checkPoint;
    /// <summary>
    /// Set by GameOver and FadeToMainMenu; ObstacleManager stops building rows once it reads true.
    /// </summary>
    bool gameIsOver = false;
    /// <summary>
    /// Keeps the Timer loop running; cleared on game over or quitting, so the loop exits after its
    /// current one-second wait.
    /// </summary>
    bool scoreIsEnabled = true;

    // Game rules ::
    int score = 0;
    /// <summary>
    /// Score added per timer tick; 1 normally, changed for a limited time by PowerScoreBonus.
    /// </summary>
    int scoreBonus = 1;
    int coins = 0;
    /// <summary>
    /// Multiplier on every AddCoins amount; set to 2 while the double-coins power runs.
    /// </summary>
    int coinBonus = 1;
    int jumps = 0;
    int powers = 0;
    int brokenObstacles = 0;

    // Public Variables ::
    [Header("Game Difficulty")]
    public GameMode gameMode;
    GameSettings gameSettings;

    [Header("Ground Settings")]
    public int startPoint;
    public int endPoint;

    [Header("Initial Settings")]
    public Vector3 initialPlayerPosition;
    public int maxCoinRowLength;

    [Header("Clamping Settings")]
    public float minZSpacing = 4f;
    public int maxObstacleInRow = 5;
    public int minObstacleInRow = 1;

    // Managers ::
    ObstacleManager obstacleManager;
    PlayerController playerReference;
    PoolManager poolManager;
    GroundManager groundManager;
    PlayerManager playerManager;
    UserInterfaceManager uiManager;
    MissionManager missionManager;
    GameDesigner gameDesigner;
    StoreManager storeManager;
    SceneFader sceneFader;
    AdManager adManager;
    PlayServiceManager serviceManager;
    AudioManager audioManager;

    // Main Camera Settings ::
    Camera mainCam;
    float defaultFieldOfView;
    Vector3 mainCamDefPos;
    
    /// <summary>
    /// Getter &amp; Setter Functions
    /// </summary>

    // Game conditions' Getters
    public bool GetGameOver()
    {
        return gameIsOver;
    }

    // Score Getters & Setter
    public int GetScore()
    {
        return score;
    }

    public void SetScoreBonus(int newBonus)
    {
        scoreBonus = newBonus;
    }

    // Coins Getter & Setter
    public void AddCoins(int amount)
    {
        // Both the run total and the stored user coins get the multiplied amount, e.g. amount 1
        // with coinBonus 2 adds 2 to each.
        coins += amount * coinBonus;
        serviceManager.userFile.AddCoins(amount * coinBonus);
    }

    public void SetCoinBonus(int newCoinBonus)
    {
        coinBonus = newCoinBonus;
    }

    public int GetCoins()
    {
        return coins;
    }

    // Jumps Getters
    public int GetJumps()
    {
        return jumps;
    }

    public void AddJumps(int a)
    {
        jumps += a;
    }

    // Power Getters
    public int GetPowers()
    {
        return powers;
    }

    public void AddPowers(int a)
    {
        powers += a;
    }

    // Broken Obstacle Getters
    public int GetBrokenObstacles()
    {
        return brokenObstacles;
    }

    public void AddBrokenObstacles(int a)
    {
        brokenObstacles += a;
    }

    // Setup ::
    void Start()
    {
        // Managers are fetched first because every later call here uses them; game and store
        // managers start switched off until a run or the store is opened.
        GetManagers();

        DisableStoreManagers();
        DisableGameManagers();

        serviceManager.ActivatePlayServices();
        serviceManager.AuthenticateToPlayServices();
    }

    /// <summary>
    /// Waits for SetupManagers to set ready, then once per scaled second adds scoreBonus and raises
    /// difficulty when the elapsed count reaches checkPoint. With timeToProgress 30, difficulty
    /// rises at 30, 60 and 90 seconds. WaitForSeconds follows Time.timeScale, so pausing halts both
    /// score and progression.
    /// </summary>
    IEnumerator Timer()
    {
        while(!ready)
        {
            yield return new WaitForEndOfFrame();
        }

        int time = 0;

        while (scoreIsEnabled)
        {
            score += scoreBonus;
            time++;
            if (time >= checkPoint) 
            {
                RaiseDifficulty();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void GetManagers()
    {
        playerManager = Singleton<PlayerManager>.instance;
        gameDesigner = Singleton<GameDesigner>.instance;
        poolManager = Singleton<PoolManager>.instance;
        missionManager = Singleton<MissionManager>.instance;
        groundManager = Singleton<GroundManager>.instance;
        obstacleManager = Singleton<ObstacleManager>.instance;
        uiManager = Singleton<UserInterfaceManager>.instance;
        storeManager = Singleton<StoreManager>.instance;
        sceneFader = Singleton<SceneFader>.instance;
        adManager = Singleton<AdManager>.instance;
        serviceManager = Singleton<PlayServiceManager>.instance;
        audioManager = Singleton<AudioManager>.instance;

        mainCam = Camera.main;
        // The default camera position and field of view are kept so GameStart and GameOver can
        // restore them.
        mainCamDefPos = mainCam.transform.position;
        defaultFieldOfView = mainCam.fieldOfView;
    }

    void GroundManagerSetup()
    {
        groundManager.startPoint = startPoint;
        groundManager.endPoint = endPoint;

        // Blocks from an earlier run are destroyed before the new ground is built.
        if (groundManager.IsThereAnyGround())
        {
            groundManager.Clear();
        }

        groundManager.SetupGround(gameSettings.groundMaterial);
    }

    void PoolManagerSetup()
    {
        // An existing pool is reset for reuse rather than built again.
        if (poolManager.IsThereAnyPool())
        {
            poolManager.ResetPool();
        }
        else
        {
            poolManager.SetupThePool();
        }
    }

    void ObstacleManagerSetup()
    {
        obstacleManager.obstacleInRow = gameSettings.initialObstacleInRow;

        obstacleManager.startPoint = startPoint;
        obstacleManager.endPoint = endPoint;

        obstacleManager.obstacleRanks = gameSettings.ranks;
        obstacleManager.obstacleSizes = gameSettings.sizes;

        obstacleManager.zSpacing = gameSettings.initialZSpace;
        obstacleManager.movingObstacleSpeed = gameSettings.initialObstacleSpeed;

        obstacleManager.coinFlowRate = gameSettings.coinFlowRate;
        obstacleManager.coinRowLength = gameSettings.initialCoinRowLength;

        obstacleManager.powerFlowRate = gameSettings.powerFlowRate;

        // All row settings must be assigned before ConstructLevel, because the building coroutine
        // reads them as it places each row.
        obstacleManager.ConstructLevel();
    }

    void PlayerSetup()
    {
        StartCoroutine(PlayerSetupRoutine());
    }

    IEnumerator PlayerSetupRoutine()
    {
        // The player is placed only after every ground block has finished growing to full size.
        while (!groundManager.IsReady())
        {
            yield return new WaitForEndOfFrame();
        }

        playerManager.SetDefaultPlayer(initialPlayerPosition);

        // Looked up after SetDefaultPlayer so that powers and RaiseDifficulty act on the player
        // present after that call.
        playerReference = FindObjectOfType<PlayerController>();
        playerReference.forwarDefaultSpeed = gameSettings.initialPlayerSpeed;
        playerReference.sideDefaultSpeed = gameSettings.initialPlayerSpeed;
        
        playerReference.Activate();
    }

    void MissionManagerSetup()
    {
        missionManager.StartMissionDetection();
    }

    void SetupManagers()
    {
        GetManagers();

        // The settings for the chosen mode feed every setup step below, so they must be fetched
        // before those steps.
        gameSettings = gameDesigner.AttainSettingsWithMode(gameMode);
        // checkPoint was reset to 0 in ResetGameRules, so the first difficulty step lands at
        // timeToProgress seconds.
        checkPoint += gameSettings.timeToProgress;

        serviceManager.ServiceSetup(gameMode);

        PoolManagerSetup();
        SetupOfSky();
        GroundManagerSetup();
        
        // First-time users get no obstacles; the tutorial runs on an empty field.
        if (!serviceManager.userFile.IsItFirstTime())
        {
            ObstacleManagerSetup();
        }
        
        MissionManagerSetup();

        audioManager.PlayMusic(gameMode);

        PlayerSetup();

        PlayerChasing.GlobalPlayerSearch();
        // Releases the Timer coroutine from its wait.
        ready = true;
    }

    void SetupOfSky()
    {
        RenderSettings.skybox = gameSettings.skybox;
    }

    void ResetGameRules()
    {
        checkPoint = 0f;

        score = 0;
        coins = 0;
        jumps = 0;
        powers = 0;
        brokenObstacles = 0;
    }   

    void RaiseDifficulty()
    {
        // The check happens before subtracting, e.g. spacing 5, reduce 1.5 and minimum 4 give 3.5,
        // after which no further reduction happens.
        if (obstacleManager.zSpacing > minZSpacing)
        {
            obstacleManager.zSpacing -= gameSettings.zSpaceReduce;
        }

        playerReference.forwarDefaultSpeed += gameSettings.playerAddSpeed;
        obstacleManager.movingObstacleSpeed += gameSettings.obstacleAddSpeed;

        // Same pattern as the spacing: growth stops once the length is at or above
        // maxCoinRowLength.
        if (obstacleManager.coinRowLength < maxCoinRowLength)
        {
            obstacleManager.coinRowLength += gameSettings.coinRowLengthAdd;
        }

        // The next difficulty step comes timeToProgress seconds after this one.
        checkPoint += gameSettings.timeToProgress;
    }

    // Game management ::
    public void GameOver()
    {
        gameIsOver = true;
        scoreIsEnabled = false;
        // ready goes false so that a later Timer waits for the next SetupManagers.
        ready = false;

        adManager.IncreaseGameCounter();
        uiManager.ShowMenu(MenuType.Over, 0.25f);
        serviceManager.UpdateLeaderboard(gameMode, score);
        serviceManager.UserFileQuickSave();

        mainCam.fieldOfView = defaultFieldOfView;
    }

    void GameStart()
    {
        // Managers are enabled before setup so that coroutines started on them can run, since
        // Unity refuses StartCoroutine on inactive objects.
        EnableGameManagers();

        // The camera keeps its default x and y but moves to the player's start z.
        mainCam.transform.position = new Vector3(mainCamDefPos.x, mainCamDefPos.y, initialPlayerPosition.z);

        // Counters are reset before SetupManagers so checkPoint starts from 0.
        ResetGameRules();

        gameIsOver = false;
        scoreIsEnabled = true;

        SetupManagers();

        uiManager.ShowMenu(MenuType.InGame, 0.25f);

        // Only returning users get the score timer; first-timers get the tutorial, which ends the
        // session itself.
        if(!serviceManager.userFile.IsItFirstTime())
        {
            StartCoroutine(Timer());
        }
        else
        {
            PlayTutorial();
        }
    }

    public void StartGame()
    {
        StartCoroutine(FadeToPlayScene());
    }

    public void PauseGame()
    {
        uiManager.ShowMenu(MenuType.Pause, 0.25f);
        // A time scale of 0 freezes scaled waits such as the score tick and the power durations.
        Time.timeScale = 0f;
    }
    
    public void ResumeGame()
    {
        uiManager.ShowMenu(MenuType.InGame, 0.25f);
        Time.timeScale = 1f;
    }

    public void QuitGame()
    {
        StartCoroutine(FadeToMainMenu());

        // The managers are switched off at once while the fade coroutine, which runs on this
        // object, carries on.
        DisableGameManagers();
        DisableStoreManagers();
    }

    public void ShowPlayerProductStore()
    {
        DisableGameManagers();
        EnableStoreManagers();

        StartCoroutine(FadeToPlayerStore());
    }    

    public void ShowGameModeSelectionMenu()
    {
        uiManager.ShowMenu(MenuType.GameModeSelection, 0f);
    }

    public void ShowGameCredits()
    {
        uiManager.ShowMenu(MenuType.Credits, 0f);
    }

    IEnumerator FadeToPlayerStore()
    {
        sceneFader.PlayFadeEffect();

        while (sceneFader.IsFadeMode())
        {
            yield return null;
        }

        storeManager.ShowcasePlayerModels();
        uiManager.ShowMenu(MenuType.StorePlayerProducts, 0.25f);

        yield return new WaitForSeconds(sceneFader.waitTime);
        sceneFader.PlayFadeEffect();
    }

    IEnumerator FadeToMainMenu()
    {
        // Quitting mid-run ends the run so the timer and the obstacle builder stop.
        if (!gameIsOver)
        {
            gameIsOver = true;
            scoreIsEnabled = false;
        }

        // Restored in case the game was quit while paused.
        if (Time.timeScale != 1)
        {
            Time.timeScale = 1f;
        }

        sceneFader.PlayFadeEffect();

        // Scene changes happen while the screen is faded out; the second PlayFadeEffect after
        // waitTime fades back in.
        while (sceneFader.IsFadeMode())
        {
            yield return null;
        }

        gameDesigner.SetDefaultSky();
        poolManager.ResetPool();
        groundManager.Clear();

        audioManager.PlayDefaultMusic();

        // A player exists only after a run has started; Unity's object check covers the paths
        // where there is none.
        if (playerReference)
        {
            Destroy(playerReference.gameObject);
            playerReference = null;
        }
        
        uiManager.ShowMenu(MenuType.Main, 0.25f);
        mainCam.gameObject.SetActive(true);
        storeManager.ClearStore();

        yield return new WaitForSeconds(sceneFader.waitTime);
        sceneFader.PlayFadeEffect();

        DisableGameManagers();
    }

    IEnumerator FadeToPlayScene()
    {
        sceneFader.PlayFadeEffect();

        while(sceneFader.IsFadeMode())
        {
            yield return null;
        }

        GameStart();

        yield return new WaitForSeconds(sceneFader.waitTime);
        sceneFader.PlayFadeEffect();
    }

    public void SelectEasyGameMode()
    {
        gameMode = GameMode.Easy;
        StartGame();
    }

    public void SelectNormalGameMode()
    {
        gameMode = GameMode.Normal;
        StartGame();
    }

    public void SelectHardGameMode()
    {
        gameMode = GameMode.Hard;
        StartGame();
    }

    public void PowerDoubleCoins(float time)
    {
        StartCoroutine(DoublingCoins(time));
    }    

    /// <summary>
    /// The bonus returns to 1 after time scaled seconds.
    /// </summary>
    IEnumerator DoublingCoins(float time)
    {
        SetCoinBonus(2);

        yield return new WaitForSeconds(time);

        SetCoinBonus(1);
    }

    public void PowerBreakThrough(float time)
    {
        StartCoroutine(BreakingThrough(time));
    }

    IEnumerator BreakingThrough(float time)
    {
         playerReference.SetBreakModeActivity(true);

        yield return new WaitForSeconds(time);

        playerReference.SetBreakModeActivity(false);
    }

    public void PowerAttractCoins(float time)
    {
        StartCoroutine(playerReference.AttractingCoins(time));
    }

    public void PowerScoreBonus(float t, int nb)
    {
        StartCoroutine(ChangeScoreBonusFor(t, nb));
    }

    /// <summary>
    /// Reverts to a bonus of 1 once time scaled seconds have passed.
    /// </summary>
    IEnumerator ChangeScoreBonusFor(float time, int newBonus)
    {
        SetScoreBonus(newBonus);

        yield return new WaitForSeconds(time);

        SetScoreBonus(1);
    }

    void DisableGameManagers()
    {
        missionManager.gameObject.SetActive(false);
        poolManager.gameObject.SetActive(false);
        groundManager.gameObject.SetActive(false);
        obstacleManager.gameObject.SetActive(false);
        // playerManager belongs to both the game and the store group, so disabling either group
        // switches it off.
        playerManager.gameObject.SetActive(false);
    }

    void EnableGameManagers()
    {
        missionManager.gameObject.SetActive(true);
        poolManager.gameObject.SetActive(true);
        groundManager.gameObject.SetActive(true);
        obstacleManager.gameObject.SetActive(true);
        playerManager.gameObject.SetActive(true);
    }

    void DisableStoreManagers()
    {
        storeManager.gameObject.SetActive(false);
        playerManager.gameObject.SetActive(false);
    }
    
    void EnableStoreManagers()
    {
        storeManager.gameObject.SetActive(true);
        playerManager.gameObject.SetActive(true);
    }

    public void PlayTutorial()
    {
        StartCoroutine(TutorialRoutine());
    }

    /// <summary>
    /// Polls each frame until a player exists, then shows one prompt per step and waits until the
    /// player's last movement matches it: up (tap), right, left, then up again. Finishing marks the
    /// user as no longer first-time, saves, and quits to the main menu, so the next run builds
    /// obstacles and starts the timer.
    /// </summary>
    IEnumerator TutorialRoutine()
    {
        PlayerController player = null;

        while(!player)
        {
            player = FindObjectOfType<PlayerController>();
            yield return new WaitForEndOfFrame();
        }

        uiManager.ShowMenu(MenuType.Tutorial, 0.25f);
        
        while (player.lastMovement != Vector3.up)
        {
            uiManager.UpdateTutorialPanel(uiManager.tapAnim);
            yield return new WaitForEndOfFrame();
        }

        while (player.lastMovement != Vector3.right)
        {
            uiManager.UpdateTutorialPanel(uiManager.swipeRightAnim);
            yield return null;
        }

        while (player.lastMovement != Vector3.left)
        {
            uiManager.UpdateTutorialPanel(uiManager.swipeLeftAnim);
            yield return new WaitForEndOfFrame();
        }

        // The left step sits in between, so this final up step needs a fresh upward move.
        while (player.lastMovement != Vector3.up)
        {
            uiManager.UpdateTutorialPanel(uiManager.swipeUpAnim);
            yield return new WaitForEndOfFrame();
        }

        serviceManager.userFile.OldMember();
        serviceManager.UserFileQuickSave();
        QuitGame();
    }
}
