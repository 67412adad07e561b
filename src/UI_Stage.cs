/*
 * Builds the in-stage HUD from the Stage found in the scene. Once the stage is initialized, it
 * connects the champion's thumbnail, skill and combo widgets, held item, coin count, health bar,
 * damage overlay, buff icons and score to their events. Initialize runs immediately if the stage
 * is ready; otherwise it is registered on OnInitialize and unsubscribes itself after running. Buff
 * icons come from a pool of five and are tracked per Buff, so removing a buff can hide the
 * matching icon. The map slider follows stage progress every frame.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Stage : MonoBehaviour 
{
	[Header("Player")]
	[SerializeField]
	private Text goldText;
	[SerializeField]
	private Text scoreText;

	[Header("Map")]
	[SerializeField]
	private Slider mapSlider;

	[Header("Champion")]
	[SerializeField]
	private Image championImage;
	[SerializeField]
	private Image itemImage;
	[SerializeField]
	private UI_Combo ui_combo;
	[SerializeField]
	private UI_Skill ui_skillB;
	[SerializeField]
	private UI_Skill ui_skillU;

	[Header(" - Damaged")]
	[SerializeField]
	private Image damagedImage;
	[Range(0, 1)]
	[SerializeField]
	private float minHpRate;
	[Range(0, 1)]
	[SerializeField]
	private float maxDamageFade;
	[Range(0, 1)]
	[SerializeField]
	private float damageFade;
	[SerializeField]
	private float damageFadingTime;

	[Header(" - Hp")]
	[SerializeField]
	private HPBar hpBar;

	[Header(" - Buff")]
	[SerializeField]
	private Transform buffHolder;
	[SerializeField]
	private UI_Buff buffPrefab;
	private Champion champion;
	private Dictionary<Buff, UI_Buff> buffs; 

	private Stage stage;
	private GameObjectPool<UI_Buff> buffPool;

	void Awake()
	{
		stage = FindObjectOfType<Stage>();

		buffs = new Dictionary<Buff, UI_Buff>();
		// The two pool callbacks reparent icons under buffHolder without keeping world position
		// and move each one to the last sibling.
		buffPool = new GameObjectPool<UI_Buff>(buffPrefab, 5, buff=> buff.transform.SetParent(buffHolder, false), buff=> buff.transform.SetAsLastSibling());

		if (stage.isInitialized)
		{
			Initialize();
		}
		else
		{
			stage.OnInitialize += Initialize;
		}
	}

	private void Initialize()
	{
		// Initialize champion UI
		champion = stage.champion;
		championImage.sprite = SpriteStorage.GetChampionThumbNail(champion.id);
		ui_skillB.SetSkill(champion.skill_B);
		ui_skillU.SetSkill(champion.skill_U);
		ui_combo.SetCombo(champion.combo);

		Action OnUpdateItem = () =>
		{
			// The item slot's parent object is hidden whenever no item is held.
			var hasItem = champion.posionItem != null;
			itemImage.transform.parent.gameObject.SetActive(hasItem);
			if (hasItem)
			{
				itemImage.sprite = SpriteStorage.GetStoreItem(champion.posionItem.id);
			}
		};
		OnUpdateItem();
		champion.OnUpdatePosionItem += OnUpdateItem;

		// Initialize stage UI
		UpdateCoin();
		champion.OnAcquireCoin += UpdateCoin;
		champion.OnDamaged += Damaged;
		champion.OnHealed += Healed;
		hpBar.SetTarget(champion);

		foreach(Buff buff in champion.buffs)
		{
			AddBuff(buff);
		}

		champion.OnAddBuff += AddBuff;
		champion.OnRemoveBuff += RemoveBuff;

		// The score is zero-padded to eight digits, so 1234 shows as 00001234.
		scoreText.text = stage.score.ToString("D8");
		stage.OnUpdateScore += () => scoreText.text = stage.score.ToString("D8");

		stage.OnInitialize -= Initialize;
	}

	/// <summary>
	/// The overlay alpha has a base that grows as hp falls below minHpRate, plus a flash of
	/// damageFade. Example: minHpRate 0.5, maxDamageFade 0.6 and hp at 25% give attention 0.25 and
	/// a base of 0.3. The overlay flashes to 0.3 plus damageFade, then settles back to 0.3.
	/// </summary>
	private void Damaged()
	{
		float hp = (float) champion.hp / (float) champion.maxHp;
		float attention = minHpRate - hp;
		float fade;
		if(attention < 0)
		{
			fade = 0;
		}
		else
		{
			fade = Mathf.Lerp(0, maxDamageFade, attention / minHpRate);
		}

		Sequence sequence = DOTween.Sequence();
		sequence.Append(damagedImage.DOFade(fade + damageFade, damageFadingTime));
		sequence.Append(damagedImage.DOFade(fade, damageFadingTime));
	}

	/// <summary>
	/// Uses the same base alpha as Damaged but fades straight to it, with no flash.
	/// </summary>
	private void Healed()
	{
		float hp = (float) champion.hp / (float) champion.maxHp;
		float attention = minHpRate - hp;
		float fade;
		if (attention < 0)
		{
			fade = 0;
		}
		else
		{
			fade = Mathf.Lerp(0, maxDamageFade, attention / minHpRate);
		}

		damagedImage.DOFade(fade, damageFadingTime);
	}

	void Update()
	{
		mapSlider.value = stage.progress;
	}

	private void UpdateCoin()
	{
		goldText.text = stage.gold.ToString();
	}

	private void AddBuff(Buff buff)
	{
		UI_Buff ui_buff = buffPool.GetPooledObject();
		ui_buff.SetBuff(buff);
		// Each Buff can be shown only once; Dictionary.Add throws if the same buff is added again.
		buffs.Add(buff, ui_buff);
	}

	private void RemoveBuff(Buff buff)
	{
		// Icons go back to the pool by being deactivated. The indexer throws if this buff was
		// never added.
		UI_Buff ui_buff = buffs[buff];
		buffs.Remove(buff);
		ui_buff.gameObject.SetActive(false);
	}
}
