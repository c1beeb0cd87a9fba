using UnityEngine;

public class Destroyer : MonoBehaviour
{
    [SerializeField] private float _lifeTime = 1f;

    // Start is called before the first frame update
    void Start()
    {
        // Removes this object _lifeTime seconds after its first frame.
        Destroy(gameObject, _lifeTime);
    }
}
