/*
 * Shows a combo counter. SetCombo subscribes to the combo's events, and Update drives the fire
 * animation, gauge fill and text visibility each frame. Two DOTween sequences handle the text fade
 * after each update and the scale pop after each increase. Each handler kills its previous
 * sequence before building a new one, so tweens do not stack.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_Combo : MonoBehaviour
{
	[SerializeField]
	private Text comboIntText;
	[SerializeField]
	private Text comboStringText;
	[SerializeField]
	private Image guageImage;
	[SerializeField]
	private Animator fireAnimaor;
	private Sequence update;
	private Sequence increase;
	private Combo combo;

	[Range(0, 1)]
	[SerializeField]
	private float fade = 0.8f;
	[SerializeField]
	private float highScale = 1.15f;
	[SerializeField]
	private float maxScale = 1.1f;
	[SerializeField]
	private float highToMax = 0.2f;
	[SerializeField]
	private float whiteDuring = 0.5f;

	public void SetCombo(Combo combo)
	{
		this.combo = combo;
		combo.OnUpdate += UpdateCombo;
		combo.OnIncrease += IncreaseCombo;
	}

	void Update()
	{
		if (combo == null)
		{
			return;
		}

		fireAnimaor.SetBool("fire", combo.IsMax());

		// The gauge shows remaining life as a fraction of refreshLife.
		guageImage.fillAmount = combo.life / combo.refreshLife;
		comboIntText.gameObject.SetActive (combo.combo != 0);
		comboStringText.gameObject.SetActive (combo.combo != 0);
	}

	private void UpdateCombo()
	{
		if (update != null)
		{
			if (update.IsPlaying() || update.IsActive())
			{
				update.Kill();
			}
		}

		update = DOTween.Sequence();

		// Example: with refreshLife 2 and highToMax 0.2, dur is 1.8, so after whiteDuring the text
		// fades out over 1.5 seconds.
		float dur = combo.refreshLife - highToMax;
		comboIntText.color = comboIntText.color.Alpha ( 1.0f );
		comboStringText.color = comboStringText.color.Alpha ( 1.0f );

		update.AppendInterval (whiteDuring);
		update.Append (comboIntText.DOFade(0,dur-0.3f));
		update.Join (comboStringText.DOFade(0,dur-0.3f));

	}

	private void IncreaseCombo()
	{
		if (increase != null)
		{
			if (increase.IsPlaying() || increase.IsActive())
			{
				increase.Kill();
			}
		}

		float dur = combo.refreshLife - highToMax;

		increase = DOTween.Sequence();
		comboIntText.text = combo.combo.ToString();
		// The number pops to highScale, eases to maxScale over highToMax, then returns to 1 over
		// the rest of refreshLife.
		comboIntText.transform.localScale = Vector3.one * highScale;
		increase.Append(comboIntText.transform.DOScale(maxScale, highToMax));
		increase.Append(comboIntText.transform.DOScale(1, dur));
	}
}
