/*
 * Keeps a list of entities of one type and runs commands over all of them, or only over those
 * inside a sphere. Each managed entity first goes through dependency injection supplied by the
 * subclass. While enabled, the manager registers itself with ServiceLocator under its runtime
 * subclass type and removes that entry again when disabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YOLO
{
    public abstract class EntityManager<T> : MonoBehaviour, ICacheableComponent where T : Component, IEntity
    {
        /// <summary>
        /// Tracking order is kept, so commands reach entities in the order they were tracked.
        /// </summary>
        protected readonly List<T> trackedEntities = new List<T>();

        [SerializeField]
        private bool debug;

        public event Action<T> OnSpawn;
        public event Action<T> OnUnspawn;

        public int Count => trackedEntities.Count;

        private void OnEnable()
        {
            // GetType gives the concrete subclass, so each manager subclass gets its own entry.
            ServiceLocator.Instance.Add(GetType(), this);
        }

        private void OnDisable()
        {
            ServiceLocator.Instance.Remove(GetType());
        }

        /// <summary>
        /// Injection runs before tracking, so an entity never receives a command before its
        /// dependencies are set.
        /// </summary>
        public void Manage(T entity)
        {
            InjectDependencies(entity);
            Track(entity);
        }

        public void Track(T entity)
        {
            // List.Add does not check for duplicates, so tracking an entity twice makes commands
            // run on it twice.
            trackedEntities.Add(entity);
        }

        public void Untrack(T entity)
        {
            // Removes only the first matching entry and does nothing if the entity is not tracked.
            trackedEntities.Remove(entity);
        }

        public void Execute(IEntityCommand<T> entityCommand)
        {
            for (int i = 0; i < trackedEntities.Count; i++)
            {
                T entity = trackedEntities[i];
                // The Component constraint makes this Unity's overloaded null check, so destroyed
                // entities still in the list are skipped as well as null ones.
                if (entity != null)
                {
                    entityCommand.Execute(entity);
                }
            }
        }

        public void Execute(IEntityCommand<T> entityCommand, BoundingSphere sphere)
        {
            // Comparing squared lengths avoids a square root per entity.
            float radiusSquared = sphere.radius * sphere.radius;
            for (int i = 0; i < trackedEntities.Count; i++)
            {
                T entity = trackedEntities[i];
                if (entity != null)
                {
                    float distanceSquared = (entity.transform.position - sphere.position).sqrMagnitude;
                    // The boundary is inclusive. For example, with radius 2 the limit is 4, and an
                    // entity offset by (1,1,1) has a squared distance of 3, so it is included.
                    bool inRangeOfPosition = distanceSquared <= radiusSquared;
                    if (inRangeOfPosition)
                    {
                        entityCommand.Execute(entity);
                    }
                }
            }
        }

        protected abstract void InjectDependencies(T entity);
        protected abstract void RemoveDependencies(T entity);
    }
}
