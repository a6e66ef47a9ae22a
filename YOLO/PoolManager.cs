using System;
using System.Collections.Generic;
using UnityEngine;

namespace YOLO
{
    /// <summary>
    /// Runs before default-order scripts, so it registers in the ServiceLocator before their
    /// OnEnable looks it up.
    /// </summary>
    [DefaultExecutionOrder(-1)]
    public class PoolManager : MonoBehaviour
    {
        /// <summary>
        /// One pool per component type. Values are Pool&lt;T&gt; stored as object and cast back in
        /// GetPool.
        /// </summary>
        private readonly Dictionary<Type, object> pools = new Dictionary<Type, object>();

        private void OnEnable()
        {
            ServiceLocator.Instance.Add(this);
        }

        private void OnDisable()
        {
            ServiceLocator.Instance.Remove<PoolManager>();
        }

        /// <summary>
        /// Configures pool of elements of a specified type.
        /// </summary>
        /// <param name="prefab">Prefab to use to create new instances of the type.</param>
        /// <param name="poolDefaultCapacity">Pool elements initial quantity.</param>
        /// <param name="poolMaxSize">Element pool limit size.</param>
        public void ConfigPool<T>(T prefab, int poolDefaultCapacity, int poolMaxSize) where T : Component
        {
            // Configuring the same type twice throws; ExistsPool checks first.
            Pool<T> pool = GetPool<T>(false);
            if (pool == null)
            {
                pool = new Pool<T>(prefab, poolDefaultCapacity, poolMaxSize, transform);
                Type type = typeof(T);
                pools.Add(type, pool);
                // All poolDefaultCapacity instances are created here, up front.
                pool.Fill(poolDefaultCapacity);
            }
            else
            {
                throw new Exception($"A pool of type {typeof(T)} already exists.");
            }
        }

        /// <summary>
        /// Configures pool of elements of a specified type.
        /// </summary>
        /// <param name="factory">Factory to use to create new instances of the type.</param>
        /// <param name="poolMaxSize">Element pool limit size.</param>
        public void ConfigPool<T>(IFactory<T> factory, int poolMaxSize) where T : Component
        {
            Pool<T> pool = GetPool<T>(false);
            if (pool == null)
            {
                pool = new Pool<T>(factory, poolMaxSize, transform);
                Type type = typeof(T);
                pools.Add(type, pool);
                // This overload fills to poolMaxSize, so the factory creates the whole limit at
                // once, e.g. 20 instances for poolMaxSize 20.
                pool.Fill(poolMaxSize);
            }
            else
            {
                throw new Exception($"A pool of type {typeof(T)} already exists.");
            }
        }

        /// <summary>
        /// Checks if there is a pool of elements of specified type.
        /// </summary>
        public bool ExistsPool<T>() where T : Component
        {
            return GetPool<T>(false) != null;
        }

        /// <summary>
        /// Gets an available element from the pool of specified type.
        /// </summary>
        public T GetInstance<T>() where T : Component
        {
            // Throws when no pool was configured for T.
            return GetPool<T>(true).GetInstance();
        }

        /// <summary>
        /// Relases used element to the pool of specified type.
        /// </summary>
        public void ReleaseInstance<T>(T instance) where T : Component
        {
            GetPool<T>(true).ReleaseInstance(instance);
        }

        /// <summary>
        /// Keyed by the exact typeof(T): a pool configured for a base type is not found when asking
        /// with a derived type.
        /// </summary>
        private Pool<T> GetPool<T>(bool throwException) where T : Component
        {
            Type type = typeof(T);
            if (pools.TryGetValue(type, out object pool))
            {
                return pool as Pool<T>;
            }
            if (throwException)
            {
                // With throwException false a missing type yields null instead; ExistsPool and
                // ConfigPool rely on that.
                throw new Exception($"Type {type} not added to the {nameof(PoolManager)}.");
            }
            return null;
        }
    }
}
