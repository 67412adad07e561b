/*
 * Keeps a single main quest, saves it through FileManager under the "QUEST" key, and moves to the
 * quest's nextQuestId each time it clears. Initialize loads saved data if any exists, or else
 * starts at quest 101. ChangeQuest moves the Save and OnClear handlers to the new quest, raises
 * OnNewQuest except while loading, and saves. Load has to create the quest before FromSaveData can
 * restore its progress onto it.
 */
using System;


using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class QuestManager : SingletonComponent<QuestManager>
{
    private const int START_QUEST_ID = 101;

    new void Update()
    {
        // Pressing backslash calls BugClear on the current main quest.
        if (Input.GetKeyDown(KeyCode.Backslash))
            mainQuest.BugClear();
    }

    private const string QUEST = nameof(QUEST);

    new public static event Action OnNewQuest;
    public Quest mainQuest { get; private set; }

    protected override void Initialize()
    {
        if (FileManager.ExistData())
            Load();
        else
            ChangeQuest(START_QUEST_ID);
    }

    private void Save()
    {
        var json = new JSONObject();
        json["save data"] = mainQuest.ToSaveData();
        json["quest id"] = new JSONObject(mainQuest.id);
        FileManager.SaveData(QUEST, json);
    }

    private void Load()
    {
        var json = FileManager.LoadData(QUEST);

        var id = (int)json["quest id"].i;
        var saveData = json["save data"];

        ChangeQuest(id, true);
        mainQuest.FromSaveData(saveData);
    }

    private void ChangeQuest(int questId, bool isInitialize = false)
    {
        // The old quest is unhooked so that its later progress or clear events no longer save or
        // chain into another quest.
        if (mainQuest != null)
        {
            mainQuest.OnUpdateProgress -= Save;
            mainQuest.OnClear -= OnClear;
        }

        mainQuest = Quest.Generate(questId);
		mainQuest.OnUpdateProgress += Save;

		mainQuest.OnClear += OnClear;
		if (!isInitialize && OnNewQuest != null)
			OnNewQuest();

		Save();
    }

    private void OnClear()
    {
		// The analytics event name is the prefix plus the id, e.g. "QUEST] 101", and it carries
		// the play time in minutes.
		var eventName = "QUEST] " + mainQuest.id;
		
		var map = new Dictionary<string, object>();
		map.Add("play time", Player.instance.GetElapsedTimeAsMinute());
		
		Analytics.CustomEvent(eventName, map);

        AudioManager.PlaySound("bling");
        // ChangeQuest raises OnNewQuest and saves the next quest, so a clear is persisted right
        // away.
        ChangeQuest(mainQuest.nextQuestId);
    }
}
