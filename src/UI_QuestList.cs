/*
 * Shows the quest list panel, which Float fills with the main quest alone. Float unhooks itself
 * from the quests shown before, hides and forgets their rows, then takes a pooled row for the main
 * quest and hooks Float to that quest's OnClear, so clearing it rebuilds the list. The detail
 * panel opens for the same quest without playing its speech.
 */
using System.Collections.Generic;

using UnityEngine;

public class UI_QuestList : MonoBehaviour
{
	[SerializeField]
	FloatingUI panel;

	[SerializeField]
	Transform holder;

	[SerializeField]
	UI_Quest questTemplate;

	[SerializeField]
	UI_Quest_Detail detailPanel;

	[SerializeField]
	SpeechDialog speechDialog;

	GameObjectPool<UI_Quest> questPool;

	List<UI_Quest> questUIs;

	void Awake()
	{
		questUIs = new List<UI_Quest>();
		questPool = new GameObjectPool<UI_Quest>(questTemplate, 5,
			instance =>
			{
				instance.transform.SetParent(holder, false);
				instance.gameObject.SetActive(false);
			},
			instance =>
			{
				questUIs.Add(instance);
			});

		// The template is hidden so that it never shows up as a row itself.
		questTemplate.gameObject.SetActive(false);
	}

	public void Float()
	{
		// Handlers are removed before the rows are forgotten; otherwise old quests would keep
		// calling Float after their rows were gone.
		foreach (var questUI in questUIs)
			questUI.quest.OnClear -= Float;
		panel.Float();

		questUIs.ForEach(ui => ui.gameObject.SetActive(false));
		questUIs.Clear();

		// 메인퀘스트 생성
		var quest = QuestManager.instance.mainQuest;
		AddQuest(quest);
		detailPanel.Float(quest, false);
	}

	new void OnDestroy()
	{
		foreach (var questUI in questUIs)
			questUI.quest.OnClear -= Float;
	}

	void AddQuest(Quest quest)
	{
		var newQuestUI = questPool.GetPooledObject();
		newQuestUI.SetQuest(quest);

		quest.OnClear += Float;
	}
}
