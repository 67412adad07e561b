/*
 * Shows a speech script one line at a time with a typewriter effect. Float stops any running
 * coroutine, stores the script and the end callback, turns on the panel, the touch area and the
 * optional skip button, and starts Playing. Playing types each line at one character per
 * textInterval. A Next call during typing shows the whole line at once, and a further Next is
 * needed to move on. After the last line it waits 0.3 seconds and calls SpeechEnd. Skip stops the
 * coroutine and ends the script at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpeechDialog : StaticComponent<SpeechDialog>
{
	[SerializeField]
	Image left;

	[SerializeField]
	Image right;

	[SerializeField]
	GameObject speechPanel;

	[SerializeField]
	Text nameText;

	[SerializeField]
	Text speechText;

	[SerializeField]
	float textInterval = 0.07f;

	[SerializeField]
	Button skipButton;

	SpeechScript script;
	Image touchArea;

	System.Collections.IEnumerator playing;
	System.Action OnEnd;

	bool next = false;

	void Awake()
	{
		touchArea = GetComponent<Image>();
		// The touch area catches raycasts only while a script is showing.
		touchArea.raycastTarget = false;
	}
	
	public static void FloatScript(string scriptId, System.Action OnEnd = null, bool skipable = false)
	{
		var script = SpeechTable.GetSpeechScript(scriptId);
		instance.Float(script, OnEnd, skipable);
	}

	public void Float(SpeechScript script, System.Action OnEnd = null, bool skipable = false)
	{
		StopAllCoroutines();

		this.script = script;
		this.OnEnd = OnEnd;
		next = false;

		skipButton.gameObject.SetActive(skipable);
		touchArea.raycastTarget = true;
		speechPanel.gameObject.SetActive(true);

		playing = Playing();
		StartCoroutine(playing);
	}

	IEnumerator Playing()
	{
		for (int i = 0; i < speeches.Length; i++)
		{
			var speech = speeches[i];
			// The speaker is the part of the id before the first underscore, e.g. "hero_sad" gives
			// "hero"; an empty id gives no name.
			var name = speech.id.Split('_')[0];
			nameText.text = name != string.Empty ? Translator.GetText(name) : string.Empty;

			right.gameObject.SetActive(false);
			left.gameObject.SetActive(false);

			// Only the left portrait is shown, using the sprite for the full id; lines with no
			// speaker show no portrait.
			if (speech.id != string.Empty)
			{
				left.gameObject.SetActive(true);
				left.sprite = SpriteStorage.GetSpeechSprite(speech.id);
			}

			speechText.text = string.Empty;

			for (int j = 0; j < speech.text.Length; j++)
			{
				// When Next arrives during typing, the full line is shown and the flag is cleared,
				// so the same press does not also pass the wait below.
				if (next)
				{
					speechText.text = speech.text;
					next = false;
					break;
				}
				yield return new WaitForSeconds(textInterval);
				speechText.text += speech.text[j];
			}

			// The finished line stays on screen until another Next arrives.
			while (!next)
				yield return new WaitForEndOfFrame();
			AudioManager.PlaySound("ui_dialog_4");
			next = false;
		}

		yield return new WaitForSeconds(0.3f);
		SpeechEnd();
	}

	public void Next()
	{
		next = true;
	}

	public void Skip()
	{
		StopCoroutine(playing);
		SpeechEnd();
	}

	public void SpeechEnd()
	{
		// The callback is cleared and the panel closed before it runs, so a later SpeechEnd cannot
		// call it twice and the callback may float the next script.
		var OnEnd = this.OnEnd;
		this.OnEnd = null;
		speechPanel.gameObject.SetActive(false);
		touchArea.raycastTarget = false;

		if(OnEnd != null)
			OnEnd();
	}

	Dictionary<string, SpeechScript.Position> positions { get { return script.positions; } }
	Speech[] speeches { get { return script.speechs; } }
}
