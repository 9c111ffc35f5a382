/*
 * Base for obstacles: Break spawns the effect, plays the hit sound, hands the object to the pool
 * and adds one to the broken count.
 */
using UnityEngine;

public class ObstacleController : MonoBehaviour
{
    [Header("Break Settings")] 
    public GameObject breakVfx;

    [Header("Obstacle Type")] 
    public ObstacleRank obstacleRank;
    public ObstacleSize obstacleSize;

    public void Break()
    {
        GameObject vfx = Instantiate(breakVfx, transform.position, Quaternion.identity);
        AudioManager.instance.PlayHitSound();
        PoolManager.instance.UpdatePool(gameObject, false);
        // The effect copy is not pooled, so it is destroyed after half a second.
        Destroy(vfx, 0.5f);
        GameManager.instance.AddBrokenObstacles(1);
    }
}
