using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is global state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with the example's scenes registered.</summary>
public abstract class PlayTest : IDisposable
{
    protected PlayTest()
    {
        Player.Reset();
        Scenes.Register();
    }

    public void Dispose() => Player.Reset();

    /// <summary>Builds and loads a scene, as a scene file would hold it.</summary>
    protected static void Build(Action build)
    {
        Player.AddScene("Test", build);
        SceneManager.LoadScene("Test");
    }

    protected static void Near(Vector3 expected, Vector3 actual, float precision = 0.01f) =>
        Assert.True((expected - actual).sqrMagnitude < precision * precision, $"expected {expected}, got {actual}");
}
