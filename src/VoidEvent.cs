/*
 * Event channel asset with two independent delegates. Each raise method invokes its own
 * subscribers and does nothing when none are attached.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/VoidEvent")]
public class VoidEvent : ScriptableObject
{
    public UnityAction OnEventRaised;

    public UnityAction OnHeavyAttackEventRaised;

    public void RaisedEvent() // 当这个事件响应的时候，调用一个UnityAction委托运行其他的方法
    {
        OnEventRaised?.Invoke();
    }

    public void HeavyAttackRaisedEvent()
    {
        OnHeavyAttackEventRaised?.Invoke();
    }
}
