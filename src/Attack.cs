/*
 * Carries one hit's damage, its owning Character and optional hit and kill callbacks, and lazily
 * builds two shared physics layer masks.
 */
using UnityEngine;

using Debug = UnityEngine.Debug;

public struct Attack
{
	public int damage;
	public Character owner {get; private set;}
	
	static int HitableLayerMask_ = -1;
	public static int HitableLayerMask
	{ 
		get 
		{
			// -1 marks a mask not yet built. For example, layers 8 and 9 give (1<<8)|(1<<9) = 768,
			// because << binds tighter than |.
			if (HitableLayerMask_ == -1)
			{
				HitableLayerMask_ = 1 << LayerMask.NameToLayer("Hitable Object") | 1 << LayerMask.NameToLayer("Hitable Champion");
			}

			return HitableLayerMask_;
		} 
	}

	static int AttackLayerMask_ = -1;
	public static int AttackLayerMask
	{ 
		get 
		{
			if (AttackLayerMask_ == -1)
			{
				AttackLayerMask_ = 1 << LayerMask.NameToLayer("Attack");
			}

			return AttackLayerMask_;
		} 
	}
	public System.Action<IHitableObject> OnHit;

	public System.Action<IHitableObject> OnKill;
	public Attack(int damage, Character owner,
	System.Action<IHitableObject> OnHit = null,
	System.Action<IHitableObject> OnKill = null)
	{
		this.damage = damage;
		this.owner = owner;

		this.OnHit = OnHit;
		this.OnKill = OnKill;
	}
}
