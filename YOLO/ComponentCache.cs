/*
 * Indexes components found under a root GameObject so they can be fetched without searching the
 * hierarchy again. Labelled components are keyed by a hash of their label and all others by type.
 * AddCacheableComponents and the Add methods fill the maps and return the cache, so calls can be
 * chained; Get and TryGet read the maps. Components that take part in spawning are also kept in a
 * list, and AfterSpawn and BeforeUnspawn relay to each of them in discovery order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace YOLO
{
	public class ComponentCache : IComponentCacheHandler
	{
		private const string ROOT_IS_NULL_MESSAGE = "Root is null. You should call SetRoot(GameObject root) method before.";

		private readonly Dictionary<Type, object> componentsByType;
		private readonly Dictionary<int, object> componentsByLabel;
		private readonly List<IEntityComponent> entityComponents;
		private readonly GameObject root;

		public ComponentCache(GameObject root)
		{
			this.root = root;
			componentsByType = new Dictionary<Type, object>();
			componentsByLabel = new Dictionary<int, object>();
			entityComponents = new List<IEntityComponent>();
		}

		/// <summary>
		/// This is the key for the label map, and callers pass its result to Get&lt;T&gt;(int) and
		/// TryGet&lt;T&gt;(int). A null id throws.
		/// </summary>
		public static int GetHashCode(string id)
		{
			return id.GetHashCode();
		}
		
		public ComponentCache AddCacheableComponents(bool includeInactive = false)
		{
			var cacheableComponents = root.GetComponentsInChildren<ICacheableComponent>(includeInactive);

			foreach (var cacheableComponent in cacheableComponents)
			{
				// A labelled component goes only into the label map, so Get<T>() by type won't
				// find it. Dictionary.Add throws on a repeated key, so two labels with equal
				// hashes, or two unlabelled components of the same runtime type, abort the scan.
				if (cacheableComponent is ILabelledComponent)
				{
					ILabelledComponent labelledComponent = cacheableComponent as ILabelledComponent;
					componentsByLabel.Add(GetHashCode(labelledComponent.Label), labelledComponent);
				}
				else
				{
					componentsByType.Add(cacheableComponent.GetType(), cacheableComponent);
				}

				if (cacheableComponent is IEntityComponent)
				{
					entityComponents.Add((IEntityComponent)cacheableComponent);
				}
			}

			return this;
		}

		public ComponentCache AddFirstOfType<T>(bool includeInactive = false) where T : Component
		{
			if (root == null)
			{
				throw new NullReferenceException(ROOT_IS_NULL_MESSAGE);
			}

			return AddFirstOfType<T>(root, includeInactive);
		}

		public ComponentCache AddFirstOfType<T>(GameObject root, bool includeInactive = false) where T : Component
		{
			// This is null when nothing matches, and it is stored anyway, so a later Get<T>()
			// returns null instead of throwing.
			var component = root.GetComponentInChildren<T>(includeInactive);
			componentsByType.Add(typeof(T), component);

			return this;
		}

		public ComponentCache Add<T>(T component) where T : Component
		{
			// The key is the static type argument, not the runtime type: Add<Component>(light) is
			// found by Get<Component>() and not by Get<Light>().
			var type = typeof(T);
			componentsByType.Add(type, component);

			return this;
		}

		public void Remove<T>()
		{
			var type = typeof(T);
			componentsByType.Remove(type);
		}

		public T Get<T>()
		{
			var type = typeof(T);
			if (componentsByType.TryGetValue(type, out object component))
			{
				return (T)component;
			}

			throw new Exception($"Component [{type}] not found.");
		}

		public T TryGet<T>()
		{
			var type = typeof(T);
			// Returns default only when the key is absent. A stored value of another type still
			// fails the cast.
			if (componentsByType.TryGetValue(type, out object component))
			{
				return (T)component;
			}

			return default;
		}

		public T Get<T>(int labelHashCode)
		{
			if (componentsByLabel.TryGetValue(labelHashCode, out object component))
			{
				return (T)component;
			}

			throw new Exception($"Component [{typeof(T)}] with hashCode [{labelHashCode}] not found.");
		}
		
		public T TryGet<T>(int labelHashCode)
		{
			if (componentsByLabel.TryGetValue(labelHashCode, out object component))
			{
				return (T)component;
			}

			return default;
		}

		public void AfterSpawn()
		{
			foreach (var entityComponent in entityComponents)
			{
				entityComponent.AfterSpawn();
			}
		}

		public void BeforeUnspawn()
		{
			foreach (var entityComponent in entityComponents)
			{
				entityComponent.BeforeUnspawn();
			}
		}
	}
}
