/*
 * Turns clicks near the cat into bubbles and lets released bubbles catch spiders. Left click uses
 * a random primary type and right click a random secondary type, each with its own cooldown. Each
 * bubble is spawned at the cursor with a cloned Bubble asset. It is grown, given its empty
 * lifespan and tracked until it explodes. Each frame, every released bubble tests a circle for a
 * collider tagged as an enemy. A bubble that is not full snaps to that spider, parents it and adds
 * score. Once MaxSpidersToCatch is reached, it switches to its filled lifespan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleSystem : MonoBehaviour
{
    [Header("Controllers")]
    [SerializeField] private LayerMask _castLayerMask;
    [SerializeField] private float _enemyCastRadius = 0.5f;
    [SerializeField] private string _enemyTag;
    [SerializeField] private BubbleController _bubblePrefab;
    [SerializeField] private Camera _mainCamera;
    [SerializeField] private List<Bubble> _primaryBubbles = new List<Bubble>();
    [SerializeField] private List<Bubble> _secondaryBubbles = new List<Bubble>();
    [SerializeField] float primaryRadius = 2f;
    [SerializeField] float secondaryRadius = 1f;
    System.Random _rand = new System.Random();

    [Header("Cooldown")]
    [SerializeField] float primaryActionCooldown = 0.25f;
    [SerializeField] protected float secondaryActionCooldown = 0.25f;
    [HideInInspector] private bool canSpawnPrimary = true;
    [HideInInspector] private bool canSpawnSecondary = true;

    [Header("Spawn Settings")]
    [SerializeField] private Transform catTrans;

    /// <summary>
    /// Only live spawned bubbles are listed; OnBubbleExplode removes them, and destroyed entries
    /// are skipped below.
    /// </summary>
    List<BubbleController> _bubbleControllers;

    // Start is called before the first frame update
    void Start()
    {
        _bubbleControllers = new List<BubbleController>();
        if (_mainCamera == null)
        {
            _mainCamera = Camera.main;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.InGame == false)
        {
            return;
        }
        // Else-if allows one action per frame; the left button wins if both are pressed.
        if (Input.GetMouseButtonDown(0))
        {
            MainAction();
        }
        else if (Input.GetMouseButtonDown(1))
        {
            SecondaryAction();
        }


        foreach (var bubbleContr in _bubbleControllers)
        {
            if (!bubbleContr)
            {
                continue;
            }
            else if (bubbleContr.Released == false)
            {
                continue;
            }
            // OverlapCircle reports one collider. If it is a non-enemy on the mask, nothing is
            // caught this frame.
            Collider2D enemy = Physics2D.OverlapCircle(bubbleContr.transform.position, _enemyCastRadius, _castLayerMask.value);
            if (enemy != null)
            {
                if (enemy.tag == _enemyTag)
                {
                    if (bubbleContr.IsFilled == false)
                    {
                        CatchSpider(bubbleContr.transform, enemy.transform);
                        bubbleContr.CaughtSpiders++;
                        // With MaxSpidersToCatch 2, the first catch makes the count 1 and the
                        // second makes it 2, which fills the bubble.
                        if (bubbleContr.CaughtSpiders >= bubbleContr.Bubble.MaxSpidersToCatch)
                        {
                            // Must run before FillBubble, since it only acts while the bubble is
                            // not yet filled.
                            bubbleContr.StartFilledBubbleDestroy();
                            bubbleContr.FillBubble();
                        }
                    }
                }
            }
        }
    }

    private void MainAction()
    {
        // The allowed range is the radius plus 10 units, measured in 3D from the cursor's world
        // point to the cat, e.g. 12 for the primary action.
        if (Vector3.Distance(_mainCamera.ScreenToWorldPoint(Input.mousePosition), catTrans.position) > primaryRadius + 10f)
        {
            return;
        }

        var bubbleIndex = _rand.Next(_primaryBubbles.Count);        
        if (canSpawnPrimary)
        {            
            // The cooldown starts before spawning, so flags block clicks for primaryActionCooldown
            // seconds.
            StartCoroutine(PrimaryCooldownCoroutine());
            SpawnBubble(_primaryBubbles[bubbleIndex]);
        }
    }

    private void SecondaryAction()
    {
        if (Vector3.Distance(_mainCamera.ScreenToWorldPoint(Input.mousePosition), catTrans.position) > secondaryRadius + 10f)
        {
            return;
        }

        var bubbleIndex = _rand.Next(_secondaryBubbles.Count);        
        if (canSpawnSecondary)
        {            
            StartCoroutine(SecondaryCooldownCoroutine());
            SpawnBubble(_secondaryBubbles[bubbleIndex]);
        }
    }

    private void SpawnBubble(Bubble bubble)
    {
        var mousePos = Input.mousePosition;
        // Sets the depth to the camera's distance from the z = 0 plane, so the cursor maps onto
        // that plane; a camera at z -10 gives 10.
        mousePos.z = -_mainCamera.transform.position.z;
        Vector3 worldPos = _mainCamera.ScreenToWorldPoint(mousePos);
        if (!_bubblePrefab)
        {
            throw new NullReferenceException("Bubble prefab is null");
        }

        BubbleController bubbleController = Instantiate(_bubblePrefab, worldPos, Quaternion.identity);
        // Instantiate copies the asset, so the speed change below does not alter the shared
        // Bubble.
        bubbleController.SetBubble(Instantiate(bubble));
        // Each bubble's speed varies by up to ±10%.
        bubbleController.Bubble.Speed *= UnityEngine.Random.Range(0.9f, 1.1f);
        // Runs on the bubble's own controller, so it stops when that bubble is destroyed.
        bubbleController.StartCoroutine(BlowUpBubble(bubbleController));
        // The empty timer starts at spawn, so growth time counts toward EmptyLifespan.
        bubbleController.StartEmptyBubbleDestroy();
        bubbleController.OnBubbleExplode.AddListener(OnBubbleExplode);
        _bubbleControllers.Add(bubbleController);
    }

    private void OnBubbleExplode(BubbleController bubbleController)
    {
        _bubbleControllers.Remove(bubbleController);
    }

    private void CatchSpider(Transform bubble, Transform spider)
    {
        // The bubble jumps to the spider, and parenting makes the spider rise with it.
        bubble.transform.position = spider.transform.position;
        spider.transform.SetParent(bubble);
        spider.GetComponent<Spider>().CatchSpider();
        UIManager.Instance.IncreaseScore(10);
    }

    private IEnumerator BlowUpBubble(BubbleController bubbleContr)
    {
        // With BlowUpTime -1 the bubble is released at once and Size is not applied.
        if (bubbleContr.Bubble.BlowUpTime > -1)
        {
            float lerpDuration = bubbleContr.Bubble.BlowUpTime;
            Vector2 startValue = Vector2.zero;
            // The end scale is the prefab's scale times Size, e.g. 1 × 1.5 gives 1.5.
            Vector3 endValue = bubbleContr.transform.localScale * bubbleContr.Bubble.Size;

            float timeElapsed = 0;

            bubbleContr.transform.localScale = Vector3.zero;

            while (timeElapsed < lerpDuration)
            {
                // t is elapsed divided by duration; after 0.5 s of a 1 s growth the scale is half
                // of endValue.
                bubbleContr.transform.localScale = Vector3.Lerp(startValue, endValue, timeElapsed / lerpDuration);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
            // Snaps to the exact end, since the last loop step has t below 1.
            bubbleContr.transform.localScale = endValue;
        }
        // Released gates both rising in BubbleController and catching in Update.
        bubbleContr.Released = true;
    }

    IEnumerator PrimaryCooldownCoroutine()
    {
        canSpawnPrimary = false;
        // Scaled wait, unlike the bubble lifespans' realtime wait.
        yield return new WaitForSeconds(primaryActionCooldown);
        canSpawnPrimary = true;
    }

    IEnumerator SecondaryCooldownCoroutine()
    {
        canSpawnSecondary = false;
        yield return new WaitForSeconds(secondaryActionCooldown);
        canSpawnSecondary = true;
    }
}
