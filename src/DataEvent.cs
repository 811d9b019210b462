/*
 * Channel asset that passes a Data instance to its subscribers; with no subscribers it does
 * nothing.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/DataEvent")]
public class DataEvent : ScriptableObject
{
    public UnityAction<Data> onEventRaised;

    public void OnHealthChange(Data data)
    {
        onEventRaised?.Invoke(data);
    }
}
