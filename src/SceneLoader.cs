/*
 * Swaps additive scenes loaded through Addressables when a SceneLoadEvent request arrives. Awake
 * loads the main menu and makes it current. Each accepted request is cached, followed by an
 * optional fade-in and a wait, then the current scene is unloaded and the new one loaded. On
 * completion the target becomes current, the screen fades back out, the busy flag clears, and the
 * two events are raised for non-menu scenes. Requests that arrive mid-load are dropped, not
 * queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [Header("要加载的场景")]
    public GameSceneEvent mainmenuScene; // 初始的主菜单场景（Start按钮）

    public GameSceneEvent menuLoadScene; // 现在激活的主菜单场景
    private GameSceneEvent currentLoadScene; // 现在激活的场景
    
    [Header("临时变量")]
    private GameSceneEvent sceneToLoad; // 临时存储场景（方便一个协程过程执行完再执行另一个场景）
    private bool fadeScreen;

    [Header("加载时的参数")]
    public float fadeDuration; // 场景淡出的过渡时间
    /// <summary>
    /// Set when a request is accepted and cleared only in OnLoadCompleted, so a load that never
    /// completes blocks every later request.
    /// </summary>
    private bool isLoading; // 场景是不是正在加载的标志位

    [Header("广播")]
    public VoidEvent afterLoadedEvent; // 加载场景完后会调用旧场景内容的Unity广播
    public VoidEvent newGameEvent; // 加载场景完后会调用旧场景内容的Unity广播

    public FadeEvent fadeEvent; // 让过渡画面从黑到白或从白到黑

    [Header("事件监听")]
    public SceneLoadEvent loadEvent; // 请求加载场景的ScriptableObject广播

    void Awake()
    {
        currentLoadScene = mainmenuScene; // 第一次将加载的场景赋值为初始的主菜单场景

        currentLoadScene.sceneReference.LoadSceneAsync(LoadSceneMode.Additive, true, 100); // 场景加载是先加载（激活）当前场景
    }

    void Start()
    {

    }

    private void OnEnable()
    {
        loadEvent.LoadRequestEvent += OnLoadRequestEvent; // 监听事件请求
    }

    private void OnDisable()
    {
        loadEvent.LoadRequestEvent -= OnLoadRequestEvent; // 移除事件请求的监听
    }

    // sceneToLoad:需要加载的场景类型，需要在Unity中保存
    // fadeScene:是否加载过程中淡出旧场景
    private void OnLoadRequestEvent(GameSceneEvent sceneToLoad, bool fadeScreen)
    {
        if (isLoading) // 如果目前有场景正在加载
        {
            return;
        }

        isLoading = true;
        // 缓存参数
        this.sceneToLoad = sceneToLoad;
        this.fadeScreen = fadeScreen;

        if (currentLoadScene != null)
        {
            StartCoroutine(UnLoadPreviousScene()); // 卸载之前的场景
        }
        else // 如果目前没有激活的场景，直接加载新场景
        {
            LoadNewScene(sceneToLoad); // 加载新场景
        }
    }

    IEnumerator UnLoadPreviousScene() // 卸载加载的场景
    {
        // The fadeDuration wait that follows runs even when fadeScreen is false. It counts real
        // time, so it still ends while timeScale is 0.
        if (fadeScreen)
        {
            fadeEvent.FadeIn(fadeDuration);
        }
        // 等待淡出动画播放完
        yield return new WaitForSecondsRealtime(fadeDuration);

        // 卸载之前的场景
        if (currentLoadScene != null) 
        {
            // timeScale is global, so resetting it here lets the next scene run even if the
            // previous one had paused the game.
            Time.timeScale = 1f; // 让游戏继续运行

            yield return currentLoadScene.sceneReference.UnLoadScene();
        }
        LoadNewScene(sceneToLoad); // 加载新场景
    }

    private void LoadNewScene (GameSceneEvent newScene)
    {
        newScene.sceneReference.LoadSceneAsync(LoadSceneMode.Additive, true, 100).Completed += OnLoadCompleted;
    }

    private void OnLoadCompleted(UnityEngine.ResourceManagement.AsyncOperations.AsyncOperationHandle<UnityEngine.ResourceManagement.ResourceProviders.SceneInstance> handle)
    {
        // Reads the cached sceneToLoad field rather than the handle, which relies on only one load
        // running at a time.
        currentLoadScene = sceneToLoad; // 新场景加载完成后成为当前激活的场景

        if (fadeScreen)
        {
            fadeEvent.FadeOut(fadeDuration);
            // 淡出动画
        }

        isLoading = false;

        // Menu scenes do not raise these events.
        if (currentLoadScene.sceneType != SceneType.Menu) // 如果加载的不是菜单场景
        {
            // 调用广播
            afterLoadedEvent.RaisedEvent();
            newGameEvent.RaisedEvent();
        }
    }
}
