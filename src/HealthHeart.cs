/*
 * One floating heart icon. SetHeartImage swaps between the full and empty sprites, and each frame
 * the heart drifts around the local position it had in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthHeart : MonoBehaviour
{
    public float floatSpeed = 1f; 
    public float floatAmplitude = 10f; 

    public Sprite fullHeart;
    public Sprite emptyHeart;

    private Vector3 startPosition; 
    public Image heartImage;

    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void SetHeartImage(HeartStatus status)
    {
        switch (status)
        {
            case HeartStatus.Empty:
                heartImage.sprite = emptyHeart;
                break;
            case HeartStatus.Full:
                heartImage.sprite = fullHeart;
                break;
        }
    }

    private void Update()
    {
        AnimateFloating();
    }

    private void AnimateFloating()
    {
        // Taking the phase from the start x puts neighbouring hearts out of step. With amplitude
        // 10 the heart traces an ellipse 10 units up and down and 5 sideways.
        float offset = startPosition.x * 0.1f; 
        float newY = startPosition.y + Mathf.Sin(Time.time * floatSpeed + offset) * floatAmplitude;
        float newX = startPosition.x + Mathf.Cos(Time.time * floatSpeed + offset) * (floatAmplitude / 2f);
        transform.localPosition = new Vector3(newX, newY, startPosition.z);
    }

}
