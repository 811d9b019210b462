// Stand-in for Addressables scene loading: Addressables.LoadSceneAsync and
// AssetReference(key).LoadSceneAsync/UnLoadScene return a handle that completes on the next frame.
// Loading a key runs the host's builder for it (StandIn.World.RegisterScene).
using System;
using System.Collections;
using StandIn;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    /// <summary>
    /// A class here, while Addressables' AsyncOperationHandle&lt;T&gt; is a struct.
    /// </summary>
    public class AsyncOperationHandle<T> : IEnumerator, IStandInOperation
    {
        public bool IsDone { get; private set; }
        public event Action<AsyncOperationHandle<T>> Completed;

        internal void Complete()
        {
            IsDone = true;
            World.Guard(() => Completed?.Invoke(this));
        }

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}

namespace UnityEngine.AddressableAssets
{
    public class AssetReference
    {
        public object RuntimeKey { get; }
        public AssetReference(string guid) { RuntimeKey = guid; }

        public AsyncOperationHandle<SceneInstance> LoadSceneAsync(LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100) =>
            Addressables.LoadSceneAsync(RuntimeKey, loadMode, activateOnLoad, priority);

        public AsyncOperationHandle<SceneInstance> UnLoadScene()
        {
            var h = new AsyncOperationHandle<SceneInstance>();
            var key = RuntimeKey.ToString();
            World.QueueSceneOp(() => { World.UnloadScene(key); h.Complete(); });
            return h;
        }
        public override string ToString() => RuntimeKey.ToString();
    }

    public static class Addressables
    {
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode = LoadSceneMode.Single, bool activateOnLoad = true, int priority = 100)
        {
            var k = (key is AssetReference r ? r.RuntimeKey : key).ToString();
            var h = new AsyncOperationHandle<SceneInstance>();
            // activateOnLoad and priority are ignored, so the scene is always active once built;
            // Addressables with activateOnLoad false waits for ActivateAsync.
            World.QueueSceneOp(() => { World.LoadScene(k, loadMode == LoadSceneMode.Single); h.Complete(); });
            return h;
        }
    }
}
