// Stand-in for the game engine (namespace UnityEngine): time, screen, touch and key input, log,
// application data folder and the physics ray cast. The player host sets the input for one frame.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime = 1f / 30f;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape }

    public struct Touch
    {
        /// <summary>Pixels, origin at the bottom left of the screen.</summary>
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode? keyUp;

        /// <summary>Where the finger of the current touch went down.</summary>
        internal static Vector2 touchBeganPosition;

        public static int touchCount { get { return touches.Length; } }

        public static bool GetKeyUp(KeyCode key) { return keyUp == key; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>PERSISTENT_DATA_PATH, else data/ under the working folder; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                    dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetFullPath("data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Physics
    {
        /// <summary>
        /// Nearest hit among enabled colliders of active objects. A collider is the box centred on
        /// its transform's position, sized by its localScale.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            foreach (GameObject o in FrameLoop.objects)
            {
                Collider c = o.collider;
                if (c == null || !c.enabled || !o.activeInHierarchy)
                    continue;
                float t = BoxDistance(ray, o.transform.position, o.transform.localScale);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                {
                    hitInfo.collider = c;
                    hitInfo.distance = t;
                    hitInfo.point = ray.origin + ray.direction * t;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Distance along the ray to where it enters the box, or -1 when it misses.</summary>
        static float BoxDistance(Ray ray, Vector3 centre, Vector3 size)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] c = { centre.x, centre.y, centre.z };
            float[] s = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
            float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float min = c[i] - s[i], max = c[i] + s[i];
                if (d[i] == 0)
                {
                    if (o[i] < min || o[i] > max)
                        return -1;
                    continue;
                }
                float t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                enter = Math.Max(enter, Math.Min(t1, t2));
                leave = Math.Min(leave, Math.Max(t1, t2));
            }
            return enter <= leave && enter >= 0 ? enter : -1;
        }
    }
}
