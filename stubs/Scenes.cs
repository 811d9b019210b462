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
    public struct SceneInstance
    {
        public string key;
        public override string ToString() => key;
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public class AsyncOperationHandle<T> : IEnumerator, IStandInOperation
    {
        public bool IsDone { get; private set; }
        public T Result { get; private set; }
        public AsyncOperationStatus Status { get; private set; }
        public event Action<AsyncOperationHandle<T>> Completed;

        internal void Complete(T result, bool ok)
        {
            Result = result;
            Status = ok ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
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
            World.QueueSceneOp(() => { World.UnloadScene(key); h.Complete(new SceneInstance { key = key }, true); });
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
            World.QueueSceneOp(() => h.Complete(new SceneInstance { key = k }, World.LoadScene(k, loadMode == LoadSceneMode.Single)));
            return h;
        }
    }
}
