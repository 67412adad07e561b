/*
 * Scrolls a background horizontally at a fraction of the camera's x position, and wraps it so the
 * strip repeats.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
	[Range(0, 1)]
	[SerializeField]
	float rate;

	[SerializeField]
	Transform backgrounds;

	[SerializeField]
	SpriteRenderer left;

	Transform target;

	float width;

	void Awake()
	{
		width = left.bounds.max.x - left.bounds.min.x;
		target = Camera.main.transform;
	}

	void FixedUpdate()
	{
		// The period is width / rate, e.g. width 10 and rate 0.5 give 20; a camera x of 25 gives
		// 5, and then an offset of -2.5.
		var pos = target.transform.position.x % (width / rate);
		pos *= -rate;
        
		backgrounds.transform.localPosition = new Vector2(pos, backgrounds.transform.localPosition.y);
	}
}
