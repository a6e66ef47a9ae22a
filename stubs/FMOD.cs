// Plain stand-in for FMOD Studio's Unity integration (FMOD.Studio, FMODUnity), written only so that this
// project's code runs outside Unity: it plays no sound, it keeps each event instance's named parameters and
// whether it plays, so that a host can show them.
using System;
using System.Collections.Generic;
using FMOD.Studio;

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

    /// <summary>What an event instance holds, for the host to read.</summary>
    public sealed class EventState
    {
        public readonly string path;
        public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool playing, paused;
        internal bool released;
        public EventState(string path) => this.path = path;
    }

    /// <summary>A handle; the default one, and one whose instance was freed (released and stopped), ignores calls and reads 0.</summary>
    public struct EventInstance
    {
        internal EventState state;

        private EventState Live => state != null && FMODUnity.RuntimeManager.instances.Contains(state) ? state : null;

        public void start()
        {
            if (Live != null) Live.playing = true;
        }

        public void stop(STOP_MODE mode)
        {
            if (Live == null) return;
            state.playing = false;
            Free();
        }

        public void release()
        {
            if (Live == null) return;
            state.released = true;
            Free();
        }

        private void Free()
        {
            if (state.released && !state.playing) FMODUnity.RuntimeManager.instances.Remove(state);
        }

        public void setPaused(bool paused)
        {
            if (Live != null) Live.paused = paused;
        }

        public void setParameterByName(string name, float value)
        {
            if (Live != null) Live.parameters[name] = value;
        }

        public void getParameterByName(string name, out float value)
        {
            if (Live == null || !state.parameters.TryGetValue(name, out value)) value = 0;
        }
    }
}

namespace FMODUnity
{
    public sealed class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        internal static readonly List<EventState> instances = new List<EventState>();

        /// <summary>The instances created and not yet freed, oldest first.</summary>
        public static IReadOnlyList<EventState> Instances => instances;

        public static EventInstance CreateInstance(string path)
        {
            var state = new EventState(path);
            instances.Add(state);
            return new EventInstance { state = state };
        }
    }
}
