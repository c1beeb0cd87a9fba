/*
 * Drives one spawned bubble. It shows its Bubble's sprite and rises at Speed once Released, but
 * only while the game is running. After a lifespan timer it raises OnBubbleExplode, spawns
 * particles and destroys itself. Only one explode timer runs at a time, so
 * StartFilledBubbleDestroy replaces the empty timer started at spawn. SetBubble must run before
 * Start and Update, because both read Bubble.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BubbleController : MonoBehaviour
{    
    [HideInInspector]
    public Bubble Bubble;
    [SerializeField] private ParticleSystem _explosionParticlePrefab;

    [HideInInspector]
    public int CaughtSpiders = 0;
    [HideInInspector]
    public bool Released = false;

    readonly public UnityEvent<BubbleController> OnBubbleExplode = new UnityEvent<BubbleController>();
    private Coroutine _explodeBubbleCoroutine;
    
    private bool _isFilled;

    public void SetBubble(Bubble bubble)
    {
        this.Bubble = bubble;
    }

    public bool IsFilled => _isFilled;
    public void FillBubble() => _isFilled = true;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<SpriteRenderer>().sprite = Bubble.Sprite;
    }

    public void StartEmptyBubbleDestroy()
    {
        StopExplodeCoroutine();        
        _explodeBubbleCoroutine = StartCoroutine(ExplodeBubbleIEnum(Bubble.EmptyLifespan));
    }

    public void StartFilledBubbleDestroy()
    {
        // Only the first fill restarts the timer. Callers must invoke this before FillBubble, or
        // the filled timer never starts.
        if (!_isFilled)
        {
            StopExplodeCoroutine();
            _explodeBubbleCoroutine = StartCoroutine(ExplodeBubbleIEnum(Bubble.FilledLifespan));
        }
    }

    private void StopExplodeCoroutine()
    {
        if (_explodeBubbleCoroutine != null)
        {
            StopCoroutine(_explodeBubbleCoroutine);
            _explodeBubbleCoroutine = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.InGame == false)
        {
            return;
        }
        if (Bubble == null)
        {
            throw new System.NullReferenceException("Bubble is null!");
        }
        if (Released == false)
        {
            return; 
        }
        transform.position += Vector3.up * (Bubble.Speed * Time.deltaTime);
    }

    private void ExplosionParticle()
    {
        Instantiate(_explosionParticlePrefab, transform.position, Quaternion.identity);
    }

    private IEnumerator ExplodeBubbleIEnum(float explodeTime)
    {
        // Realtime wait, so lifespans ignore Time.timeScale.
        yield return new WaitForSecondsRealtime(explodeTime);
        // Raised before Destroy so listeners can drop this controller from their lists.
        OnBubbleExplode?.Invoke(this);
        ExplosionParticle();
        Destroy(gameObject);
    }
}
