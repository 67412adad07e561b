/*
 * Asks whether to revive. Float fills the texts, enables the coin and ad buttons according to the
 * flags given, and stores three callbacks. Each button handler runs its callback and then closes
 * the panel, so the handlers need Float to have run first; otherwise the stored action is null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResurrectionDialog : MonoBehaviour
{
    [SerializeField] private Text titleText;
    [SerializeField] private Text contentText;
    [SerializeField] private Text goldText;
    [SerializeField] private GameObject noADText;
    [SerializeField] private Button adCoinButton;
    [SerializeField] private Button resCoinButton;
    [SerializeField] private FloatingUI panel;

    private Action OnAd;
    private Action OnCoin;
    private Action OnExit;

    public void Float(int resCount, int maxResCount, int resCoin, bool canCoinRes, bool canAdRes, Action OnAd, Action OnCoin, Action OnExit)
    {
        goldText.text = resCoin.ToString();
        var title = new TransString(Translator.GetText("ask_revive"));
        // The lambdas capture the values passed to Float, and the template reads them by the names
        // "current" and "max", for example 1 and 3.
        title.AddParam("current", () => resCount);
        title.AddParam("max", () => maxResCount);
        titleText.text = title;
        var content = new TransString(Translator.GetText("revive_count"));
        content.AddParam("max", () => maxResCount);
        contentText.text = content;

        resCoinButton.interactable = canCoinRes;
        adCoinButton.interactable = canAdRes;
        // The no-ad note is shown exactly when the ad button is disabled.
        noADText.SetActive(!canAdRes);

        this.OnAd = OnAd;
        this.OnCoin = OnCoin;
        this.OnExit = OnExit;
        panel.Float();
    }

    public void ResAsCoin()
    {
        OnCoin();
        panel.Close();
    }

    public void ResAsAd()
    {
        OnAd();
        panel.Close();
    }

    public void Exit()
    {
        OnExit();
        panel.Close();
    }
}
