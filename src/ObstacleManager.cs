/*
 * Generates the obstacle course ahead of the player, one row per frame until game over, with rows
 * zSpacing apart along z. Each row draws distinct lanes from startPoint to endPoint, fills them
 * with pooled obstacles of random rank and size, and reports its free and jumpable lanes; coin and
 * power rows then put pickups in those lanes. GameManager assigns the public settings before
 * ConstructLevel and later raises spacing, speed and coin row length, which affect rows built
 * after that. A row whose pool request fails returns its obstacles and is retried at the same z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : Singleton<ObstacleManager>
{
    // Obstacle Containers ::
    [HideInInspector] public int startPoint;
    [HideInInspector] public int endPoint;

    // Progress ::
    public int obstacleInRow;

    // References ::
    private PoolManager poolManager;
    private GameManager gameManager;

    // Obstacle Settings ::
    public float defaultYPos = 1f;
    public float zSpacing = 7.5f;
    public float movingObstacleSpeed;

    // Obstacle Pipelines ::
    public int coinRowLength;
    public int coinFlowRate;

    public int powerFlowRate;

    public ObstacleRank[] obstacleRanks;
    public ObstacleSize[] obstacleSizes;


    // Setup
    void Start()
    {
        poolManager = Singleton<PoolManager>.instance;
        gameManager = Singleton<GameManager>.instance;
    }

    public void ConstructLevel()
    {
        // Calling Start fetches the singletons before the coroutine reads them, whether or not
        // Unity has called it yet.
        Start();
        StartCoroutine(ConstructingLevel());
    }

    /// <summary>
    /// Power rows win when both kinds are due. Destinations advance only when a row is placed, so a
    /// failed row leaves zPos and the counters unchanged and the next frame retries. With
    /// coinFlowRate 3 and powerFlowRate 5: waves 0–2 plain, 3 coins (next 6), 4 plain, 5 power
    /// (next 10), 6 coins, 7–8 plain, 9 coins, 10 power.
    /// </summary>
    IEnumerator ConstructingLevel()
    {
        // Wave controller ::
        float zPos = transform.position.z + zSpacing;
        int wave_counter = 0;
        int coin_dest = wave_counter + coinFlowRate;
        int power_dest = wave_counter + powerFlowRate;
        
        while (!gameManager.GetGameOver())
        {
           
            // The pool reference is fetched again once per real-time second until it exists.
            while(poolManager == null)
            {
                poolManager = Singleton<PoolManager>.instance;
                yield return new WaitForSecondsRealtime(1.0f);
            }

            if (wave_counter >= power_dest)
            {
                bool isPlaced = ConstructRowWithPower(obstacleInRow, zPos);

                if (isPlaced)
                {
                    power_dest += powerFlowRate;
                    zPos += zSpacing;
                    wave_counter++;
                }
            }
            else if (wave_counter >= coin_dest)
            {
                bool isPlaced = ConstructRowWithCoins(obstacleInRow, coinRowLength, zPos);

                if (isPlaced)
                {
                    coin_dest += coinFlowRate;
                    zPos += zSpacing;
                    wave_counter++;
                }
            }
            else
            {
                var info = ConstructRow(obstacleInRow, zPos);

                if (info != DomainInfo.nullDomain) 
                {
                    zPos += zSpacing;
                    wave_counter++;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }

    //Building blocks ::
    DomainInfo ConstructRow(int numObsInRow, float zPos)
    {
        // Picks numObsInRow distinct lanes, places one pooled obstacle per lane at zPos, and
        // returns the lane split. On the first failed pool fetch, the obstacles already placed go
        // back to the pool and nullDomain is returned.
        var domainInfo = new DomainInfo();

        var pos = Vector3.zero;

        // row position ::
        pos.z = zPos;

        // Row domain ::
        int[] fullDomain = LimitsToArray(startPoint, endPoint);

        // Chosen domain from (fullDomain)
        int[] domain = RandomlyChooseFrom(fullDomain, numObsInRow);


        // Counts tall obstacles, allowing at most fullDomain.Length - 1 per row: with lanes -2..2,
        // a fifth tall one becomes Normal.
        int tallTest = 0;
        List<int> alternateObstacleDomains = new List<int>();
        List<GameObject> obstacleRef = new List<GameObject>();

        // placing algorithm on the row ::
        foreach (var dmn in domain)
        {
            int rankNumber = Random.Range(0, obstacleRanks.Length);
            int sizeNumber = Random.Range(0, obstacleSizes.Length);

            var rank = obstacleRanks[rankNumber];
            var size = obstacleSizes[sizeNumber];

            // Rule : 1,
            // Tall blocks must have one space in the in-game between Y axis
            // Since right border is empty
            if (size == ObstacleSize.Tall)
            {
                if (tallTest == fullDomain.Length - 1)
                {
                    size = ObstacleSize.Normal;
                }
                else
                {
                    tallTest++;
                }
            }

            // Rule : 2,
            // Normal Sized basicBlocks must have one alternate path in the same row
            if(rank == ObstacleRank.Normal && size == ObstacleSize.Normal)
            {
                // Coin and power rows fall back to these lanes when every lane of the row is
                // filled.
                alternateObstacleDomains.Add(dmn);
            }

            // Product
            var obstacle = poolManager.GetPrefabByRankAndSize(rank, size);

            if(obstacle == null)
            {
                foreach(var ob in obstacleRef)
                {
                    poolManager.UpdatePool(ob, false);
                }

                return DomainInfo.nullDomain;
            }

            // obstacle may be a moving obstacle ::
            var movingObs = obstacle.GetComponent<MovingObstacle>();

            // Moving obstacles take the current speed, so a speed raised by RaiseDifficulty
            // applies only to rows built afterwards.
            if(movingObs)
            {
                movingObs.speed = movingObstacleSpeed;
            }

            // height of the placing ::
            pos.y = defaultYPos + obstacle.transform.localScale.y / 2f - 0.5f;

            // dmn ::  x coordinate of obstacle
            pos.x = dmn;

            obstacle.transform.position = pos;
            poolManager.UpdatePool(obstacle, true);

            obstacleRef.Add(obstacle);
        }

        // Result ::
        domainInfo.range = fullDomain;
        domainInfo.used = domain;
        domainInfo.unused = GetUnchosenFrom(fullDomain, domain);
        domainInfo.alternate = alternateObstacleDomains.ToArray();
        domainInfo.obstacles = obstacleRef.ToArray();

        return domainInfo;
    }

    /// <summary>
    /// True once coins are placed; false makes the wave loop retry this z on the next frame.
    /// </summary>
    bool ConstructRowWithCoins(int inRow, int coinRowLength, float zPos)
    {
        var rowInfo = ConstructRow(inRow, zPos);

        if (rowInfo == DomainInfo.nullDomain)
        {
            return false;
        }

        var unused = rowInfo.unused;
        bool isAlternate = false;

        // With every lane filled, the coins go over the jumpable lanes in an arc.
        if(unused.Length <= 0)
        {
            if(rowInfo.alternate.Length <= 0)
            {
                // The row's obstacles go back to the pool, so the retry at this z does not stack
                // a second row on them.
                foreach(var ob in rowInfo.obstacles)
                {
                    poolManager.UpdatePool(ob, false);
                }

                return false;
            }
            else
            {
                unused = rowInfo.alternate;
                isAlternate = true;
            }
        }

        InvolveCoin(unused, zPos, isAlternate);
        return true;
    }    

    bool ConstructRowWithPower(int inRow, float zPos)
    {
        var rowInfo = ConstructRow(inRow, zPos);

        if (rowInfo == DomainInfo.nullDomain)
        {
            return false;
        }

        var unused = rowInfo.unused;
        float yPos = defaultYPos;

        if (unused.Length <= 0)
        {
            if (rowInfo.alternate.Length <= 0)
            {
                foreach (var ob in rowInfo.obstacles)
                {
                    poolManager.UpdatePool(ob, false);
                }

                return false;
            }
            else
            {
                unused = rowInfo.alternate;
                // Over a jumpable lane the power is placed 1 unit above defaultYPos.
                yPos += 1f;
            }
        }

        InvolvePower(unused, zPos, yPos);    
        return true;
    }

    //Involvation methods ::
    void InvolveCoin(int[] rows, float zPos, bool arcMode)
    {        
        // Places coinRowLength coins per lane, centred on zPos. coinRowLength / 2 is integer
        // division, so for 5, mid is 2 and the coins run from zPos-2 to zPos+2.
        foreach(var row in rows)
        {
            float mid = Mathf.Ceil(coinRowLength / 2);            
            float zStart = zPos - mid;

            //Arc functionality ::
            float bodyY = defaultYPos;
            // The ratio is integer division, so the step is 1 for any positive length. In arc mode
            // each coin's y is taken before the step: for length 6 with defaultYPos 1 the heights
            // are 1, 2, 3, 4, 3, 2.
            float arcModeIncreaser = 1 - ( (coinRowLength / 2 ) / coinRowLength);

            for (int c = 0; c < coinRowLength; c++)
            {
                var coin = poolManager.GetPrefabByTag("Coin");
                var coinPos = new Vector3(row, bodyY, zStart + c);

                if (c >= coinRowLength / 2)
                {
                    // Invert modification ::
                    arcModeIncreaser = -Mathf.Abs(arcModeIncreaser);
                }

                if(arcMode) { bodyY += arcModeIncreaser; }

                // Check [coin] for null exception
                if (coin == null)
                {
                    Debug.LogError("Coin prefab is not ready!");
                    continue;
                }

                coin.transform.position = coinPos;
                poolManager.UpdatePool(coin, true);
            }
        }
    }    

    /// <summary>
    /// Puts one power in a random lane of rows. decide is 0–9: 0–1 give Double, 2–3 Bonus, 4–6
    /// Break and 7–9 Attract.
    /// </summary>
    void InvolvePower(int[] rows, float zPos, float yPos)
    {
        if (rows.Length <= 0)
        {
            return;
        }

        var row = rows[Random.Range(0, rows.Length)];
        GameObject power = null;
        var decide = Random.Range(0, 10);

        if (decide < 2) // 20%
        {
            power = poolManager.GetPrefabByTag("Power - Double");
        }
        else if(decide >= 4 && decide < 7) //30%
        {
            power = poolManager.GetPrefabByTag("Power - Break");
        }
        else if(decide >= 7 && decide < 10) //30%
        {
            power = poolManager.GetPrefabByTag("Power - Attract");
        }
        else if(decide >= 2 && decide < 4) //20%
        {
            power = poolManager.GetPrefabByTag("Power - Bonus");
        }

        if(power == null)
        {
            Debug.LogError("Power prefab is not ready!");
            return;
        }

        var pos = new Vector3(row, yPos, zPos);

        power.transform.position = pos;
        poolManager.UpdatePool(power, true);
    }

    // Domain Algorithms ::
    int[] LimitsToArray(int min, int max)
    {
        // Inclusive range: -2 and 2 give five lanes; the array is empty if min exceeds max.
        List<int> limitsRef = new List<int>();
        
        for(int i = min; i <= max; i++)
        {
            limitsRef.Add(i);
        }

        return limitsRef.ToArray();
    }

    /// <summary>
    /// Draws n distinct values without replacement from a copy, with n capped at all.Length, so the
    /// input stays unchanged and the result comes out in random order.
    /// </summary>
    int[] RandomlyChooseFrom(int[] all, int n)
    {
        List<int> chosenDomain = new List<int>();
        List<int> domainCopy = new List<int>(); 

        if(n > all.Length)
        {
            n = all.Length;
        }

        foreach(int i in all)
        {
            domainCopy.Add(i);
        }

        for(int i = 0; i < n; i++)
        {
           int r = domainCopy[Random.Range(0, domainCopy.Count)];
           domainCopy.Remove(r);
           chosenDomain.Add(r);
        }

        return chosenDomain.ToArray();
    }
    
    /// <summary>
    /// Removes each chosen value once; the result keeps the order of all.
    /// </summary>
    int[] GetUnchosenFrom(int[] all, int[] chosen)
    {
        List<int> returnDmn = new List<int>();

        foreach(var a in all)
        {
            returnDmn.Add(a);
        }

        foreach(var c in chosen)
        {
            if (returnDmn.Contains(c))
            {
                returnDmn.Remove(c);
            }
        }

        return returnDmn.ToArray();
    }
}

/// <summary>
/// Lane x-coordinates of one row: the full range, the lanes used, the lanes left free, and the
/// jumpable lanes; and the obstacles placed in it.
/// </summary>
public class DomainInfo
{
    public int[] range;
    public int[] used;
    public int[] unused;
    public int[] alternate;
    public GameObject[] obstacles;

    /// <summary>
    /// ConstructRow returns this shared instance when a row fails, and callers test for it with ==,
    /// which compares references for this class.
    /// </summary>
    public static DomainInfo nullDomain = new DomainInfo();
}
