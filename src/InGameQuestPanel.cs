/*
 * Shows a quest's progress in two texts and refreshes them whenever the quest raises
 * OnUpdateProgress. SetQuest unsubscribes from the previous quest before subscribing to the new
 * one, so only one quest drives the panel. OnDestroy drops the last subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameQuestPanel : StaticPrefab<InGameQuestPanel>
{
    [SerializeField] private Text maxText;
    [SerializeField] private Text minText;

    private string condition;
    private Quest quest;
    
    public void SetQuest(Quest quest)
    {
        // A quest that can already be cleared hides the panel, but it is still wired up below.
        if (quest.CanClear())
        {
            gameObject.SetActive(false);
        }

        RemoveEvent();
        this.quest = quest;
        AddEvent();

        condition = quest.GetCondition();
        UpdateText();
    }

    private void AddEvent()
    {
        quest.OnUpdateProgress += UpdateText;
    }

    private void RemoveEvent()
    {
        if (quest == null) return;
        quest.OnUpdateProgress -= UpdateText;
    }

    private void OnDestroy()
    {
        RemoveEvent();
    }

    private void UpdateText()
    {
        if (quest.CanClear())
        {
            string successText = Translator.GetText("quest_success");

            maxText.text = successText;
            minText.text = successText;
        }
        else
        {
            // This branch also runs once from SetQuest, so setting an unfinished quest plays this
            // sound too.
            AudioManager.PlaySound("quest_each");

            // Example: condition "Kill slimes" at 3 of 10 gives minText "(3/10)" and maxText "
            // Kill slimes (3/10)". The bracketed part is passed through Fill with "white".
            var inner = ($"({quest.currentProgress}/{quest.maxProgress})").Fill("white");
            var entire = " " + condition + " " + inner;


            minText.text = inner;
            maxText.text = entire;
        }
    }
}
