/*
 * Wraps Unity Ads in a singleton. Ad readiness is polled every frame into canShow and announced
 * through OnUpdateShowable. Show checks readiness once more, then plays an ad and passes its
 * result to the caller's callbacks.
 */
using UnityEngine.Advertisements;

using System;

public class AdManager : SingletonComponent<AdManager>
{
    public static bool CanShow() => instance.canShow;
    public bool canShow { get; private set; }

    public event Action OnUpdateShowable;

    /// <summary>
    /// An empty place makes Show_ use the default placement overload.
    /// </summary>
    public static void Show(Action OnSuccess, Action OnFail = null) => Show(String.Empty, OnSuccess, OnFail);
    public static void Show(string place, Action OnSuccess, Action OnFail = null) =>
        instance.Show_(place, OnSuccess, OnFail);
    private void Show_ (string place, Action OnSuccess, Action OnFail = null)
    {
        UpdateShowable();
        // If no ad is ready, nothing is shown and no callback runs.
        if (!canShow) return;

        var option = new ShowOptions();
        // OnSuccess is passed twice, so a skipped ad also counts as success.
        option.resultCallback = CreateAdCallBackHandler(OnSuccess, OnSuccess, OnFail);
        if (place == String.Empty) Advertisement.Show(option);
        else Advertisement.Show(place, option);
    }

    private void UpdateShowable()
    {
        canShow = Advertisement.IsReady();
        OnUpdateShowable?.Invoke();
    }

    void Update() => UpdateShowable();

    private Action<ShowResult> CreateAdCallBackHandler(Action OnSuccess, Action OnSkipped = null, Action OnFailed = null)
    {
        // A missing failure callback becomes a no-op, so a failed result never invokes null.
        OnFailed = OnFailed ?? (() => { });

        return (result) =>
        {
        switch (result)
            {
                case ShowResult.Finished: OnSuccess(); break;
                case ShowResult.Skipped: OnSkipped(); break;
                case ShowResult.Failed: OnFailed(); break;
            }
        };
    }
}
