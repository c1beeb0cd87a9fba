/*
 * Scrolls each background against camera motion for a parallax effect.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour
{
    [SerializeField] private float _smoothing = 1f;
    [SerializeField] private Transform[] _backgrounds;
    [SerializeField] private float[] _parallaxScales;

    private Vector3 previousCameraPosition;

    private void Start()
    {
        previousCameraPosition = Camera.main.transform.position;
        if (_parallaxScales.Length != _backgrounds.Length)
        {
            _parallaxScales = new float[_backgrounds.Length];
            for (int i = 0; i < _backgrounds.Length; i++)
            {
                // With three backgrounds, the default scales are 1/3, 2/3 and 1.
                _parallaxScales[i] = (float)(i + 1) / _backgrounds.Length;
            }
        }
    }

    private void Update()
    {
        Vector3 cameraCurrentPos = Camera.main.transform.position;

        for (int i = 0; i < _backgrounds.Length; i++)
        {
            // The camera's movement since last frame, reversed and scaled per layer.
            Vector3 difference = (previousCameraPosition - cameraCurrentPos) * _parallaxScales[i];
            Vector3 newPos = new Vector3(_backgrounds[i].position.x + difference.x, _backgrounds[i].position.y + difference.y, _backgrounds[i].position.z);
            // Only part of the offset is applied per frame: smoothing × deltaTime of it.
            _backgrounds[i].position = Vector3.Lerp(_backgrounds[i].position, newPos, _smoothing * Time.deltaTime);
        }
        previousCameraPosition = cameraCurrentPos;
    }
}
