using System.Collections.Generic;
using UnityEngine;

public class StoreManager : Singleton<StoreManager>
{
    [Header("Showcase Settings")]
    public Vector3 showcasePosition;
    public float modelSpacing = 2f;

    List<GameObject> showcasedModels = new List<GameObject>();

    /// <summary>
    /// The player models stand side by side as children of the store, so they hide with it.
    /// </summary>
    public void ShowcasePlayerModels()
    {
        ClearStore();

        var models = Singleton<PlayerManager>.instance.playerModels;

        for (int i = 0; i < models.Count; i++)
        {
            var pos = showcasePosition + Vector3.right * modelSpacing * i;
            var model = Instantiate(models[i], pos, Quaternion.identity);
            model.transform.SetParent(transform);
            showcasedModels.Add(model);
        }
    }

    public void ClearStore()
    {
        foreach (var model in showcasedModels)
        {
            Destroy(model);
        }

        showcasedModels.Clear();
    }
}
