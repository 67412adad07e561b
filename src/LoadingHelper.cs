/*
 * Shows a random translated help line on Awake. Reset grabs the Text on the same object and fills
 * it in.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class LoadingHelper : MonoBehaviour
{
    [SerializeField]
    private Text text;
    const int helperCount = 5;

    void Reset()
    {
        this.text = this.GetComponent<Text>();
        this.Awake();
    }

    [Button(ButtonSizes.Small)]
    public void Awake()
    {
        // Integer Random.Range excludes its maximum, so the keys run from help_1 to help_5.
        this.text.text = Translator.GetText("help_" + Random.Range(1, helperCount + 1));
    }
}
