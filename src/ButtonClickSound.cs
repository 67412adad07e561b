/*
 * Plays the assigned clip through AudioManager each time the sibling Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonClickSound : MonoBehaviour
{
    [SerializeField] Button button;
    [SerializeField] AudioClip clip;

    /// <summary>
    /// Fills in the button reference when the component is added in the editor.
    /// </summary>
    void Reset() => button = GetComponent<Button>();

    void Awake() => button.onClick.AddListener(() => AudioManager.PlaySound(clip));
}
