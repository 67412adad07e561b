/*
 * Each frame, moves this object to the target's position on the enabled axes, with other axes and
 * z at zero, then adds interval.
 */
using UnityEngine;

public class Chaser : MonoBehaviour 
{
	public bool useX;
	public bool useY;

	public Vector3 interval;
	public Transform target;

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	void Update () 
	{
		if(target == null)
		{
			return;
		}

		transform.position = new Vector3(useX ? target.position.x : 0, useY ? target.position.y : 0);
		transform.position += interval;
	}
}
