using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the player models; shared by the game and the store.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
    [Header("Player Models")]
    public List<GameObject> playerModels;
    public int defaultPlayerIndex = 0;

    GameObject currentPlayer;

    /// <summary>
    /// The ball left from the previous run is replaced, so a single PlayerController is found.
    /// </summary>
    public void SetDefaultPlayer(Vector3 position)
    {
        if (currentPlayer)
        {
            Destroy(currentPlayer);
        }

        currentPlayer = Instantiate(playerModels[defaultPlayerIndex], position, Quaternion.identity);
    }
}
