/*
 * Sways a bush when something enters its trigger: it tips to a random angle, swings back past zero
 * by bound times that angle, then settles at zero, ignoring new touches while a sway plays.
 */
using UnityEngine;
using DG.Tweening;

public class Bush : MonoBehaviour
{
    [SerializeField] private float movingSpeed;
    [SerializeField] private float minAngle;
    [SerializeField] private float maxAngle;
    [Range(0,1)]
    [SerializeField] private float bound;

    private Sequence moving;
    private float xAngle;

    private void Awake()
    {
        xAngle = transform.localRotation.eulerAngles.x;
        GetComponent<SpriteRenderer>().sprite = SpriteStorage.GetRandomBush();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (moving != null && moving.IsPlaying())
            return;

        // Positive when the collider is left of the bush; from the right the angle is negated, so
        // the tilt direction follows the side of entry.
        float dir = (transform.position - collision.transform.position).x;
        float angle = Random.Range(minAngle, maxAngle);

        if (dir < 0)
            angle = -angle;

        moving = DOTween.Sequence();
        // Example with angle 20 and bound 0.3: the bush turns to 20, then -6, then 0, over 1, 1.3
        // and 0.7 times movingSpeed.
        moving.Append(transform.DORotate(
            new Vector3(xAngle, angle), 
            movingSpeed
            ));
        moving.Append(transform.DORotate(
            new Vector3(xAngle, angle * -bound), 
            movingSpeed * (1+bound)
            ));
        moving.Append(transform.DORotate(
            new Vector3(xAngle, 0),
            (1f - bound) * movingSpeed
            ));
    }
}
