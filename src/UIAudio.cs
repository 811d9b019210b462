/*
 * Hands the battle-win clip to an AudioEvent when PlayBattlewinAudio is called.
 */
using UnityEngine;

public class UIAudio : MonoBehaviour
{
    [Header("事件监听")]
    public AudioEvent audioEvent;

    [Header("全局音效")]
    public AudioClip battle_win;

    public AudioClip comfirm;

    public void PlayBattlewinAudio()
    {
        audioEvent.RaisedEvent(battle_win);
    }
}
