using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HorizontallyMovingObstacle : ObstacleController
{
    [Range(0.01f, 0.1f)]
    public float speed;

    public Vector3 checkAreaSize;
    public LayerMask playerLayer;
    public LayerMask obstacleLayer;

    private bool canMove;
    private Rigidbody rb;
    private Collider ownCollider;

    private GroundManager groundManager;

    private void Start()
    {
        groundManager = GroundManager.instance;
        ownCollider = GetComponent<Collider>();
        rb = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        // Unity runs OnEnable before Start, so the references are fetched here too; a pooled
        // obstacle is also reset to idle each time it is re-enabled.
        Start();
        rb.useGravity = false;
        canMove = false;
    }

    private void Update()
    {
        // canMove latches, so the player check and the move run only once per activation.
        if (canMove) return;

        // CheckBox takes half extents. The centre is pulled back by half the z size, so with z = 4
        // the box spans from 6 units behind to 2 units ahead.
        Vector3 checkPos = transform.position + Vector3.back * checkAreaSize.z / 2;
        bool playerCheck = Physics.CheckBox(checkPos, checkAreaSize, Quaternion.identity, playerLayer);
        if (playerCheck)
        {
            canMove = true;
            rb.useGravity = true;

            StartCoroutine(MoveHorizontally());
        }
    }

    private IEnumerator MoveHorizontally()
    {
        List<Vector3> possibleDirections = new List<Vector3>();
        Vector3 chosenDirection = Vector3.zero;

        var checkDirections = new Vector3[] {Vector3.right, Vector3.left};
        foreach (var dir in checkDirections)
        {
            // This ensures that when the obstacle breaks toward the X borders it will not go onto the skybox.
            float potentialXcoordinate = Mathf.Round(transform.position.x) + dir.x;
            
            // This makes sure that when we check the sides we dont hit ourselves!
            ownCollider.enabled = false;
            // Vector3.one is a half extent, so this tests a 2x2x2 box centred one lane to that
            // side.
            bool sideCheck = Physics.CheckBox(transform.position + dir, Vector3.one, Quaternion.identity, obstacleLayer);
            ownCollider.enabled = true;
            
            // Track bounds are inclusive, measured on the rounded lane coordinate.
            if (!sideCheck && potentialXcoordinate>=groundManager.startPoint && potentialXcoordinate<=groundManager.endPoint)
            {
                possibleDirections.Add(dir);
            }
        }
        
        // If neither side is free, the direction stays zero, the loop is skipped and only the snap
        // runs.
        if (possibleDirections.Count > 0)
        {
            int index = Random.Range(0, possibleDirections.Count);
            chosenDirection = possibleDirections[index];
        }

        // The loop checker distance needs to be stopped a bit before the target, since the move value is big, it overshoots.
        // Therefore use a margin.
        float distance = Vector3.Distance(transform.position, transform.position + chosenDirection);
        var end = transform.position + chosenDirection;
        // speed is a distance per frame, not per second, so one lane takes 10 to 100 frames.
        while (distance > 0.25f)
        {
            transform.position = Vector3.MoveTowards(transform.position, end, speed);
            distance = Vector3.Distance(transform.position, end);
            yield return null;
        }

        // To fix the position at the end of the movement, there might be float errors;
        SnapObjectXPosition();
    }

    private void SnapObjectXPosition()
    {
        var position = transform.position;
        transform.position = new Vector3(Mathf.RoundToInt(position.x),
            position.y,
            position.z);
    }
}
