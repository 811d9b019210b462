/*
 * Raises its clip on the assigned AudioEvent when PlayAudioClip is called, or on enable if
 * playOnEnable is set.
 */
using UnityEngine;

public class AudioDefinition : MonoBehaviour
{
    public AudioEvent audioEvent;
    public AudioClip audioClip;
    public bool playOnEnable;

    private void OnEnable()
    {
        if (playOnEnable)
        {
            PlayAudioClip();
        }
    }

    public void PlayAudioClip()
    {
        audioEvent.RaisedEvent(audioClip);
    }
}
