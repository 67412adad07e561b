using UnityEngine;

/// <summary>
/// Plays its clip once each time this object is enabled, on the first frame after, if isEnabled is
/// set by then. Waiting a frame lets the owner's Start mute it first.
/// </summary>
public class PlaySoundOnce : MonoBehaviour
{
    [SerializeField] private AudioClip clip;
    public bool isEnabled = true;

    private bool played;

    private void OnEnable()
    {
        played = false;
    }

    private void Update()
    {
        if (played) return;
        played = true;

        if (isEnabled)
        {
            AudioManager.PlaySound(clip);
        }
    }
}
