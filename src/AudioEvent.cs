using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/AudioEvent")]
public class AudioEvent : ScriptableObject
{
    public UnityAction<AudioClip> onEventRaised;

    public void RaisedEvent(AudioClip audioClip)
    {
        // Throws if nothing has subscribed, since the invocation has no null check.
        onEventRaised.Invoke(audioClip);
    }
}
