/*
 * Shows live quest status in a UI Text every frame. A quest calls Initialize with a state function
 * and a string getter. Update maps state -1 to the fail text, 0 to the getter's text and 1 to the
 * success text, and throws on any other value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InGameQuestChecker : StaticPrefab<InGameQuestChecker> {
    [SerializeField]
    private Text text;
    private bool isClear;
    private Func<string> strGetter;
    private Func<int> stateChecker;

    public void Initialize(Func<int> stateChecker, Func<string> strGetter) {
        this.stateChecker = stateChecker;
        this.strGetter = strGetter;
    }

    void Update() {
        int state = stateChecker();
        if (state == -1) {
            text.text = Translator.GetText("quest_fail");
        } else if (state == 0) {
            text.text = strGetter();
        } else if (state == 1) {
            text.text = Translator.GetText("quest_success");
        } else {
            throw new Exception("State : " + state);
        }
    }
}
