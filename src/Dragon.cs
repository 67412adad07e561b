/*
 * A jungle boss whose skin and bullets follow the stage tier and whose AI tries skills in a fixed
 * priority list that grows with tier. Start picks the skin by tier and, for the water skin, swaps
 * the bullet prefab on every child Shooter, using the large and small shooters to pick sized
 * variants. Flying sounds are muted at Start and switched on at the first AI tick, so they only
 * play once the fight begins.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class Dragon : JungleMonster
{
	[SerializeField] Skill_Dragon_B skillB;
	[SerializeField] Skill skillC;
	[SerializeField] Skill_Shoot skillD;
	[SerializeField] Skill_Repeat skillE;
	[SerializeField] Skill_Multy skillF;
	[SerializeField] Skill_Multy skillF2;

	[SerializeField] Dictionary<Tier, string> skinNames;
	[SerializeField] Shooter large;
	[SerializeField] Shooter small;
	[SerializeField] Bullet waterBullet;
	[SerializeField] Bullet waterBulletLarge;
	[SerializeField] Bullet waterBulletSmall;
	[Header("Flying")] PlaySoundOnce[] flyingSounds;

	bool aiInit;
	
	protected override void Start()
	{
		base.Start();

		// Dictionary lookup throws if skinNames has no entry for the current tier.
		var skinName = skinNames[tier];
		((MonsterAnimator)animator).SetSkin(skinName);
		if (skinName == "water") {
			// 물드래곤 이펙트 부착
			var shooters = GetComponentsInChildren<Shooter>();
			// Shooters other than large and small all get the plain water bullet.
			foreach (var shooter in shooters) {
				if (shooter == large) {
					shooter.bulletPrefab = waterBulletLarge;
				} else if (shooter == small) {
					shooter.bulletPrefab = waterBulletSmall;
				} else {
					shooter.bulletPrefab = waterBullet;
				}
			}
		}

		flyingSounds = GetComponentsInChildren<PlaySoundOnce>();
		flyingSounds.ForEach(s => s.isEnabled = false);
	}

	/// <summary>
	/// Priority order: B, then from Gold C, D and F2, then from Diamond F and E; when nothing
	/// fires, basic attack A runs.
	/// </summary>
	protected override void AI()
	{
		// Runs once, on the first AI call after StartBattle.
		if (!aiInit) {
			flyingSounds.ForEach(s => s.isEnabled = true);
			aiInit = true;
		}

		// B
		if (ActiveSkill(skillB)) {
			return;
		}

		// Below Gold (the Super band), only B is tried before A.
		if (tier < Tier.Gold) {
			SkillA();
			return;
		}
		// 여기부터 슈퍼

		if (ActiveSkill(skillC)) {
			return;
		}

		if (ActiveSkill(skillD)) {
			return;
		}

		if (ActiveSkill(skillF2)) {
			return;
		}

		// The Super band (Gold, Platinum) stops here. Mega (Diamond and up) also gets F and E.
		if (tier < Tier.Diamond) {
			SkillA();
			return;
		}
		// 여기부터 메가

		if (ActiveSkill(skillF)) {
			return;
		}

		if (ActiveSkill(skillE, target)) {
			return;
		}

		SkillA();
	}
}
