/*
 * On Awake, gives the sibling SpriteRenderer one sprite picked from sprites by the Random
 * extension.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
public class RandomSprite : MonoBehaviour
{
    [SerializeField] private Sprite[] sprites;

    private void Awake()
    {
        GetComponent<SpriteRenderer>().sprite = sprites.Random();
    }
}
