using UnityEngine;

/// <summary>
/// A panel that floats over the screen. With useBackButtonClose, the back button closes it while
/// it is shown.
/// </summary>
public class FloatingUI : MonoBehaviour
{
    [SerializeField] protected bool useBackButtonClose;

    public virtual void Float()
    {
        gameObject.SetActive(true);

        if (useBackButtonClose)
        {
            // Removed first so floating twice does not register Close twice.
            InputManager.RemoveBackButtonEvent(Close);
            InputManager.AddBackButtonEvent(Close);
        }
    }

    public virtual void Close()
    {
        InputManager.RemoveBackButtonEvent(Close);
        gameObject.SetActive(false);
    }
}
