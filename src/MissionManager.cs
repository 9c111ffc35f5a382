/*
 * Tracks up to three unfinished missions per run against GameManager's counters and pays their
 * prizes. StartMissionDetection picks, in list order, missions the user file does not hold as
 * finished, then starts one polling coroutine per mission. Each coroutine ends when its mission's
 * mode differs from the current game mode, or when the target is met, which records the mission,
 * pays the prize and plays a sound. Update pushes the current list to the UI every frame once the
 * managers are fetched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissionManager : Singleton<MissionManager>
{
    // Mission Data ::
    private List<GameMission> currentMissions = new List<GameMission>();
    public List<GameMission> allMissions;

    // Mission Settings ::
    private int numberOfMissionsToCover = 3;

    // Managers ::
    GameManager gameManager;
    UserInterfaceManager uiManager;
    PlayServiceManager serviceManager;

    public void StartMissionDetection()
    {
        GetManagers();
        SetMissionsForCover();

        foreach (var m in currentMissions)
        {
            StartCoroutine(CoverMission(m));
        }
    }

    void Update()
    {
        if(uiManager != null)
        {
            uiManager.UpdateMissionPanels(currentMissions);
        }
    }

    void GetManagers()
    {
        gameManager = Singleton<GameManager>.instance;
        uiManager = Singleton<UserInterfaceManager>.instance;
        serviceManager = Singleton<PlayServiceManager>.instance;
    }

    void SetMissionsForCover()
    {
        currentMissions.Clear();

        foreach(var m in allMissions)
        {
            // Finished missions are skipped; the count cap keeps the first three remaining in
            // allMissions order, whatever their mode.
            if(!serviceManager.userFile.HasMission(m.missionId))
            {
                if(currentMissions.Count < numberOfMissionsToCover)
                {
                    currentMissions.Add(m);
                }
            }
        }
    }

    IEnumerator CoverMission(GameMission mission)
    {
        bool missionInProgress = true;

        while(missionInProgress)
        {
            var missionMode = mission.mode;
            bool missionDone = MissionChecking(mission);

            // Missions for another mode stop polling at once, though they stay in currentMissions
            // and on the panels.
            if(missionMode != gameManager.gameMode)
            {
                break;
            }
                                       
            if(missionDone)
            {
                // Recording the mission in the user file keeps SetMissionsForCover from picking it
                // again in later runs.
                missionInProgress = false;
                uiManager.NotifyMissionPanel(mission);
                serviceManager.userFile.AddFinishedMission(mission);
                serviceManager.userFile.AddCoins(mission.prize);
                AudioManager.instance.PlaySeveralCoinSound();
                break;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    bool MissionChecking(GameMission mission)
    {
        if(mission.mode != gameManager.gameMode)
        {
            return false;
        }

        // Counters are cumulative for the run, so a target is met as soon as the count reaches it,
        // e.g. 5 jumps done against a target of 5.
        switch(mission.type)
        {
            case MissionType.CollectCoin:
                if (gameManager.GetCoins() >= mission.coins)
                {
                    return true;
                }
                break;
            case MissionType.CollectPower:
                if (gameManager.GetPowers() >= mission.powers)
                {
                    return true;
                }
                break;
            case MissionType.JumpCount:
                if (gameManager.GetJumps() >= mission.jumps)
                {
                    return true;
                }
                break;
            case MissionType.BreakObstacle:
                if (gameManager.GetBrokenObstacles() >= mission.brokenObstacles)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Target minus current count; negative once the target is passed, e.g. 10 coins needed with 12
    /// collected gives -2. Returns 0 before StartMissionDetection has fetched the managers.
    /// </summary>
    public int MissionRemainingNumber(GameMission mission)
    {
        if(gameManager == null)
        {
            return 0;
        }

        switch (mission.type)
        {
            case MissionType.CollectCoin:
                return mission.coins - gameManager.GetCoins();
            case MissionType.CollectPower:
                return mission.powers - gameManager.GetPowers();
            case MissionType.JumpCount:
                return mission.jumps - gameManager.GetJumps();
            case MissionType.BreakObstacle:
                return mission.brokenObstacles - gameManager.GetBrokenObstacles();
        }

        return 0;
    }

    /// <summary>
    /// Pays the prize of each current mission that the user file lists as finished.
    /// </summary>
    public void ClaimPrizes()
    {
        foreach(var m in currentMissions)
        {
            if(serviceManager.userFile.HasMission(m.missionId))
            {
                serviceManager.userFile.AddCoins(m.prize);
            }
        }
    }
}

// Mission Structure ::
[System.Serializable]
public class GameMission
{
    /// <summary>
    /// One target field per mission type; MissionChecking and MissionRemainingNumber read only the
    /// one matching type.
    /// </summary>
    [Header("Main Settings")]
    public int missionId;
    public MissionType type;
    public GameMode mode;
    public int prize;

    [Header("Jump Mission")]
    public int jumps;

    [Header("Collect Coin Mission")]
    public int coins;

    [Header("Breaking Mission")]
    public int brokenObstacles;

    [Header("Collect Power Mission")]
    public int powers;
}
