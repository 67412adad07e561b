/*
 * Marks one navigation entry as current by making its button unclickable, and clickable again when
 * off.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavUIElement : MonoBehaviour
{
    [SerializeField] private Button button;
    public void On()
    {
        button.interactable = false;
    }
    public void Off()
    {
        button.interactable = true;
    }
}
