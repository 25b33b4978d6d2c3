// Stand-in for the Unity engine: Random, Time, Debug, Physics, the UI slider, scene loading, and
// the engine's own part that plays a scene frame by frame.
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) =>
            minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive;

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;

        /// <summary>0 to 1, both kept.</summary>
        public static float value => generator.Next(16777217) / 16777216f;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>Writes to standard error, as the player writes its log.</summary>
        public static void Log(object message) => System.Console.Error.WriteLine(message);
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        internal static readonly List<MeshCollider> colliders = new List<MeshCollider>();

        /// <summary>The nearest hit of the ray on the front of a triangle of an active MeshCollider's mesh.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            N.Vector3 from = origin.N, along = N.Vector3.Normalize(direction.N);
            N.Vector3 inverse = new N.Vector3(1 / NotZero(along.X), 1 / NotZero(along.Y), 1 / NotZero(along.Z));
            float nearest = maxDistance;
            bool hit = false;
            foreach (MeshCollider collider in colliders)
            {
                if (collider.sharedMesh == null || !collider.gameObject.activeInHierarchy)
                {
                    continue;
                }
                collider.Place();
                N.Vector3[] vertices = collider.worldVertices;
                int[] triangles = collider.sharedMesh.triangles;
                for (int block = 0; block < collider.blockMin.Length; block++)
                {
                    if (!Crosses(from, inverse, collider.blockMin[block], collider.blockMax[block], nearest))
                    {
                        continue;
                    }
                    int end = System.Math.Min(triangles.Length, (block + 1) * MeshCollider.BlockSize * 3);
                    for (int i = block * MeshCollider.BlockSize * 3; i < end; i += 3)
                    {
                        // Möller–Trumbore. det is above 0 only when the ray meets the triangle's front.
                        N.Vector3 a = vertices[triangles[i]], edge1 = vertices[triangles[i + 1]] - a, edge2 = vertices[triangles[i + 2]] - a;
                        N.Vector3 p = N.Vector3.Cross(along, edge2);
                        float det = N.Vector3.Dot(edge1, p);
                        if (det <= 1e-8f)
                        {
                            continue;
                        }
                        N.Vector3 s = from - a, q = N.Vector3.Cross(s, edge1);
                        float u = N.Vector3.Dot(s, p) / det, v = N.Vector3.Dot(along, q) / det, distance = N.Vector3.Dot(edge2, q) / det;
                        if (u >= 0 && v >= 0 && u + v <= 1 && distance >= 0 && distance < nearest)
                        {
                            nearest = distance;
                            hit = true;
                        }
                    }
                }
            }
            hitInfo = hit ? new RaycastHit { point = new Vector3(from + along * nearest) } : default;
            return hit;
        }

        static float NotZero(float f) => f == 0 ? 1e-30f : f;

        /// <summary>Whether the ray meets the box before the distance nearest.</summary>
        static bool Crosses(N.Vector3 from, N.Vector3 inverse, N.Vector3 min, N.Vector3 max, float nearest)
        {
            N.Vector3 toMin = (min - from) * inverse, toMax = (max - from) * inverse;
            N.Vector3 enters = N.Vector3.Min(toMin, toMax), leaves = N.Vector3.Max(toMin, toMax);
            float enter = System.MathF.Max(System.MathF.Max(enters.X, enters.Y), enters.Z);
            float leave = System.MathF.Min(System.MathF.Min(leaves.X, leaves.Y), leaves.Z);
            return enter <= leave && leave >= 0 && enter <= nearest;
        }
    }

    /// <summary>The engine's own part: the active scene's objects and the frame step that plays them.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

        static void Call(Component component, string name)
        {
            (System.Type, string) key = (component.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
            }
            method?.Invoke(component, null);
        }

        /// <summary>Unloads every object, builds a scene and calls OnValidate on each component, as the editor does.</summary>
        internal static void Load(System.Action build)
        {
            Objects.Clear();
            invokes.Clear();
            Physics.colliders.Clear();
            build();
            foreach (GameObject gameObject in Objects.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    Call(component, "OnValidate");
                }
            }
        }

        /// <summary>One frame: a pending scene load, Start on scripts that have not started, Update on
        /// the started ones, then the Invokes that are due. Objects under an inactive one are skipped.</summary>
        public static void Frame(float deltaTime)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.deltaTime = deltaTime;
            GameObject[] present = Objects.ToArray();
            foreach (string step in new[] { "Start", "Update" })
            {
                foreach (GameObject gameObject in present)
                {
                    if (!gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component component in gameObject.components.ToArray())
                    {
                        if (component is MonoBehaviour script && script.started == (step == "Update"))
                        {
                            script.started = true;
                            Call(script, step);
                        }
                    }
                }
            }
            foreach ((MonoBehaviour target, string method, float time) due in invokes.FindAll(i => i.time <= Time.time))
            {
                invokes.Remove(due);
                Call(due.target, due.method);
            }
            Time.time += deltaTime;
        }

        public static void Play(float seconds, int framesPerSecond = 60)
        {
            for (int i = 0; i < seconds * framesPerSecond; i++)
            {
                Frame(1f / framesPerSecond);
            }
        }
    }
}

namespace UnityEngine.UI
{
    // Stand-in for the Unity engine: the UI slider's value.
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    // Stand-in for the Unity engine: scenes registered by name and loaded at the next frame.
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static Scene active;
        static string pending;

        /// <summary>Registers a scene, as a build's scene list does: build makes its objects.</summary>
        public static void AddScene(string name, System.Action build) => scenes[name] = build;

        public static Scene GetActiveScene() => active;

        /// <summary>As in Unity, the scene is loaded at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending != null)
            {
                active = new Scene { name = pending };
                pending = null;
                Engine.Load(scenes[active.name]);
            }
        }
    }
}
