/*
 * Starts and kills an external recording process through OBSRecorderSwitch components built into
 * small scenes. Obs locates the program the recorder launches, and the environment variable names
 * a temporary file where that program's arguments are expected to appear. The switch acts on the
 * first frame after the scene loads, and the recorder keeps its process in a private field that
 * the test reads by reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using YOLO;

/// <summary>OBSRecorder pointed at the OBS stand-in in stubs/, driven by OBSRecorderSwitch.</summary>
public class OBSRecorderTests : PlayTest
{
    private static string Obs()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "stubs", "obs-studio"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "stubs", "obs-studio");
    }

    private static void Switch(string action) => new GameObject("Switch").AddComponent<OBSRecorderSwitch>().Set("actionOnStart", action);

    [Fact]
    public void ASwitchStartsAndKillsTheRecording()
    {
        var notes = Path.GetTempFileName();
        // Tells the launched program which temporary file should receive its arguments.
        Environment.SetEnvironmentVariable("OBS_STUB_ARGS", notes);
        Build(() =>
        {
            new GameObject("Recorder").AddComponent<OBSRecorder>().Set("obsPath", Obs());
            Switch("StartRecording");
        });
        // One frame lets the switch run its start action.
        Player.Frame();
        // Reads the private process field of the singleton recorder to watch the launched process
        // directly.
        var process = (Process)typeof(OBSRecorder).GetField("process", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(OBSRecorder.Instance);
        // The launched process writes on its own schedule, so this polls every 50 ms, up to 100
        // times (about 5 s), until the file has content.
        for (int i = 0; i < 100 && new FileInfo(notes).Length == 0; i++) System.Threading.Thread.Sleep(50);
        Assert.Equal("--startrecording --minimize-to-tray", File.ReadAllText(notes).Trim());
        Assert.False(process.HasExited);

        Build(() => Switch("KillRecording"));
        Player.Frame();
        // WaitForExit(5000) returns false if the process is still running after 5 s.
        Assert.True(process.WaitForExit(5000));
        File.Delete(notes);
    }

    [Fact]
    public void WithNoRecorderASwitchDoesNothing()
    {
        // With no recorder in the scene, Instance stays null and the switch's start action must
        // not throw.
        Build(() => Switch("StartRecording"));
        Player.Frame();
        Assert.Null(OBSRecorder.Instance);
    }
}
