/*
 * Implements Unity's IObjectPool as a first-in first-out queue, so the instance released earliest
 * is handed out again first. Get creates a new element when the queue is empty. Release destroys
 * the element instead of queueing it once maxSize elements are waiting. Only inactive elements are
 * counted; handed-out ones are not tracked.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Pool;

namespace YOLO
{
    public class QueuePool<T> : IObjectPool<T> where T : class
    {
        public int CountInactive => queue.Count;

        private Queue<T> queue;

        private Func<T> createFunc;
        private Action<T> actionOnDestroy;
        private int maxSize;

        public QueuePool(Func<T> createFunc, Action<T> actionOnDestroy, int maxSize = 10000)
        {
            // Reserves queue capacity for maxSize elements up front, 10000 by default.
            queue = new Queue<T>(maxSize);
            this.createFunc = createFunc;
            this.actionOnDestroy = actionOnDestroy;
            this.maxSize = maxSize;
        }

        public void Clear()
        {
            while (queue.Count > 0)
            {
                T element = queue.Dequeue();
                actionOnDestroy.Invoke(element);
            }
        }

        public T Get()
        {
            // When the queue is empty, a new element comes from createFunc, so Get never fails
            // because the pool is exhausted.
            return queue.Count > 0 ? queue.Dequeue() : createFunc.Invoke();
        }

        public PooledObject<T> Get(out T v)
        {
            // Only the plain Get is supported; this overload always throws.
            throw new NotSupportedException();
        }

        public void Release(T element)
        {
            // With maxSize 3 and three elements waiting, a fourth release is passed to
            // actionOnDestroy instead of being queued.
            if (queue.Count < maxSize)
            {
                queue.Enqueue(element);
            }
            else
            {
                actionOnDestroy.Invoke(element);
            }
        }
    }
}
