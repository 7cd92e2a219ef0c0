// Stand-in for Unity's Addressables package: only the members that the plug-in calls. Nothing is
// loaded; each key gives a placeholder asset named after it.
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(object key) where T : Object, new() => new AsyncOperationHandle<T>(Resources.Load<T>(key.ToString()));
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public readonly struct AsyncOperationHandle<T>
    {
        private readonly T result;

        public AsyncOperationHandle(T result)
        {
            this.result = result;
        }

        public T WaitForCompletion() => result;
    }
}
