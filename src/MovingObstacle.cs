/*
 * Holds the obstacle still and weightless until a player enters a box near it, then lets physics
 * move it backward along z under gravity.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class MovingObstacle : ObstacleController
{
    private Rigidbody rb;
    private bool canMove;
    public float speed;

    public Vector3 checkAreaSize;
    public LayerMask playerLayer;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        Start();
        rb.useGravity = false;
        canMove = false;
        rb.velocity = Vector3.zero;
    }

    private void OnDisable()
    {
        // Resetting on disable means a pooled copy comes back idle and still.
        OnEnable();
    }

    private void Update()
    {
        if (!canMove)
        {
            // The box is centred half its z-size behind the obstacle, and CheckBox reads
            // checkAreaSize as half-extents.
            Vector3 checkPos = transform.position + Vector3.back * checkAreaSize.z / 2;
            bool playerCheck = Physics.CheckBox(checkPos,checkAreaSize,Quaternion.identity,playerLayer);
            if (playerCheck)
            {
                canMove = true;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!canMove)
        {
            return;
        }
        
        rb.useGravity = true;
        rb.velocity = Vector3.back * speed;
    }
}
