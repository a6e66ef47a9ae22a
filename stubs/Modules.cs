// Plain stand-in for Unity's values, attributes, 2D and 3D physics queries, rendering, UI, audio, particles,
// animation and object pools (UnityEngine, UnityEngine.UI, UnityEngine.Pool, UnityEngine.Animations). It is
// not Unity: it holds only the members that this project's code calls; what draws or sounds holds what it is
// given, so that a host can show it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float sqrMagnitude => x * x + y * y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        public static Color clear => new Color(0, 0, 0, 0);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
        }

        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct BoundingSphere
    {
        public Vector3 position;
        public float radius;
        public BoundingSphere(Vector3 position, float radius) { this.position = position; this.radius = radius; }
    }

    public enum KeyCode { None, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Clamp01(float value) => Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

        /// <summary>Smooth 2D gradient noise in [0, 1]: the same point always gives the same value.</summary>
        public static float PerlinNoise(float x, float y)
        {
            // This is its own hashed gradient noise, clamped to [0, 1], so the values differ from
            // Unity's PerlinNoise for the same point.
            int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
            float xf = x - xi, yf = y - yi;
            float u = xf * xf * xf * (xf * (xf * 6 - 15) + 10), v = yf * yf * yf * (yf * (yf * 6 - 15) + 10);
            float bottom = Lerp(Gradient(xi, yi, xf, yf), Gradient(xi + 1, yi, xf - 1, yf), u);
            float top = Lerp(Gradient(xi, yi + 1, xf, yf - 1), Gradient(xi + 1, yi + 1, xf - 1, yf - 1), u);
            return Clamp01((Lerp(bottom, top, v) + 1) / 2);
        }

        private static float Gradient(int xi, int yi, float x, float y)
        {
            uint hash = unchecked((uint)xi * 374761393u + (uint)yi * 668265263u);
            hash = unchecked((hash ^ (hash >> 13)) * 1274126177u);
            return ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => Range(0f, 1f);

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (random.Next(int.MaxValue) / (float)(int.MaxValue - 1));

        /// <summary>The max is excluded.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The argument is ignored here, while Unity adds the required component when this one is
        /// added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    public sealed class DefaultExecutionOrder : Attribute
    {
        public readonly int order;
        public DefaultExecutionOrder(int order) => this.order = order;
    }

    public class Collider2D : Behaviour { }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal bool Contains(Vector2 point) => (point - (Vector2)transform.position).sqrMagnitude <= radius * radius;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(layer1, layer2));
            else ignored.Remove(Pair(layer1, layer2));
        }

        private static (int, int) Pair(int a, int b) => (Math.Min(a, b), Math.Max(a, b));

        /// <summary>Each frame: OnTriggerEnter2D when two circles on different objects begin to overlap, OnTriggerExit2D when they stop or one goes inactive.</summary>
        internal static void Step() => Player.Triggers(Player.Find<CircleCollider2D>().Where(c => c.enabled).Cast<Collider2D>().ToList(), (a, b) =>
        {
            // Every overlapping pair of enabled circles fires triggers, with no isTrigger flag,
            // Rigidbody2D, collider offset or transform scale taken into account, unlike Unity.
            var (ca, cb) = ((CircleCollider2D)a, (CircleCollider2D)b);
            return a.gameObject != b.gameObject && !ignored.Contains(Pair(a.gameObject.layer, b.gameObject.layer))
                && ((Vector2)a.transform.position - (Vector2)b.transform.position).sqrMagnitude <= (ca.radius + cb.radius) * (ca.radius + cb.radius);
        });
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Only sphere colliders are found, with their radius unscaled by the transform, whereas
    /// Unity's OverlapSphere tests every collider shape.
    /// </summary>
    public static class Physics
    {
        /// <summary>The active sphere colliders on the mask's layers that touch the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            Player.Find<SphereCollider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.transform.position - position).sqrMagnitude <= (radius + c.radius) * (radius + c.radius)).ToArray();
    }

    public static class Gizmos
    {
        /// <summary>
        /// Draws nothing, while Unity draws a wire sphere in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Each one-shot played, with its volume scale.</summary>
        public readonly List<(AudioClip clip, float volumeScale)> oneShots = new List<(AudioClip, float)>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            oneShots.Add((clip, volumeScale));
            isPlaying = true;
        }

        /// <summary>
        /// isPlaying stays true until Stop, whereas Unity's turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 1f;
        private float aliveUntil = -1;

        public void Play() => aliveUntil = loop ? float.MaxValue : Time.time + duration;

        /// <summary>A looping system stops at once; a one-shot that only stops emitting lives out its duration.</summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            // Unity lets particles already emitted live out their lifetime after StopEmitting,
            // even on a looping system.
            if (loop || stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) aliveUntil = -1;
            if (!withChildren) return;
            foreach (var child in GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this)) child.Stop(false, stopBehavior);
        }

        public bool IsAlive() => Time.time < aliveUntil;
    }

    public class Animator : Behaviour
    {
        public string stateName;
        public int stateNameHash;

        public void Play(string stateName)
        {
            this.stateName = stateName;
            // string.GetHashCode is used here, not Animator.StringToHash, so these hashes do not
            // match Unity's.
            stateNameHash = stateName.GetHashCode();
        }

        public void Play(int stateNameHash)
        {
            stateName = null;
            this.stateNameHash = stateNameHash;
        }
    }

    public sealed class AnimationEvent { }
}

namespace UnityEngine.Animations
{
    /// <summary>No member of this namespace is called; this type only lets `using UnityEngine.Animations;` resolve.</summary>
    internal static class NamespaceMarker { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        int CountInactive { get; }
        T Get();
        PooledObject<T> Get(out T v);
        void Release(T element);
        void Clear();
    }

    /// <summary>Gives its object back to the pool when disposed.</summary>
    public struct PooledObject<T> : IDisposable where T : class
    {
        private readonly T value;
        private readonly IObjectPool<T> pool;
        public PooledObject(T value, IObjectPool<T> pool) { this.value = value; this.pool = pool; }
        public void Dispose() => pool.Release(value);
    }

    /// <summary>A stack of released objects: Get reuses the last one or creates one; a release past maxSize destroys it.</summary>
    public class ObjectPool<T> : IObjectPool<T> where T : class
    {
        private readonly Stack<T> stack;
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet, actionOnRelease, actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null,
            bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            stack = new Stack<T>(defaultCapacity);
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
        }

        public int CountInactive => stack.Count;

        public T Get()
        {
            var element = stack.Count > 0 ? stack.Pop() : createFunc();
            actionOnGet?.Invoke(element);
            return element;
        }

        public PooledObject<T> Get(out T v) => new PooledObject<T>(v = Get(), this);

        public void Release(T element)
        {
            if (collectionCheck && stack.Contains(element))
            {
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            }
            actionOnRelease?.Invoke(element);
            if (stack.Count < maxSize) stack.Push(element);
            else actionOnDestroy?.Invoke(element);
        }

        public void Clear()
        {
            while (stack.Count > 0) actionOnDestroy?.Invoke(stack.Pop());
        }
    }
}
