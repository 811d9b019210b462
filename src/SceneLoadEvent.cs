/*
 * Channel that carries a scene-load request to its subscribers: the target GameSceneEvent and
 * whether the screen should fade.
 */
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "Event/SceneLoadEvent")]
public class SceneLoadEvent : ScriptableObject
{
    public UnityAction<GameSceneEvent, bool> LoadRequestEvent;  //场景加载请求事件
    public void RaiseLoadRequestEvent(GameSceneEvent SceneToGo, bool fadeScreen)
    {
        LoadRequestEvent?.Invoke(SceneToGo, fadeScreen);    //ScriptableObject事件，加载场景，并传递事件类型和是否淡入淡出
    }
}
