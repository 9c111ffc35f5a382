/*
 * Drives the ball: each frame it moves forward at a fixed speed, eases sideways toward the chosen
 * lane and runs a jump arc, with mouse gestures choosing the lane or the jump. Activate must be
 * called first; until then Update and OnTriggerEnter do nothing, and the cached managers are
 * unset. Trigger contacts credit GameManager for coins and power pickups and hand them back to
 * PoolManager. Any ObstacleController hit either breaks in break mode or ends the run through Die,
 * after which nothing in this class reactivates the ball.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class PlayerController : MonoBehaviour
{
    // Utilities ::
    bool isActive = false;
    bool isDead = false;
    bool breakMode = false;
    /// <summary>
    /// The lane x the ball is steering toward; lanes are whole units apart.
    /// </summary>
    float targetX;
    /// <summary>
    /// The baseline height the jump arc starts from and returns to.
    /// </summary>
    float groundY;
    /// <summary>
    /// Seconds left in the current jump; above 0 means the ball is in the air.
    /// </summary>
    float jumpTimer = 0f;
    Vector3 touchStart;

    [Header("Movement Settings")]
    public float forwarDefaultSpeed;
    public float sideDefaultSpeed;
    public float jumpHeight = 1.5f;
    public float jumpDuration = 0.8f;
    public float minSwipeDistance = 50f;
    [HideInInspector] public Vector3 lastMovement;

    [Header("Power Settings")]
    public float powerTime = 5f;
    public int scoreBonus = 2;
    public float attractRadius = 6f;
    public float attractSpeed = 20f;

    // Managers ::
    GameManager gameManager;
    GroundManager groundManager;
    PoolManager poolManager;
    AudioManager audioManager;

    public void Activate()
    {
        gameManager = Singleton<GameManager>.instance;
        groundManager = Singleton<GroundManager>.instance;
        poolManager = Singleton<PoolManager>.instance;
        audioManager = Singleton<AudioManager>.instance;

        // Rounding snaps the starting lane to a whole unit, so each ChangeLane step of 1 lands on
        // a lane.
        targetX = Mathf.Round(transform.position.x);
        groundY = transform.position.y;
        isActive = true;
    }

    public void SetBreakModeActivity(bool active)
    {
        breakMode = active;

        if (!active)
        {
            // A sound is played only when break mode ends.
            audioManager.PlayPowerDeactivatedSound();
        }
    }

    void Update()
    {
        // Time.timeScale 0 means paused: touches are not taken then.
        if (!isActive || Time.timeScale == 0f)
        {
            return;
        }

        ReadTouch();

        var pos = transform.position;
        pos.z += forwarDefaultSpeed * Time.deltaTime;
        // The sideways step is capped at sideDefaultSpeed per second, so a lane change takes
        // several frames.
        pos.x = Mathf.MoveTowards(pos.x, targetX, sideDefaultSpeed * Time.deltaTime);

        // The jump is an arc of jumpHeight over jumpDuration seconds.
        if (jumpTimer > 0f)
        {
            jumpTimer = Mathf.MoveTowards(jumpTimer, 0f, Time.deltaTime);
            float t = 1f - jumpTimer / jumpDuration;
            // A parabola with t running from 0 to 1. With jumpHeight 1.5 and jumpDuration 0.8,
            // after 0.4 s t is 0.5 and y is groundY + 1.5. Because the timer stops at exactly 0,
            // the last frame lands back on groundY.
            pos.y = groundY + 4f * jumpHeight * t * (1f - t);
        }

        transform.position = pos;
    }

    /// <summary>
    /// A short touch or a swipe up jumps; a swipe left or right changes the lane.
    /// </summary>
    void ReadTouch()
    {
        if (Input.GetMouseButtonDown(0))
        {
            touchStart = Input.mousePosition;
        }

        if (!Input.GetMouseButtonUp(0))
        {
            return;
        }

        var swipe = Input.mousePosition - touchStart;

        // For example, (30, 10) has length about 31.6, which is under 50, so it jumps. (-120, 40)
        // changes lane to the left. (0, -200) matches neither test and does nothing.
        if (swipe.magnitude < minSwipeDistance || swipe.y > Mathf.Abs(swipe.x))
        {
            Jump();
        }
        else if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
        {
            ChangeLane(swipe.x > 0f ? Vector3.right : Vector3.left);
        }
    }

    void Jump()
    {
        // A jump cannot start until the current one ends.
        if (jumpTimer > 0f)
        {
            return;
        }

        jumpTimer = jumpDuration;
        lastMovement = Vector3.up;
        gameManager.AddJumps(1);
        audioManager.PlayJumpSound();
    }

    void ChangeLane(Vector3 direction)
    {
        float x = targetX + direction.x;

        // The player stays inside the ground's lanes.
        if (x < groundManager.startPoint || x > groundManager.endPoint)
        {
            return;
        }

        targetX = x;
        lastMovement = direction;
        audioManager.PlayMoveSound();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isActive || isDead)
        {
            return;
        }

        var target = other.gameObject;

        if (target.CompareTag("Coin"))
        {
            gameManager.AddCoins(1);
            audioManager.PlayCoinSound();
            poolManager.UpdatePool(target, false);
            return;
        }

        if (TakePower(target.tag))
        {
            gameManager.AddPowers(1);
            audioManager.PlayPowerActivatedSound();
            poolManager.UpdatePool(target, false);
            return;
        }

        // Coins and powers are checked first; any other contact without an ObstacleController is
        // ignored.
        var obstacle = target.GetComponent<ObstacleController>();

        if (!obstacle)
        {
            return;
        }

        if (breakMode)
        {
            obstacle.Break();
        }
        else
        {
            Die();
        }
    }

    bool TakePower(string powerTag)
    {
        switch (powerTag)
        {
            case "Power - Double":
                gameManager.PowerDoubleCoins(powerTime);
                return true;
            case "Power - Bonus":
                gameManager.PowerScoreBonus(powerTime, scoreBonus);
                return true;
            case "Power - Break":
                gameManager.PowerBreakThrough(powerTime);
                return true;
            case "Power - Attract":
                gameManager.PowerAttractCoins(powerTime);
                return true;
        }

        return false;
    }

    void Die()
    {
        isDead = true;
        isActive = false;
        audioManager.PlayDeathSound();
        gameManager.GameOver();
    }

    /// <summary>
    /// Coins within attractRadius are drawn to the player until the time is up.
    /// </summary>
    public IEnumerator AttractingCoins(float time)
    {
        while (time > 0f)
        {
            // FindGameObjectsWithTag returns only active objects, so coins already taken back by
            // the pool are not pulled. Each coin moves at most attractSpeed per second.
            foreach (var coin in GameObject.FindGameObjectsWithTag("Coin"))
            {
                if (Vector3.Distance(coin.transform.position, transform.position) < attractRadius)
                {
                    coin.transform.position = Vector3.MoveTowards(coin.transform.position, transform.position, attractSpeed * Time.deltaTime);
                }
            }

            // The time counts down by frame deltas, so the loop ends on the first frame after it
            // reaches 0.
            time -= Time.deltaTime;
            yield return null;
        }

        audioManager.PlayPowerDeactivatedSound();
    }
}
