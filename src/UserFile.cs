using System.Collections.Generic;

/// <summary>
/// The user's saved progress: coin total, whether the tutorial is still due and the ids of the
/// finished missions. PlayServiceManager saves it with BinaryFormatter.
/// </summary>
[System.Serializable]
public class UserFile
{
    private int coins = 0;
    private bool firstTime = true;
    private List<int> finishedMissions = new List<int>();

    public static UserFile GetNewUserFile()
    {
        return new UserFile();
    }

    public int GetCoins()
    {
        return coins;
    }

    public void AddCoins(int amount)
    {
        coins += amount;
    }

    public bool IsItFirstTime()
    {
        return firstTime;
    }

    /// <summary>
    /// Called once the tutorial is done, so the next run has obstacles.
    /// </summary>
    public void OldMember()
    {
        firstTime = false;
    }

    public bool HasMission(int missionId)
    {
        return finishedMissions.Contains(missionId);
    }

    public void AddFinishedMission(GameMission mission)
    {
        finishedMissions.Add(mission.missionId);
    }
}
