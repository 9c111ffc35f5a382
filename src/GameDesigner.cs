/*
 * Holds per-mode tuning that is set in the Inspector. AttainSettingsWithMode scans gameModes and
 * returns the settings of the first matching entry. SetDefaultSky applies the default skybox
 * material to the scene's render settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameDesigner : Singleton<GameDesigner> {

    [Header("Default Settings")]
    public Material defaultSky;

    [Header("Game Mode Customizer")]
    public List<Game> gameModes;
    public float skyRotationSpeed = 2.5f;

    public GameSettings AttainSettingsWithMode(GameMode mode)
    {
        foreach (Game gameMod in gameModes)
        {
            if (gameMod.mode == mode)
            {
                return gameMod.settings;
            }
        }

        // If no mode matches, the method returns a fresh GameSettings rather than null, with null
        // materials and arrays and zero numbers.
        return new GameSettings();
    }

    public void SetDefaultSky()
    {
        RenderSettings.skybox = defaultSky;
    }

}

[System.Serializable]
public class Game
{
    /// <summary>
    /// This is the lookup key, and when two entries share a mode, only the earlier one is ever
    /// returned.
    /// </summary>
    public GameMode mode;
    public GameSettings settings;

}

[System.Serializable]
public class GameSettings
{
    [Header("Environment Settings")]
    public Material skybox;
    public MaterialTrio groundMaterial;

    [Header("Initial Settings")]
    public ObstacleRank[] ranks;
    public ObstacleSize[] sizes;
    public int initialObstacleInRow;
    public float initialZSpace;
    public float initialObstacleSpeed;
    public float initialPlayerSpeed;
    public int coinFlowRate;
    public int initialCoinRowLength;
    public int powerFlowRate;
    

    [Header("Game Progression")]
    public float timeToProgress;
    public float zSpaceReduce;
    public float obstacleAddSpeed;
    public float playerAddSpeed;
    public int coinRowLengthAdd;
}
