/*
 * Tests the YOLO core: component lookup, state machines, the service locator, entity managers,
 * pools and factories, timers and extension methods. Crate, CrateManager and CrateFactory are
 * minimal types that fill in the generic entity and pool classes, and Lid and Hinge are states
 * that log their calls so order can be checked. Most tests work on objects made directly in code;
 * only the factory test builds a scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Pool;
using Xunit;
using YOLO;
using Object = UnityEngine.Object;

public class Crate : MonoBehaviour, IEntity
{
    /// <summary>
    /// Set by CrateManager when it manages a crate, to show that dependencies were injected.
    /// </summary>
    public object owner;
    public void AfterSpawn() { }
    public void BeforeUnspawn() { }
}

public class CrateManager : EntityManager<Crate>
{
    protected override void InjectDependencies(Crate crate) => crate.owner = this;
    protected override void RemoveDependencies(Crate crate) => crate.owner = null;
}

public class CrateFactory : EntityFactory<Crate> { }

public class Lid : MonoBehaviour, IState
{
    /// <summary>
    /// Logs Enter, OnUpdate and Exit in call order; OnFixedUpdate is not logged.
    /// </summary>
    public readonly List<string> calls = new List<string>();
    public void Enter() => calls.Add("Enter");
    public void OnUpdate() => calls.Add("OnUpdate");
    public void OnFixedUpdate() { }
    public void Exit() => calls.Add("Exit");
}

/// <summary>
/// A subclass, so a StateMachine&lt;Lid&gt; can hold two states of distinct types.
/// </summary>
public class Hinge : Lid { }

/// <summary>The YOLO core that the game rests on.</summary>
public class YoloCoreTests : PlayTest
{
    /// <summary>
    /// The nested initializer sets the position on the new object's existing transform.
    /// </summary>
    private static Crate NewCrate(float x = 0) => new GameObject("Crate") { transform = { position = new Vector3(x, 0) } }.AddComponent<Crate>();

    [Fact]
    public void ComponentCacheFindsByTypeAndLabelAndReachesEntityComponents()
    {
        var root = new GameObject("Root");
        var shake = root.AddComponent<TransformShake>();
        var child = new GameObject("Child");
        child.transform.parent = root.transform;
        var door = child.AddComponent<GameObjectActivation>().Set("label", "door");
        var source = child.AddComponent<AudioSource>();
        child.AddComponent<AudioShotFX>().Set("label", "shot").Set("audioSource", source);
        // AddCacheableComponents collects components from the root and its child.
        var cache = new ComponentCache(root).AddCacheableComponents();

        Assert.Same(shake, cache.Get<TransformShake>());
        Assert.Same(door, cache.Get<GameObjectActivation>(ComponentCache.GetHashCode("door")));
        // A labelled component is reached by its label's hash, not by a lookup on type alone.
        Assert.Null(cache.TryGet<GameObjectActivation>());
        Assert.Null(cache.TryGet<GameObjectActivation>(ComponentCache.GetHashCode("window")));
        // Get throws when nothing matches, throws InvalidCastException when the label names
        // another type, and adding the same component twice throws ArgumentException.
        Assert.Throws<Exception>(() => cache.Get<Radar>());
        Assert.Throws<InvalidCastException>(() => cache.Get<AudioShotFX>(ComponentCache.GetHashCode("door")));
        Assert.Throws<ArgumentException>(() => cache.Add(shake).Add(shake));

        cache.Get<AudioShotFX>(ComponentCache.GetHashCode("shot")).Play();
        Assert.True(source.isPlaying);
        // BeforeUnspawn reaches the cached shot and stops its source.
        cache.BeforeUnspawn();
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void StateMachineEntersTheDefaultAndSwitchesMonoBehaviourStates()
    {
        var go = new GameObject("Box");
        var lid = go.AddComponent<Lid>();
        var hinge = go.AddComponent<Hinge>();
        // Adding the states disables both; Enter then enables and enters the first one added.
        var machine = new StateMachine<Lid>().AddMonoBehaviourStatesInChildren(go);
        Assert.False(lid.enabled || hinge.enabled);

        machine.Enter();
        Assert.Same(lid, machine.CurrentState);
        Assert.True(lid.enabled);
        // The change exits Lid before entering Hinge, and OnUpdate goes to the current state only.
        machine.ChangeStateTo<Hinge>();
        machine.OnUpdate();
        Assert.Equal(new[] { "Enter", "Exit" }, lid.calls);
        Assert.Equal(new[] { "Enter", "OnUpdate" }, hinge.calls);
        Assert.False(lid.enabled);
        Assert.True(hinge.enabled);
        Assert.True(machine.CurrentStateEquals<Hinge>());
        Assert.False(machine.CurrentStateEquals<Lid>());
        // State types come back in the order the states were added.
        Assert.Equal(new[] { typeof(Lid), typeof(Hinge) }, machine.GetStateTypes());

        machine.Exit();
        Assert.Null(machine.CurrentState);
        // Changing to a state type that was never added throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => new StateMachine<Lid>().AddState(lid).ChangeStateTo<Hinge>());
    }

    [Fact]
    public void ServiceLocatorKeepsOneServicePerType()
    {
        var locator = new ServiceLocator();
        // Services are keyed by the type argument, so a string added under IComparable is not
        // found under string.
        locator.Add<IComparable>("text");
        Assert.Equal("text", locator.Get<IComparable>());
        Assert.Null(locator.TryGet<string>());
        Assert.Throws<ArgumentException>(() => locator.Add(typeof(IComparable), "again"));
        locator.Remove<IComparable>();
        Assert.Throws<Exception>(() => locator.Get<IComparable>());
    }

    [Fact]
    public void EntityManagerRegistersItselfAndExecutesOnItsEntities()
    {
        var manager = new GameObject("Manager").AddComponent<CrateManager>();
        // The manager registers itself with the global locator as soon as it is added and
        // unregisters when disabled.
        Assert.Same(manager, ServiceLocator.Instance.Get<CrateManager>());
        var crates = new[] { NewCrate(0), NewCrate(3), NewCrate(3.01f), NewCrate(1) };
        foreach (var crate in crates) manager.Manage(crate);
        Assert.Same(manager, crates[0].owner);
        // The destroyed crate is skipped, so Execute reaches the other three in order.
        Object.Destroy(crates[3].gameObject);

        var reached = new List<Crate>();
        var command = new Command(reached);
        manager.Execute(command);
        Assert.Equal(crates.Take(3), reached);
        reached.Clear();
        // A sphere of radius 3 at the origin takes crates at 0 and 3 but not 3.01, so the boundary
        // counts as inside.
        manager.Execute(command, new BoundingSphere(Vector3.zero, 3));
        Assert.Equal(crates.Take(2), reached);

        manager.enabled = false;
        Assert.Null(ServiceLocator.Instance.TryGet<CrateManager>());
    }

    /// <summary>
    /// Records each crate it reaches, in order.
    /// </summary>
    private class Command : IEntityCommand<Crate>
    {
        private readonly List<Crate> reached;
        public Command(List<Crate> reached) => this.reached = reached;
        public void Execute(Crate crate) => reached.Add(crate);
    }

    [Fact]
    public void PoolsReuseReleasedInstancesAndDestroyPastTheirSize()
    {
        var prefab = NewCrate();
        prefab.gameObject.SetActive(false);
        // With these arguments the pool keeps one released instance; the second release destroys
        // its instance.
        var pool = new Pool<Crate>(prefab, 1, 1);
        var (first, second) = (pool.GetInstance(), pool.GetInstance());
        Assert.True(first.gameObject.activeSelf && first != prefab);
        pool.ReleaseInstance(first);
        pool.ReleaseInstance(second);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second == null);
        // Releasing an instance already in the pool throws, and the next Get returns the kept one.
        Assert.Throws<InvalidOperationException>(() => pool.ReleaseInstance(first));
        Assert.Same(first, pool.GetInstance());

        var made = 0;
        // Holds up to 2 released crates; creation counting shows whether Get reuses or makes a new
        // one.
        var queue = new QueuePool<Crate>(() => { made++; return NewCrate(); }, c => Object.Destroy(c.gameObject), 2);
        var (a, b, c) = (queue.Get(), queue.Get(), queue.Get());
        queue.Release(a);
        queue.Release(b);
        // The third release goes past the limit and destroys c; Get then hands back a, the first
        // released.
        queue.Release(c);
        Assert.True(c == null);
        Assert.Same(a, queue.Get());
        Assert.Equal(3, made);
        Assert.Throws<NotSupportedException>(() => queue.Get(out _));
        // Clear destroys the crates still held, here b.
        queue.Clear();
        Assert.True(b == null);
    }

    [Fact]
    public void PoolManagerAndFactoriesHandOutInstances()
    {
        Build(() =>
        {
            var prefab = NewCrate();
            prefab.gameObject.SetActive(false);
            new GameObject("Pools").AddComponent<PoolManager>();
            new GameObject("Pooled").AddComponent<CrateFactory>().Set("prefab", prefab);
            // The second factory uses CreateAndDestroy: Get clones the prefab and Release destroys
            // the clone, while the first reuses its instance.
            new GameObject("Created").AddComponent<CrateFactory>().Set("prefab", prefab).Set("type", "CreateAndDestroy");
        });
        var factory = Player.Find<CrateFactory>();
        var reused = factory[0].GetInstance();
        Assert.True(reused.gameObject.activeSelf);
        factory[0].ReleaseInstance(reused);
        Assert.Same(reused, factory[0].GetInstance());
        var fresh = factory[1].GetInstance();
        Assert.Equal("Crate(Clone)", fresh.name);
        factory[1].ReleaseInstance(fresh);
        Assert.True(fresh == null);

        var manager = ServiceLocator.Instance.Get<PoolManager>();
        // The manager has no Crate pool until ConfigPool, and configuring a second pool for the
        // same type throws.
        Assert.False(manager.ExistsPool<Crate>());
        Assert.Throws<Exception>(() => manager.GetInstance<Crate>());
        manager.ConfigPool(new RandomFactory<Crate>(new[] { factory[0].prefab }), 2);
        Assert.True(manager.ExistsPool<Crate>());
        Assert.Throws<Exception>(() => manager.ConfigPool(factory[0].prefab, 1, 1));
        var crate = manager.GetInstance<Crate>();
        Assert.Equal("Crate(Clone)", crate.name);
        Assert.True(crate.gameObject.activeSelf);
        // Release deactivates the crate rather than destroying it.
        manager.ReleaseInstance(crate);
        Assert.False(crate.gameObject.activeSelf);
    }

    [Fact]
    public void TimerIsUpOnlyAfterItsSecondsHavePassed()
    {
        var timer = new Timer();
        Host.Wait(0.1f);
        // Before Set the timer is not up and reports zero elapsed time.
        Assert.False(timer.IsUp());
        Assert.Equal(0, timer.GetElapsedTime());
        timer.Set(0.5f);
        // Set(0.5) is not up at 0.45 s and is up at 0.55 s.
        Host.Wait(0.45f);
        Assert.False(timer.IsUp());
        Host.Wait(0.1f);
        Assert.True(timer.IsUp());
    }

    [Fact]
    public void ShuffleKeepsTheItemsAndContainsLayerReadsTheBit()
    {
        var list = Enumerable.Range(0, 50).ToList();
        list.Shuffle();
        Assert.Equal(Enumerable.Range(0, 50), list.OrderBy(i => i));
        Assert.NotEqual(Enumerable.Range(0, 50), list);
        var single = new List<int> { 7 };
        single.Shuffle();
        Assert.Equal(new[] { 7 }, single);

        // Bits 3 and 8 are set, so only layers 3 and 8 count as contained.
        LayerMask mask = 1 << 3 | 1 << 8;
        Assert.True(mask.ContainsLayer(3));
        Assert.True(mask.ContainsLayer(8));
        Assert.False(mask.ContainsLayer(2));
    }
}
