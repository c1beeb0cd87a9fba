/*
 * A falling spider that becomes a ground chaser. FixedUpdate runs Move only while
 * GameManager.InGame is true. The spider descends on a line drawn from its spawn point and walks
 * toward the cat after touching Ground. It freezes once CatchSpider bubbles it, and on contact it
 * hurts the cat and hops away. Subclasses set the speed fields before calling the base Start and
 * may override Move and Jump.
 */
using System.Collections;
using UnityEngine;

public class Spider : MonoBehaviour
{
    #region Params

    [SerializeField] private float _playerCastRadius = 0.5f;
    protected Rigidbody2D rb;
    [SerializeField] protected Animator animator;
    [SerializeField] protected float bounceForceX = 5f;
    [SerializeField] protected float bounceForceY = 5f;
    [SerializeField] protected float speed = 90f;
    [SerializeField] protected float groundSpeed = 1f;
    [SerializeField] protected float sizeScale = 1f;
    public Transform cat;
    [SerializeField] protected LineRenderer _lineRenderer;
    [SerializeField] private LayerMask _castLayerMask;
    [SerializeField] private string _playerTag;
    [SerializeField] protected bool isBubbled = false;
    [SerializeField] protected bool onGround = false;
    [SerializeField] protected bool inJump = false;

    #endregion

    #region MonoBehaviour

    protected void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        _lineRenderer.positionCount = 1;
        // Point 0 pins the top of the thread at the spawn position, and Move later adds point 1 at
        // the spider.
        _lineRenderer.SetPosition(0, transform.position);

        // Each spider gets its own size: sizeScale times a random factor between 0.9 and 1.1.
        transform.localScale *= sizeScale * Random.Range(0.9f, 1.1f);
    }

    #endregion

    #region Public Methods

    public void CatchSpider()
    {
        isBubbled = true;
    }

    #endregion

    #region Private Methods

    private void FixedUpdate()
    {
        if (!GameManager.InGame)
            return;

        Move();
    }

    public virtual void Move()
    {
        if (!isBubbled && !onGround && !inJump)
        {
            // Fall speed is set directly rather than left to gravity. With a 0.02 s step, speed 90
            // gives 1.8 units per second downward.
            rb.velocity = new Vector2(0f, -speed * Time.fixedDeltaTime);
            _lineRenderer.positionCount = 2;
            _lineRenderer.SetPosition(1, transform.position);
            SetAnimationTrigger("IdleState");
        }
        else if (isBubbled)
        {
            onGround = false;
            // Once kinematic with zero velocity, the body no longer reacts to gravity or forces
            // and stays where it was caught.
            rb.isKinematic = true;
            rb.velocity = Vector2.zero;
            _lineRenderer.enabled = false;
        }
        else if (onGround && !isBubbled && !inJump)
        {
            _lineRenderer.enabled = false;
            rb.position = Vector2.MoveTowards(rb.position, cat.position, groundSpeed * Time.deltaTime);
            SetAnimationTrigger("RunState");
        }

        // The player check runs in every state, but a bubbled or mid-jump spider hurts no one.
        var casts = Physics2D.OverlapCircleAll(transform.position, _playerCastRadius, _castLayerMask);

        for (var i = 0; i < casts.Length; i++)
        {
            if (!isBubbled && !inJump && casts[i] != null && casts[i].tag == _playerTag)
            {
                // Hurts once per touch: Jump sets inJump, which holds off further hits until it
                // ends.
                CatBehaviour.Instance.HurtCat();
                Jump(casts[i].transform.position);
                _lineRenderer.enabled = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("EliminationZone"))
        {
            Destroy(gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.CompareTag("Ground"))
        {
            // Only a Ground collision sets onGround. Bubbling and JumpingSpider's leap clear it.
            onGround = true;
        }
    }

    protected virtual void Jump(Vector2 playerPosition)
    {
        if (!inJump)
        {
            // The push points away from the player, so a spider at or to the right of the player
            // goes right.
            var jumpDirection = transform.position.x >= playerPosition.x ? 1f : -1f;

            rb.AddForce(new Vector2(jumpDirection * bounceForceX * Random.Range(0.5f, 1.3f), bounceForceY), ForceMode2D.Impulse);
            StartInJump();
        }
    }

    private Coroutine _jumpCoroutine;

    private void StartInJump()
    {
        // Stopping the running timer first keeps two coroutines from clearing inJump at different
        // times.
        StopInJump();
        _jumpCoroutine = StartCoroutine(InJumpIEnum());
    }

    private void StopInJump()
    {
        if (_jumpCoroutine != null)
        {
            StopCoroutine(_jumpCoroutine);
            _jumpCoroutine = null;
        }
    }

    protected IEnumerator InJumpIEnum()
    {
        SetAnimationTrigger("JumpState");
        inJump = true;
        // Waiting in real time lets the one-second jump window pass even while Time.timeScale is
        // 0.
        yield return new WaitForSecondsRealtime(1f);
        inJump = false;
        SetAnimationTrigger("IdleState");
    }

    protected void SetAnimationTrigger(string trigger)
    {
        animator.SetTrigger(trigger);
    }

    #endregion
}
