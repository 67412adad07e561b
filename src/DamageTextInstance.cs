/*
 * Shows one damage number: it moves to the spot, writes the value into the front and background
 * texts, tints only the front, rises movingDistance over movingDuring, then deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageTextInstance : MonoBehaviour
{
    [SerializeField] private Text text;
    [SerializeField] private Text background;
    [SerializeField] private float movingDuring = .5f;
    [SerializeField] private float movingDistance = .5f;

    public void Float(int damage, Vector3 position, Color color)
    {
        transform.position = position;
        background.text = text.text = damage.ToString();
        text.color = color;

        Tweener moving = transform.DOMoveY(transform.position.y + movingDistance, movingDuring);
        moving.OnComplete(Disable);
    }

    private void Disable()
    {
        gameObject.SetActive(false);
    }
}
