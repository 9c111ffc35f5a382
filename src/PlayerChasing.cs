using UnityEngine;

/// <summary>
/// Follows the player's z at the offset it had when the player was found.
/// </summary>
public class PlayerChasing : MonoBehaviour
{
    // Each global search raises this, so every chaser looks for the player again.
    static int searchNumber = 0;
    int foundNumber = 0;

    Transform target;
    float zOffset;

    public static void GlobalPlayerSearch()
    {
        searchNumber++;
    }

    void LateUpdate()
    {
        // The new player can appear some frames after the search, once the ground is ready.
        if (foundNumber != searchNumber)
        {
            var player = FindObjectOfType<PlayerController>();

            // The previous run's player stays until the new one replaces it.
            if (!player || player.transform == target)
            {
                return;
            }

            target = player.transform;
            zOffset = transform.position.z - target.position.z;
            foundNumber = searchNumber;
        }

        if (target)
        {
            var pos = transform.position;
            pos.z = target.position.z + zOffset;
            transform.position = pos;
        }
    }
}
