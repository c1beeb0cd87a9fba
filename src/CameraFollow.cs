/*
 * Eases this transform toward the target plus offset each frame; Start throws if no target is set.
 */
using System;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform target;
    [SerializeField] private float smoothTime = 10f;
    [SerializeField] private Vector3 offset = new Vector3(0f, 0f, -10f);

    private void Start()
    {
        if (target == null)
        {
            throw new ArgumentNullException("Target is null!");
        }
    }

    private void Update()
    {
        // Each frame covers smoothTime × deltaTime of the gap, e.g. 10 × 0.016 ≈ 0.16; Lerp clamps
        // at 1.
        transform.position = Vector3.Lerp(transform.position, target.position + offset, smoothTime * Time.deltaTime);
    }
}
