// Stand-in for Unity's runtime services: Application, Debug, Time, Cursor, Resources, the script
// attributes and SceneManager, only what the game's scripts call, plus the host's members
// (marked "stand-in only").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        public static event Action quitting;

        /// <summary>
        /// Created on use. Setting it is stand-in only (tests point it at a temporary folder).
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static void Quit() => quitting?.Invoke();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void Log(object message, Object context) => Log(message);
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>
        /// Stand-in only: one frame: pending Starts, trigger messages, Updates, then the objects
        /// destroyed during the frame go.
        /// </summary>
        public static void Step(float seconds)
        {
            deltaTime = seconds;
            frameCount++;
            Engine.Step();
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> assets = new();

        /// <summary>
        /// Stand-in only: registers a prefab under its Resources path. It is an asset: never
        /// awakened, updated, hit or destroyed by a scene load. Register it before adding components.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            prefab.asset = true;
            assets[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object =>
            assets.TryGetValue(path, out var prefab) ? prefab as T ?? prefab.GetComponent<T>() : null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order)
        {
        }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }

        public RuntimeInitializeLoadType loadType { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> scenes = new();
        private static Scene active;
        private static bool loadedOnce;

        /// <summary>
        /// Stand-in only: a scene that the host builds in code.
        /// </summary>
        public static void AddScene(string sceneName, Action build) => scenes[sceneName] = build;

        /// <summary>
        /// Stand-in only: as if the program started anew: the scene's objects go, and the next load
        /// runs the AfterSceneLoad methods again.
        /// </summary>
        public static void Reset()
        {
            Engine.Clear();
            active = default;
            loadedOnce = false;
        }

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Destroys the old scene's objects and builds the new one; after the first load, runs each
        /// [RuntimeInitializeOnLoadMethod(AfterSceneLoad)] method once.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            var build = scenes[sceneName];
            Engine.Clear();
            active = new Scene { name = sceneName };
            build();
            if (loadedOnce)
                return;
            loadedOnce = true;
            var methods = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine"))
                .SelectMany(a => a.GetTypes())
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.AfterSceneLoad);
            foreach (var method in methods.ToList())
                method.Invoke(null, null);
        }
    }
}
