// Stand-in for Unity's runtime services the scripts call: Time, Input, PlayerPrefs (in memory),
// Application, SystemInfo, Debug, Camera, Renderer, Material, Sprite, audio, attributes and WWW.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return Engine.deltaTime; } }
        public static float time { get { return (float)Engine.time; } }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.key == key; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// These are kept only in memory for the life of the process, unlike Unity, which saves
        /// them to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    public static class Application
    {
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static void Quit() { Engine.Quit = true; Engine.Print("quit"); }
        public static void OpenURL(string url) { Engine.Print("open: " + url); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).ToString(); }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
        public static void LogError(object message) { Engine.Print("error: " + message); }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here any active camera counts. Unity takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute, playOnAwake;

        void Start()
        {
            if (playOnAwake) Play();
        }

        /// <summary>Prints the clip's name unless muted.</summary>
        public void Play()
        {
            if (!mute && clip != null) Engine.Print("sound: " + clip.name);
        }

        public void Stop() { }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>No download is made here: the scripts that name it never start one.</summary>
    public class WWW
    {
        public bool isDone;
        public int bytesDownloaded;
        public byte[] bytes = new byte[0];
        public WWW(string url) { }
    }
}
