/*
 * A spider that walks toward the cat faster than the base spider. When it is on the ground between
 * 4.8 and 5 units away, it leaps at the cat's position. Update refreshes the distance for Move.
 */
using UnityEngine;

public class JumpingSpider : Spider
{
    #region Params

    [SerializeField] private float distance;

    #endregion

    #region MonoBehaviour

    protected new void Start()
    {
        groundSpeed = 1.1f;
        base.Start();
    }

    private void Update()
    {
        distance = Vector2.Distance(transform.position, cat.position);
    }

    #endregion

    #region Public Methods

    public override void Move()
    {
        base.Move();
        if (onGround && !isBubbled && !inJump)
        {
            if (distance <= 5f && distance >= 4.8 && !inJump)
            {
                JumpToCat(cat.position);
                StartCoroutine(InJumpIEnum());
            }
            else
            {
                _lineRenderer.enabled = false;
                rb.position = Vector2.MoveTowards(rb.position, cat.position, groundSpeed * Time.deltaTime);
            }
        }
    }

    #endregion

    #region Private Methods

    private void JumpToCat(Vector2 catPosition)
    {
        var posToMove = (Vector2)transform.position;
        var directionVector = catPosition - posToMove;
        var directionX = directionVector.x;
        var directionY = directionVector.y;

        var gravity = Mathf.Abs(Physics2D.gravity.y);
        var flightTime = 1f;

        var velocityX = directionX / flightTime;
        // Solves the projectile equations for a one-second flight: the x speed covers the gap, and
        // the y speed adds g/2 to cancel gravity's drop. For a target 4 units right at the same
        // height with g 9.81, the velocity is (4, 4.905).
        var velocityY = directionY / flightTime + 0.5f * gravity * flightTime;

        rb.velocity = new Vector2(velocityX, velocityY);

        onGround = false;
    }

    #endregion
}
