using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of id on the Text of this object, and again whenever the language changes.
/// </summary>
[RequireComponent(typeof(Text))]
public class TransText : MonoBehaviour
{
    [SerializeField]
    private string id;
    private Text text_;

    private Text text
    {
        get
        {
            if (text_ == null)
            {
                text_ = GetComponent<Text>();
                if (text_ == null) text_ = gameObject.AddComponent<Text>();
            }
            return text_;
        }
    }

    public void SetId(string id)
    {
        this.id = id;
        UpdateText();
    }

    private void OnEnable()
    {
        Translator.OnUpdateLangauge += UpdateText;
        UpdateText();
    }

    private void OnDisable()
    {
        Translator.OnUpdateLangauge -= UpdateText;
    }

    private void UpdateText()
    {
        if (string.IsNullOrEmpty(id)) return;
        text.text = Translator.GetText(id);
    }
}
