// Stand-in for UnityEngine's Time, Debug, Application, PlayerPrefs (kept in a file in the working
// directory), the legacy Input, coroutines and their yield instructions, and Gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static float _deltaTime, _unscaledDeltaTime, _time, _unscaledTime;
        internal static bool inFixedStep;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => inFixedStep ? fixedDeltaTime : _deltaTime;
        public static float unscaledDeltaTime => _unscaledDeltaTime;
        public static float time => _time;
        public static float unscaledTime => _unscaledTime;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => World.Print(message?.ToString() ?? "Null");
        /// <summary>
        /// This stub appends the context's name to the text. Unity leaves the message unchanged and
        /// uses the context only to link the entry to that object.
        /// </summary>
        public static void LogWarning(object message, Object context = null) => World.Print("Warning: " + message + (context != null ? $" ({context.name})" : ""));
        /// <summary>
        /// The context is ignored in this stub.
        /// </summary>
        public static void LogError(object message, Object context = null) => World.Print("Error: " + message);
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isQuitting { get; internal set; }
        /// <summary>Ends the host: the frame loop stops taking commands.</summary>
        public static void Quit() => isQuitting = true;
    }

    public static class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.json";
        static Dictionary<string, string> data;

        static Dictionary<string, string> Data
        {
            get
            {
                if (data != null) return data;
                data = File.Exists(FilePath)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    : new Dictionary<string, string>();
                return data;
            }
        }
        internal static void Forget() => data = null;

        public static void SetFloat(string key, float v) => Data[key] = "f" + v.ToString("R", CultureInfo.InvariantCulture);
        public static void SetString(string key, string v) => Data[key] = "s" + v;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Data.TryGetValue(key, out var s) && s[0] == 'f' ? float.Parse(s.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var s) && s[0] == 's' ? s.Substring(1) : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        /// <summary>
        /// Values reach the file only when Save is called; Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
    }

    public enum KeyCode { None, Escape, B, N, M }

    /// <summary>The legacy input: a key pressed by the host is down for the frame that takes the press.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Keyboard.PressedThisFrame(key.ToString().ToLowerInvariant());
    }

    public class YieldInstruction
    {
        internal virtual bool KeepWaiting => false;
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal bool stopped, finished;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
        internal override bool KeepWaiting => !finished && !stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        readonly float until;
        /// <summary>
        /// The end time is fixed at construction, so a reused instance does not wait again. Unity
        /// starts the wait each time the instance is yielded.
        /// </summary>
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
        internal override bool KeepWaiting => Time.time < until;
    }

    public class CustomYieldInstruction : YieldInstruction
    {
        public virtual bool keepWaiting => false;
        internal override bool KeepWaiting => keepWaiting;
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float seconds) { until = Time.unscaledTime + seconds; }
        public override bool keepWaiting => Time.unscaledTime < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
