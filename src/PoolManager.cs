using System.Collections.Generic;
using UnityEngine;

public class PoolManager : Singleton<PoolManager>
{
    // Pool Data ::
    List<GameObject> pool = new List<GameObject>();

    [Header("Pool Settings")]
    public List<PoolItem> poolItems;
    public float recycleDistance = 1f;

    public bool IsThereAnyPool()
    {
        return pool.Count > 0;
    }

    /// <summary>
    /// Makes the copies of each prefab as children of the pool, all free (inactive).
    /// </summary>
    public void SetupThePool()
    {
        foreach (var item in poolItems)
        {
            for (int i = 0; i < item.amount; i++)
            {
                var copy = Instantiate(item.prefab, transform.position, Quaternion.identity);
                copy.transform.SetParent(transform);
                copy.SetActive(false);
                pool.Add(copy);
            }
        }
    }

    public void ResetPool()
    {
        foreach (var copy in pool)
        {
            UpdatePool(copy, false);
        }
    }

    /// <summary>
    /// Returns a free copy of that rank and size, or null when none is free.
    /// </summary>
    public GameObject GetPrefabByRankAndSize(ObstacleRank rank, ObstacleSize size)
    {
        foreach (var copy in pool)
        {
            var obstacle = copy.GetComponent<ObstacleController>();

            if (!copy.activeSelf && obstacle && obstacle.obstacleRank == rank && obstacle.obstacleSize == size)
            {
                return copy;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a free copy with that tag, or null when none is free.
    /// </summary>
    public GameObject GetPrefabByTag(string tag)
    {
        foreach (var copy in pool)
        {
            if (!copy.activeSelf && copy.CompareTag(tag))
            {
                return copy;
            }
        }

        return null;
    }

    /// <summary>
    /// true puts the copy in use, false hands it back to the pool.
    /// </summary>
    public void UpdatePool(GameObject copy, bool inUse)
    {
        copy.SetActive(inUse);
    }

    /// <summary>
    /// Pieces recycleDistance behind the main camera have been passed by the player, so they go
    /// back to the pool and the level can go on being built ahead.
    /// </summary>
    void Update()
    {
        float cameraZ = Camera.main.transform.position.z;

        foreach (var copy in pool)
        {
            if (copy.activeSelf && copy.transform.position.z < cameraZ - recycleDistance)
            {
                UpdatePool(copy, false);
            }
        }
    }
}

[System.Serializable]
public class PoolItem
{
    public GameObject prefab;
    public int amount;
}
