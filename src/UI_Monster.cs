/*
 * Shows a jungle monster's thumbnail and health bar once a monster is set, and hides itself when
 * that monster raises OnDead.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Monster : MonoBehaviour
{
	[SerializeField]
	private Image monsterImage;
	[SerializeField]
	private HPBar hpBar;

	private JungleMonster monster;

	public void SetMonster(JungleMonster monster)
	{
		this.monster = monster;
		gameObject.SetActive(true);
		monsterImage.sprite = SpriteStorage.GetMonsterThumbNail(monster.id);
		hpBar.SetTarget(monster);

		monster.OnDead += Dead;
	}

	private void Dead()
	{
		gameObject.SetActive(false);
	}
}
