/*
 * Channel asset that passes an AudioClip to its subscribers, and does nothing when there are none.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/AudioEvent")]
public class AudioEvent : ScriptableObject
{
    public UnityAction<AudioClip> onEventRaised;

    public void RaisedEvent(AudioClip audioClip)
    {
        onEventRaised?.Invoke(audioClip);
    }
}
