/*
 * Channel for screen fades: FadeIn sends black and FadeOut sends clear, each with the duration and
 * a flag that tells subscribers the direction.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/FadeEvent")]
public class FadeEvent : ScriptableObject
{
    public UnityAction<Color, float, bool> OnEventRaised;

    public void FadeIn(float duration)
    {
        RaisedEvent(Color.black, duration, true);
    }

    public void FadeOut(float duration)
    {
        RaisedEvent(Color.clear, duration, false);
    }

    public void RaisedEvent(Color targetColor, float duration, bool fadeIn)
    {
        OnEventRaised?.Invoke(targetColor, duration, fadeIn);
    }
}
