/*
 * Turns method calls into scene load requests by raising the shared SceneLoadEvent with a target
 * GameSceneEvent and a fade flag. Each method only picks which field to send. GoToMainScene and
 * BackToMenu pass false, so those switches skip the fade.
 */
using UnityEngine;

public class Teleport : MonoBehaviour
{
    public SceneLoadEvent sceneLoadEvent;
    public GameSceneEvent sceneToGo;// 要到达的场景
    public GameSceneEvent sceneToBack;// 要返回的场景

    [Header("战斗场景")]
    public GameSceneEvent BossDashengScene; // 大圣的战斗场景
    public GameSceneEvent BossTigerPioneerScene; // 先锋的战斗场景
    public GameSceneEvent trainScene; // 训练场的场景

    [Header("菜单场景")]
    public GameSceneEvent mainScene; // 初始菜单的场景
    public GameSceneEvent menuScene; // 常规菜单的场景
    public GameSceneEvent guideScene; // 指导菜单的场景

    public void Transition() // 执行跳转的操作
    {
        sceneLoadEvent.RaiseLoadRequestEvent(sceneToGo, true);
    }

    public void BackToPreviousScene()
    {
        sceneLoadEvent.RaiseLoadRequestEvent(sceneToBack, true);
    }

    public void GoToBossScene(int bossIndex) // 进入boss对象战斗场景
    {
        // A bossIndex of 1 requests BossDashengScene and 2 requests BossTigerPioneerScene. Any
        // other value raises no request at all.
        switch(bossIndex)
        {
            case 1:
                GoToBossDaShengScene();
                break;
            case 2:
                GoToBossTigerPioneerScene();
                break;
        }
    }

    public void GoToBossDaShengScene() // 进入大圣的战斗场景
    {
        sceneLoadEvent.RaiseLoadRequestEvent(BossDashengScene, true);
    }

    public void GoToBossTigerPioneerScene() // 进入先锋的战斗场景
    {
        sceneLoadEvent.RaiseLoadRequestEvent(BossTigerPioneerScene, true);
    }
    
    public void GoToTrain() // 进入训练场的场景
    {
        sceneLoadEvent.RaiseLoadRequestEvent(trainScene, true);
    }

    public void GoToMainScene() // 前往菜单主场景
    {
        // Unlike GoToMenu and BackToMenu, this targets mainScene and asks for no fade.
        sceneLoadEvent.RaiseLoadRequestEvent(mainScene, false);
    }

    public void GoToMenu() // 前往菜单场景
    {
        sceneLoadEvent.RaiseLoadRequestEvent(menuScene, true);
    }

    public void BackToMenu() // 返回菜单场景，不淡出菜单场景
    {
        sceneLoadEvent.RaiseLoadRequestEvent(menuScene, false);
    }

    public void GoToGuide()
    {
        sceneLoadEvent.RaiseLoadRequestEvent(guideScene, true);
    }
}
