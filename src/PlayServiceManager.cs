/*
 * Keeps one persistent manager for Google Play Games sign-in, leaderboards, achievements and the
 * local save file. ActivatePlayServices has to run before AuthenticateToPlayServices, and every
 * leaderboard, achievement and UI call returns early until authentication has set signedIn. The
 * same flag drives button interactability every frame, and the best score loaded for a mode is
 * cached in bestScore for GetBestScore. The save file lives under Application.persistentDataPath,
 * is read once in Start and written back by UserFileQuickSave with BinaryFormatter.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

//Main services in this game: 
//1. Authentication
//2. Leaderboard and score
//3. Achievements

public class PlayServiceManager : Singleton<PlayServiceManager>
{
    [Header("Sign Settings")]
    private bool signedIn;
    /// <summary>
    /// Buttons enabled only while signed in; Update rewrites their state every frame, so every
    /// entry must be assigned.
    /// </summary>
    public Button[] relatedButton;
    /// <summary>
    /// Buttons enabled only while signed out, the inverse of relatedButton.
    /// </summary>
    public Button[] reverseRelatedButton;
    /// <summary>
    /// Stays 0 until a score load succeeds, then holds the last loaded value, which can still
    /// belong to the previous board until the new load's callback runs.
    /// </summary>
    private long bestScore;

    [Header("Save Settings")]
    public string fileName;
    /// <summary>
    /// Set in Start through an as-cast, so it is null if the file holds something other than a
    /// UserFile.
    /// </summary>
    [HideInInspector] public UserFile userFile;

    //delegate
    private static System.Action<bool> sig_in;

    private static System.Action<bool> succ_chk;

    #region Variable Control

    public bool IsSignedIn()
    {
        return signedIn;
    }

    public long GetBestScore()
    {
        return bestScore;
    }

    #endregion //Variable Control

    /// <summary>
    /// fileName must be set before Start; with no file on disk a new UserFile is used and nothing
    /// is written until the first save.
    /// </summary>
    private void Start()
    {
        userFile = LoadFile(fileName) as UserFile;
    }

    /// <summary>
    /// Polling here means interactability follows signedIn even though the sign-in callback sets it
    /// later, outside any UI event.
    /// </summary>
    private void Update()
    {
        foreach (Button btn in relatedButton) { btn.interactable = signedIn; }
        foreach (Button btn in reverseRelatedButton) { btn.interactable = !signedIn; }
    }

    #region Service Connection

    /// <summary>
    /// Only loads the best score for the mode's board, and does nothing while signed out.
    /// </summary>
    public void ServiceSetup(GameMode mode)
    {
        PrepareBestScore(mode);
    }

    /// <summary>
    /// Called when application open to initialize Play Services library.
    /// Should only be called once.
    /// </summary>
    public void ActivatePlayServices()
    {
        // With no network nothing is initialized, so this has to be called again once a connection
        // exists.
        if (Application.internetReachability == NetworkReachability.NotReachable) { return; }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        // InitializeInstance must come before Activate so the activated platform uses this default
        // configuration.
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;

        PlayGamesPlatform.Activate();
    }

    /// <summary>
    /// Log-in to Google Play Services.
    /// </summary>
    public void AuthenticateToPlayServices()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable) { return; }

        // After Activate, Social is backed by Play Games, so this checks the Play Games user.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {
                // signedIn stays false until this callback runs and is set back to false if
                // sign-in fails.
                this.signedIn = success;
            });
        }
        else
        {
            signedIn = true;
        }
    }

    #endregion //Service Connection

    #region RankBoard Service

    /// <summary>
    /// Called from GameManager's GameOver(). The score will be always the final score in game.
    /// </summary>
    public void UpdateLeaderboard(GameMode mode, long score)
    {
        if (!signedIn) { return; }

        // ModeToBoard yields string.Empty for a mode it does not map, which is treated as having
        // no board.
        string targetBoard = ModeToBoard(mode);

        if (targetBoard == string.Empty) { return; }

        UpdateLeaderboard(targetBoard, score);
    }

    public void UpdateLeaderboard(string leaderboard, long score)
    {
        if (!signedIn) { return; }

        // The result is ignored and bestScore is not refreshed here; call PrepareBestScore
        // afterwards to read the new best.
        PlayGamesPlatform.Instance.ReportScore(score, leaderboard, (bool success) => { });
    }

    /// <summary>
    /// To get player's best rank in selected board.
    /// Should call when Start the new match or After update the score.
    /// </summary>
    public void PrepareBestScore(string board)
    {
        if (!signedIn) { return; }

        PlayGamesPlatform.Instance.LoadScores(
            board,
            LeaderboardStart.PlayerCentered,      //Actually unnecessary in here...
            100,                                         //It's okay because we just want to catch 'bestScore'.
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (LeaderboardScoreData data) =>
            {
                // An invalid response or a player with no score on the board leaves bestScore
                // unchanged.
                if (data.Valid && data.PlayerScore != null) { bestScore = data.PlayerScore.value; }
            });
    }

    /// <summary>
    /// To get player's best rank in selected board.
    /// Should call when Start the new match or After update the score.
    /// </summary>
    public void PrepareBestScore(GameMode mode)
    {
        if (!signedIn) { return; }

        string targetBoard = ModeToBoard(mode);

        if (targetBoard == string.Empty) { return; }

        PrepareBestScore(targetBoard);
    }

    #endregion //RankBoard Service

    #region Archievement Service

    /// <summary>
    /// Reports the full progress value 100.0 for the id; the outcome is ignored and nothing happens
    /// while signed out.
    /// </summary>
    public void UnlockAchievement(string achievement)
    {
        if (!signedIn) { return; }

        // Automatically done while operation complete.
        PlayGamesPlatform.Instance.ReportProgress(achievement, 100.0, (obj) => { });
    }

    #endregion //Archievement Service

    #region UI Service

    /// <summary>
    /// Show the UI popup for achievements.
    /// </summary>
    public void ShowAchievements()
    {
        // Returns silently while signed out, matching the relatedButton gating.
        if (!signedIn) { return; }

        PlayGamesPlatform.Instance.ShowAchievementsUI();
    }

    /// <summary>
    /// Show the UI popup for leaderboards. 
    /// </summary>
    public void ShowLeaderboards()
    {
        if (!signedIn) { return; }

        PlayGamesPlatform.Instance.ShowLeaderboardUI();
    }

    #endregion //UI Service

    #region UserFile

    //Check if the file exists
    private bool FileExistence(string filename)
    {
        // Every file method builds the path as persistentDataPath plus "/" plus the name, so all
        // of them point to the same file.
        return File.Exists(Application.persistentDataPath + "/" + filename);
    }

    //If not, create file and return current executable status
    private bool CreateFile(string filename)
    {
        // Returns false when the file already exists and true after creating it.
        if (FileExistence(filename)) { return false; }

        File.Create(Application.persistentDataPath + "/" + filename);

        return true;
    }

    //Prepare file
    private void PrepareFile(string filename)
    {
        // Same as CreateFile with its result dropped.
        if (FileExistence(filename)) { return; }

        CreateFile(filename);
    }

    public void UserFileQuickSave()
    {
        // Writes the current userFile to fileName, creating the file the first time.
        SaveFile(fileName, this.userFile);
    }

    //Save file
    private void SaveFile(string filename, object data)
    {
        FileStream userFileStream = null;
        BinaryFormatter bf = new BinaryFormatter();

        // A missing file is created and an existing one is opened for writing at its start.
        if (!FileExistence(filename))
            userFileStream = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Create);
        else
            userFileStream = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Open);

        // Everything reachable from data has to be serializable, or Serialize throws before the
        // stream is closed.
        bf.Serialize(userFileStream, data);
        userFileStream.Close();
    }

    //Load saved data
    private object LoadFile(string filename)
    {
        FileStream userFileStream = null;

        // A missing file gives a fresh UserFile rather than null.
        if (!FileExistence(filename))
            return UserFile.GetNewUserFile();
        else
            userFileStream = new FileStream(Application.persistentDataPath + "/" + filename, FileMode.Open);

        BinaryFormatter bf = new BinaryFormatter();
        object returnFileContents;

        // The finally closes the stream even when Deserialize throws; the exception still reaches
        // Start, leaving userFile unset.
        try
        {
            returnFileContents = bf.Deserialize(userFileStream);
        }
        finally
        {
            userFileStream.Close();
        }

        return returnFileContents;
    }

    /// <summary>
    /// Serializes to memory and returns the bytes; ConvertBytesToObject reverses it.
    /// </summary>
    private byte[] ConvertToByteArray(object target)
    {
        BinaryFormatter bf = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream())
        {
            bf.Serialize(ms, target);
            return ms.ToArray();
        }
    }

    private object ConvertBytesToObject(byte[] array)
    {
        // An empty array gives null instead of a deserialization attempt; a null array throws
        // here.
        if (array.Length <= 0) { return null; }

        BinaryFormatter bf = new BinaryFormatter();

        using (MemoryStream ms = new MemoryStream(array))
        {
            return bf.Deserialize(ms);
        }
    }

    #endregion //UserFile

    /// <summary>
    /// Maps Easy, Normal and Hard to their leaderboard ids; any other value, such as (GameMode)3,
    /// falls through and returns string.Empty.
    /// </summary>
    private string ModeToBoard(GameMode mode)
    {
        string result = string.Empty;

        switch (mode)
        {
            case GameMode.Easy:
                result = SkyRollballResources.leaderboard_easy_mode;
                break;
            case GameMode.Normal:
                result = SkyRollballResources.leaderboard_normal_mode;
                break;
            case GameMode.Hard:
                result = SkyRollballResources.leaderboard_hard_mode;
                break;
        }

        return result;
    }

}
