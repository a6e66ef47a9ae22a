/*
 * Hands out and takes back instances of one prefab, choosing by the serialized type field. That
 * choice is between a Pool built in Awake and plain Instantiate and Destroy calls. Callers pair
 * each GetInstance with a ReleaseInstance. In pooled mode, released objects are deactivated and
 * parented under this factory's transform.
 */
using UnityEngine;

namespace YOLO
{
    public class EntityFactory<T> : MonoBehaviour, ICacheableComponent where T : Component
    {
        public enum Type { Pooled, CreateAndDestroy }

        [SerializeField]
        [DisableInPlayMode]
        private int poolDefaultCapacity = 5;

        [SerializeField]
        [DisableInPlayMode]
        private int poolMaxSize = 10;

        [SerializeField]
        [DisableInPlayMode]
        internal T prefab;

        [SerializeField]
        [DisableInPlayMode]
        private Type type;

        /// <summary>
        /// Built only in Awake and only when type is Pooled, so it stays null in CreateAndDestroy
        /// mode and type must not change afterwards.
        /// </summary>
        private Pool<T> pool;

        protected void Awake()
        {
            Init();
        }

        private void Init()
        {
            if (type == Type.Pooled)
            {
                pool = new Pool<T>(prefab, poolDefaultCapacity, poolMaxSize, transform);
                // Prewarms the pool with poolDefaultCapacity inactive instances (5 by default), so
                // the first five gets reuse them instead of instantiating.
                pool.Fill(poolDefaultCapacity);
            }
        }

        public T GetInstance()
        {
            if (type == Type.Pooled)
            {
                return pool.GetInstance();
            }
            else
            {
                return Instantiate(prefab);
            }
        }

        public void ReleaseInstance(T instance)
        {
            if (type == Type.Pooled)
            {
                pool.ReleaseInstance(instance);
            }
            else
            {
                // Destroys the whole GameObject the component sits on, not just the component.
                Destroy(instance.gameObject);
            }
        }
    }
}
