// Stand-in for Unity's job system (NativeArray, JobHandle, IJobParallelForTransform, TransformAccessArray) (engine not available here): jobs run at once on the calling thread.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    public enum Allocator { Invalid = 0, None = 1, Temp = 2, TempJob = 3, Persistent = 4 }
    public enum NativeArrayOptions { UninitializedMemory = 0, ClearMemory = 1 }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)] public sealed class ReadOnlyAttribute : Attribute { }

    public struct NativeArray<T> : IDisposable, IEnumerable<T> where T : struct
    {
        T[] m_items;
        /// <summary>
        /// Allocator and options are ignored: the array always starts zeroed, even for
        /// UninitializedMemory, which in Unity leaves contents unspecified.
        /// </summary>
        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory) { m_items = new T[length]; }
        public int Length => m_items?.Length ?? 0;
        public T this[int index] { get => m_items[index]; set => m_items[index] = value; }
        /// <summary>
        /// A longer destination is accepted here, where Unity requires equal lengths.
        /// </summary>
        public void CopyTo(NativeArray<T> array) => Array.Copy(m_items, array.m_items, Length);
        public void Dispose() { m_items = null; }
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)(m_items ?? new T[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Unity.Jobs
{
    public struct JobHandle
    {
        public bool IsCompleted => true;
        public void Complete() { }
    }

    public static class IJobExtensions
    {
    }
    public static class IJobParallelForExtensions
    {
    }
}

namespace UnityEngine.Jobs
{
    // The job's view of one transform: position and rotation go straight to it.
    public struct TransformAccess
    {
        internal Transform m_transform;
        public Vector3 position { get => m_transform.position; set => m_transform.position = value; }
        public Quaternion rotation { get => m_transform.rotation; set => m_transform.rotation = value; }
    }

    public struct TransformAccessArray : IDisposable
    {
        List<Transform> m_transforms;
        public TransformAccessArray(int capacity, int desiredJobCount = -1) { m_transforms = new List<Transform>(capacity); }
        public int length => m_transforms?.Count ?? 0;
        public Transform this[int index] { get => m_transforms[index]; set => m_transforms[index] = value; }
        public void Add(Transform transform) => m_transforms.Add(transform);
        public void Dispose() { m_transforms = null; }
    }

    public interface IJobParallelForTransform { void Execute(int index, TransformAccess transform); }

    public static class IJobParallelForTransformExtensions
    {
        public static Unity.Jobs.JobHandle Schedule<T>(this T jobData, TransformAccessArray transforms, Unity.Jobs.JobHandle dependsOn = default) where T : struct, IJobParallelForTransform
        {
            for (int i = 0; i < transforms.length; i++)
            {
                var t = transforms[i];
                if (t != null) jobData.Execute(i, new TransformAccess { m_transform = t });
            }
            return default;
        }
    }
}
