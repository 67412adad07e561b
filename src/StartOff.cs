/*
 * Deactivates its own GameObject in Awake, so the object starts hidden.
 */
using UnityEngine;

public class StartOff : MonoBehaviour
{
    void Awake()
    {
        gameObject.SetActive(false);
    }
}
