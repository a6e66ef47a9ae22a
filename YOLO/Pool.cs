/*
 * Reuses instances of one component type, which come either from a prefab or from an IFactory. The
 * prefab constructor keeps them in Unity's ObjectPool, and the factory constructor keeps them in a
 * QueuePool. Get activates the GameObject, and Release deactivates it, optionally reparents it
 * under releaseContainer, and returns it to the pool. When the pool is already at its maximum
 * size, the extra object is destroyed through DestroyInstance.
 */
using UnityEngine;
using UnityEngine.Pool;

namespace YOLO
{
    public class Pool<T> where T : Component
    {
        private readonly T prefab;
        private readonly IFactory<T> factory;
        private readonly IObjectPool<T> pool;

        private readonly Transform releaseContainer;
        private int counter;

        public Pool(T prefab, int poolDefaultCapacity, int poolMaxSize, Transform releaseContainer = null)
        {
            this.prefab = prefab;
            this.releaseContainer = releaseContainer;
            // No get or release callbacks are passed, because GetInstance and ReleaseInstance
            // toggle activity themselves. With collectionCheck set to true, Unity's pool throws if
            // the same instance is released twice.
            pool = new ObjectPool<T>(CreateInstance, null, null, DestroyInstance, true, poolDefaultCapacity, poolMaxSize);
        }

        public Pool(IFactory<T> factory, int poolMaxSize, Transform releaseContainer = null)
        {
            this.factory = factory;
            this.releaseContainer = releaseContainer;
            // QueuePool takes no default capacity, so only the maximum size applies here.
            pool = new QueuePool<T>(CreateInstance, DestroyInstance, poolMaxSize);
        }

        public void Fill(int numInstances)
        {
            for (int i = 0; i < numInstances; i++)
            {
                T instance = CreateInstance();
                instance.gameObject.SetActive(false);
                // Each new instance goes straight into the pool, so Fill(5) leaves five inactive
                // instances ready. Any beyond the maximum size are destroyed on release.
                ReleaseInstance(instance);
            }
        }

        public T GetInstance()
        {
            T instance = pool.Get();
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void ReleaseInstance(T instance)
        {
            instance.gameObject.SetActive(false);
            if (releaseContainer != null)
            {
                // Keeps inactive instances grouped under one parent. Without a container, they
                // stay wherever they were in the hierarchy.
                instance.transform.parent = releaseContainer;
            }
            pool.Release(instance);
        }

        private T CreateInstance()
        {
            T instance;
            // The factory takes precedence, and prefab is used only by the prefab constructor,
            // which leaves factory null.
            if (factory != null)
            {
                instance = factory.CreateInstance();
            }
            else
            {
                instance = Object.Instantiate(prefab);
            }
            return instance;
        }

        private void DestroyInstance(T instance)
        {
            Object.Destroy(instance.gameObject);
        }
    }
}
