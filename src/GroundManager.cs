/*
 * Builds the lane floor, one block per integer x from startPoint to endPoint, each growing from
 * zero scale to groundScale, and reports readiness once every block has reached full size.
 * GameManager clears and rebuilds it for each run and waits on IsReady before placing the player.
 * MaterialTrio supplies three materials that are assigned to the blocks in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroundManager : Singleton<GroundManager>
{
    // Utilities ::
    bool ready = false;

    // Ground Creation Settings ::
    public int startPoint;
    public int endPoint;
    public GameObject groundPrefab;
    List<GameObject> groundBlockRef = new List<GameObject>();

    // Ground Expanding Effects ::
    [Header("Ground Expanding")]
    public Vector3 groundScale;
    public float expandEffectSpeed = 5f;

    // Ground Styling ::
    [Header("Ground Styling")]
    public MaterialTrio groundMaterial;

    public bool IsReady()
    {
        return ready;
    }

    void Update()
    {
        // Readiness latches: it is checked each frame until all blocks reach groundScale, then
        // stays true until Clear. An empty block list counts as ready.
        if (ready) return;

        foreach(var grd in groundBlockRef)
        {
            if(grd.transform.localScale != groundScale)
            {
                return;
            }
        }

        ready = true;
    }

    public bool IsThereAnyGround()
    {
        if (groundBlockRef.Count == 0)
        {
            return false;
        }

        return true;
    }

    public void SetupGround(MaterialTrio groundMat)
    {
        groundMaterial = groundMat;
        SetupRunField();
    }

    public void Clear()
    {
        foreach (var grd in groundBlockRef)
        {
            Destroy(grd);
        }

        groundBlockRef.Clear();
        transform.position = Vector3.zero;
        // Lets the next build report readiness again only after its blocks have grown.
        ready = false;
    }

    void SetupRunField()
    {
        transform.position = Vector3.zero;

        // The block at startPoint gets first, the next one second and the next one last; m indexes
        // this array.
        var materials = groundMaterial.ToArray();
        int m = 0;

        for (int i = startPoint; i <= endPoint; i++, m++)
        {
            var pos = new Vector3(i, 0, 0);
            var block = Instantiate(groundPrefab, pos, Quaternion.identity);
            block.transform.SetParent(transform);

            // Each block grows on its own coroutine while the loop goes on to the next block.
            StartCoroutine(GroundExpandEffect(block.transform, groundScale));

            groundBlockRef.Add(block);

            var renderer = block.GetComponent<Renderer>();
            renderer.sharedMaterial = materials[m];

        }
    }

    /// <summary>
    /// MoveTowards stops exactly on the target, so the inequality ends the loop; unscaled time
    /// keeps the growth going while the game is paused.
    /// </summary>
    IEnumerator GroundExpandEffect(Transform t, Vector3 ds)
    {
        t.localScale = Vector3.zero;

        while(t.localScale != ds)
        {
            t.localScale = Vector3.MoveTowards(t.localScale, ds, expandEffectSpeed * Time.fixedUnscaledDeltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
}

[System.Serializable]
public class MaterialTrio
{
    public Material first;
    public Material second;
    public Material last;

    public Material[] ToArray()
    {
        List<Material> mtlRef = new List<Material>();
        mtlRef.Add(first);
        mtlRef.Add(second);
        mtlRef.Add(last);

        return mtlRef.ToArray();
    }
}
