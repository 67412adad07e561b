/*
 * Shows a skill's gauge. Each gauge update tweens a local value toward the new gauge over
 * guageDuring. Every tween step recolors and fills the image and writes the percentage text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Skill : MonoBehaviour 
{
	[SerializeField]
	private Color chargedColor;
	[SerializeField]
	private Color chargingColor;
	[SerializeField]
	private Image guageImage;
	[SerializeField]
	private Text guageText;
	[SerializeField]
	private float guageDuring;
	private float guage;

	private Skill skill;

	private Tweener guaging;

	public void SetSkill(Skill skill)
	{
		this.skill = skill;
		// Subscribes and draws immediately. OnDestroy removes the subscription so the skill does
		// not call into a destroyed widget.
		skill.guage.OnUpdate += UpdateGuage;
		UpdateGuage();
	}

	private void OnDestroy()
	{
		if(skill != null)
		{
			skill.guage.OnUpdate -= UpdateGuage;
		}
	}

	private void UpdateGuage()
	{
		if(guaging != null && guaging.IsPlaying())
		{
			guaging.Kill();
		}

		guaging = DOTween.To(GetGuage, SetGuage, (float) skill.guage, guageDuring);
	}

	private float GetGuage()
	{
		return guage;
	}

	private void SetGuage(float guage)
	{
		this.guage = guage;

		guageImage.color = skill.CanActive() ? chargedColor : chargingColor;
		guageImage.fillAmount = guage;
		if (guageText != null)
		{
			// The gauge is used as a 0 to 1 fraction, so 0.456 shows "45%". The text hides when
			// the gauge is exactly full.
			guageText.text = (int)(guage * 100) + "%";
			guageText.gameObject.SetActive(guage != 1);
		}
	}
}
