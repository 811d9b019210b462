/*
 * When enabled, makes newGameButton the EventSystem's selected object for keyboard or gamepad
 * navigation; ExitGame logs and quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Menu : MonoBehaviour
{
    public GameObject newGameButton;

    private void OnEnable()
    {
        // 设置默认选择
        EventSystem.current.SetSelectedGameObject(newGameButton);
    }
    public void ExitGame()
    {
        Debug.Log("Quit!");
        Application.Quit();

    }
}
