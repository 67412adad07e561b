/*
 * Inspector-configured component holding a map length, start position, platform interval and
 * parent transform for platforms.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class PlatformGenerator : SerializedMonoBehaviour
{
    [SerializeField]
    private int mapLength;
    [SerializeField]
    private Vector2 startPosition;
    [SerializeField]
    private float interval;
    [SerializeField]
    private Transform platformHolder;
    private void Generate(int mapLength)
    {
    }
}
