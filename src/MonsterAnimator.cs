/*
 * Extends CharacterAnimator with optional skin swapping, where exactly one child object is active
 * per skin id. A useMove flag turns movement calls into no-ops and limits which states Attack may
 * start from.
 */
using System.Collections.Generic;
using UnityEngine;

using Sirenix.OdinInspector;
using Sirenix.Serialization;

public class MonsterAnimator : CharacterAnimator
{
	[SerializeField]
	bool useSkin;
	[ShowIf("useSkin", true)]
	[SerializeField]
	Dictionary<string, GameObject> skins;

	[SerializeField]
	bool useMove = true;
	
	public void SetSkin(string skinId)
	{
		foreach(var skin in skins)
		{
			skin.Value.gameObject.SetActive(skin.Key == skinId);
			if (skin.Key == skinId)
				animator = skin.Value.GetComponent<Animator>();
		}

		// An unknown skinId deactivates every skin, and then the dictionary indexer throws.
		Awake ();
		animator = skins [skinId].GetComponent<Animator> ();
	}

	public override void Stop()
	{
		if (!useMove)
		{
			return;
		}
		base.Stop();
	}

	public override void Move()
	{
		if (!useMove)
		{
			return;
		}
		base.Move();
	}

	public override void Attack()
    {
		if(!useMove)
		{
			Try("Attack", new string[]{"Idle"});
		}
		else
		{
			Try("Attack", new string[]{"Idle", "Move"});
		}
    }
}
