/*
 * Spins the object about Z by a fixed angle each frame, so its speed depends on frame rate.
 */
using UnityEngine;
using DG.Tweening;

public class AutoRotate : MonoBehaviour
{
    [SerializeField] private float anglePerFrame;

    private void Update()
    {
        transform.Rotate(new Vector3(0, 0, anglePerFrame));
    }
}
