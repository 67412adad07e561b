/*
 * Emits a pooled dust effect at this object's position every dustInterval seconds for as long as
 * the coroutine runs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Animations;

public class Dusting_JX_U : MonoBehaviour
{
	[Header("Dust")] [SerializeField] EffectAnimator dustPrefab;
	[SerializeField] float dustInterval = 0.1f;

	void Start()
	{
		StartCoroutine(Dusting());
	}

	System.Collections.IEnumerator Dusting()
	{
		while (true)
		{
			var dust = PoolingSystem.GetPooledObject<EffectAnimator>(dustPrefab);
			dust.transform.position = transform.position;
			dust.Play();
			yield return new WaitForSeconds(dustInterval);
		}
	}
}
