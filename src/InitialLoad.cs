/*
 * Awake loads the persistent scene through Addressables in Single mode, which replaces all open
 * scenes. The scene activates on load, at priority 100.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

public class InitialLoad : MonoBehaviour // 加载常驻场景
{
    public AssetReference persistentScene;

    void Awake()
    {
        Addressables.LoadSceneAsync(persistentScene, LoadSceneMode.Single, true, 100);
    }
}
