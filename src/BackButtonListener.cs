using UnityEngine;

/// <summary>
/// Made by InputManager on first registration; polls the back button every frame.
/// </summary>
public class BackButtonListener : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InputManager.OnBackButton();
        }
    }
}
