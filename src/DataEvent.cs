using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/DataEvent")]
public class DataEvent : ScriptableObject
{
    public UnityAction<Data> onEventRaised;

    public void OnHealthChange(Data data)
    {
        // Throws if nothing has subscribed, since the invocation has no null check.
        onEventRaised.Invoke(data);
    }
}
