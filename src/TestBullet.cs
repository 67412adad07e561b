/*
 * Two inspector buttons rotate this object. Look faces the target using param as the up hint, and
 * LookReverse faces along param instead.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TestBullet : SerializedMonoBehaviour {
	[SerializeField]
	private Vector3 param;

	[SerializeField]
	private Transform target;

	[Button]
	public void Look() {
		Vector3 v = target.position - this.transform.position;
		this.transform.rotation = Quaternion.LookRotation(v, param);
	}

	[Button]
	public void LookReverse() {
		Vector3 v = target.position - this.transform.position;
		v += param;
		this.transform.rotation = Quaternion.LookRotation(param, v);
	}
}
