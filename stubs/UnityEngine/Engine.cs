// Stand-in for the Unity player's frame loop, which these machines lack: the objects of the
// scene, the calls of the scripts' messages by name, and one frame at a time for the example.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroys = new List<Object>();
        internal static int frame;
        internal static float time;
        static HashSet<string> printedLastFrame = new HashSet<string>();
        static HashSet<string> printedThisFrame = new HashSet<string>();

        /// <summary>
        /// One frame: scene loads, Start for scripts that have not started, beforeUpdate (a UI
        /// button's On Click), Update, coroutines, OnGUI, then the frame's destroys and input.
        /// </summary>
        public static void Frame(Action beforeUpdate = null)
        {
            frame++;
            time += FrameTime;
            SceneManager.Advance();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                if (Call(script, "Start") is System.Collections.IEnumerator routine)
                {
                    script.StartCoroutine(routine);
                }
            }
            beforeUpdate?.Invoke();
            foreach (MonoBehaviour script in Scripts().Where(s => s.started))
            {
                Call(script, "Update");
            }
            foreach (MonoBehaviour script in Scripts())
            {
                script.RunCoroutines();
            }
            foreach (MonoBehaviour script in Scripts())
            {
                Call(script, "OnGUI");
            }
            foreach (Object obj in destroys.ToList())
            {
                DestroyNow(obj);
            }
            destroys.Clear();
            Input.mouseHeld = Input.mouseReleased = false;
            Input.keyReleased = KeyCode.None;
            printedLastFrame = printedThisFrame;
            printedThisFrame = new HashSet<string>();
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.activeInHierarchy && !destroys.Contains(o))
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();
        }

        internal static void Wake(MonoBehaviour script)
        {
            Call(script, "Awake");
        }

        /// <summary>
        /// Calls a script's message by name, public or not; an exception is logged, as Unity does.
        /// </summary>
        internal static object Call(MonoBehaviour script, string method, params object[] args)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return info?.Invoke(script, info.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Debug.LogError((e as TargetInvocationException)?.InnerException ?? e);
                return null;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            go.transform.siblings.Remove(go.transform);
            Forget(go);
        }

        /// <summary>
        /// Its children stay under it, so that a script still holding it finds them.
        /// </summary>
        static void Forget(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component part in go.components)
            {
                part.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                Forget(child.gameObject);
            }
        }

        /// <summary>
        /// Prints a log line unless the frame before printed it too, as the Collapse of Unity's
        /// console does, so that what is logged every frame is read once.
        /// </summary>
        internal static void Log(string line)
        {
            if (!printedLastFrame.Contains(line))
            {
                Console.WriteLine(line);
            }
            printedThisFrame.Add(line);
        }
    }
}
