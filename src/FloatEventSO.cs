/*
 * Channel asset that passes a float amount to its subscribers; raising it with none subscribed
 * does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/FloatEventSO")]
public class FloatEventSO : ScriptableObject
{
    public UnityAction<float> OnEventRaised;

    public void RaisedEvent(float amount)
    {
        OnEventRaised?.Invoke(amount);
    }
}
