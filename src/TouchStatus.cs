/*
 * Each frame sets two opposite flags from panel visibility: while the pause, game-over or guide
 * panel is active, UI touch is on and battle touch off, otherwise the reverse.
 */
using UnityEngine;

public class TouchStatus : MonoBehaviour
{
    public UIManager uiManager;
    public static TouchStatus Instance;
    public bool battleCanTouch;
    public bool UICanTouch;

    public GameObject pausePanel;
    public GameObject gameOverPanel;
    public GameObject guidePanel;

    private void Awake()
    {
        // The most recently awakened TouchStatus becomes Instance.
        Instance = this;
    }
    // Update is called once per frame
    void Update()
    {
        if (pausePanel.activeInHierarchy || gameOverPanel.activeInHierarchy|| guidePanel.activeInHierarchy)
        {
            battleCanTouch = false;
            UICanTouch = true;
        }
        else
        {
            battleCanTouch = true;
            UICanTouch = false;
        }
    }
}
