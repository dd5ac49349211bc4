// Stand-in for FMOD for Unity (FMODUnity, FMOD.Studio): emitters and buses record what they are told
// (plays, stops, parameters, volume); an emitter also plays or stops when its object is enabled or
// disabled, as it is set to; nothing is heard.
using System.Collections.Generic;

namespace FMOD
{
    public enum RESULT { OK }
}

namespace FMOD.Studio
{
    public struct Bus
    {
        internal static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
        internal string path;
        public RESULT setVolume(float volume) { volumes[path] = volume; return RESULT.OK; }
        public RESULT getVolume(out float volume) { volume = volumes.TryGetValue(path, out float v) ? v : 1; return RESULT.OK; }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        public static FMOD.Studio.Bus GetBus(string path) => new FMOD.Studio.Bus { path = path };
    }

    /// <summary>The object events an emitter can play or stop its event on.</summary>
    public enum EmitterGameEvent { None, ObjectEnable, ObjectDisable }

    public class StudioEventEmitter : UnityEngine.MonoBehaviour
    {
        public EmitterGameEvent PlayEvent, StopEvent;
        void OnEnable() => HandleGameEvent(EmitterGameEvent.ObjectEnable);
        void OnDisable() => HandleGameEvent(EmitterGameEvent.ObjectDisable);
        void HandleGameEvent(EmitterGameEvent e)
        {
            if (PlayEvent == e) Play();
            if (StopEvent == e) Stop();
        }
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public bool IsPlaying() => playing;
        bool playing;
        public int Plays { get; private set; }
        public void Play() { playing = true; Plays++; }
        public void Stop() => playing = false;
        public void SetParameter(string name, float value) => parameters[name] = value;
        public float GetParameter(string name) => parameters.TryGetValue(name, out float v) ? v : 0;
    }
}
