// Stand-in for the game engine's player loop (namespace UnityEngine): calls the scripts' message
// methods by reflection, as the engine does, runs coroutines and advances time one fixed step a
// frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static int frameCount;

        /// <summary>Clears the scene and every piece of engine state, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            Camera.onPreRender = null;
            GUI.calls.Clear();
            frameCount = 0;
            Time.time = 0;
            Input.touches = new Touch[0];
            Input.keyUp = null;
        }

        public static GameObject Find(string name)
        {
            return objects.Find(o => o.name == name);
        }

        /// <summary>
        /// One frame: pending Awake, pending Start, Update, due coroutines, Camera.onPreRender for
        /// each enabled camera, OnGUI; then time advances and the one-frame input is cleared.
        /// </summary>
        public static void RunFrame()
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                Input.touchBeganPosition = Input.touches[0].position;

            ForEachBehaviour(false, b => { if (!b.awoken) { b.awoken = true; Call(b, "Awake"); } });
            ForEachBehaviour(true, b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
            ForEachBehaviour(true, b => Call(b, "Update"));

            foreach (Coroutine c in coroutines.ToArray())
                if (c.resumeFrame <= frameCount && c.resumeTime <= Time.time + 1e-4f)
                    Step(c);

            foreach (GameObject o in objects.ToArray())
            {
                Camera cam = o.GetComponent<Camera>();
                if (cam != null && cam.enabled && o.activeInHierarchy && Camera.onPreRender != null)
                    Camera.onPreRender(cam);
            }

            GUI.calls.Clear();
            ForEachBehaviour(true, b => Call(b, "OnGUI"));

            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            Input.touches = new Touch[0];
            Input.keyUp = null;
        }

        /// <summary>The app leaves (true) or comes back to (false) the foreground.</summary>
        public static void SendApplicationPause(bool pause)
        {
            ForEachBehaviour(false, b => Call(b, "OnApplicationPause", pause));
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine to its next yield and sets when it is due again.</summary>
        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                coroutines.Remove(c);
                return;
            }
            c.resumeFrame = frameCount + 1;
            c.resumeTime = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        static void ForEachBehaviour(bool enabledOnly, Action<MonoBehaviour> action)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.gameObject.activeInHierarchy && (b.enabled || !enabledOnly))
                    action(b);
        }

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length)
                return;
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
