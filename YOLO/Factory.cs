/*
 * Creates components by instantiating a prefab chosen uniformly at random from a fixed array.
 */
using UnityEngine;

namespace YOLO
{
    public interface IFactory<T> where T : Component
    {
        T CreateInstance();
    }

    public class RandomFactory<T> : IFactory<T> where T : Component
    {
        private T[] prefabs;

        public RandomFactory(T[] prefabs)
        {
            this.prefabs = prefabs;
        }

        public T CreateInstance()
        {
            // The int overload of Random.Range excludes its maximum, so with 3 prefabs the index
            // is 0, 1 or 2.
            int index = Random.Range(0, prefabs.Length);
            return Object.Instantiate(prefabs[index]);
        }
    }
}
