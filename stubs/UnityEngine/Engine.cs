// Engine stand-in (not the engine): the messages by name, coroutines and the frame step that a host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the routine to its first yield at once; it goes on while the object is hidden.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            Engine.routines.Add(c);
            Engine.Next(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Engine.routines.Remove(routine);
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float wait;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    /// <summary>The host's side: load the scene built in code, step frames, look at what is there.</summary>
    public static class Engine
    {
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static bool loaded;

        public static IEnumerable<GameObject> Roots => all.OfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject).ToList();

        internal static T Find<T>() => all.OfType<T>().FirstOrDefault();
        internal static IEnumerable<T> FindAll<T>() => all.OfType<T>().ToList();

        /// <summary>Awake for every component already active, then OnEnable for each.</summary>
        public static void Load()
        {
            loaded = true;
            Enable(Roots.Where(r => r.activeSelf).SelectMany(Live).ToList());
        }

        /// <summary>Forgets the scene, with no messages.</summary>
        public static void Unload()
        {
            foreach (var c in all) c.destroyed = c.gameObject.destroyed = true;
            all.Clear();
            routines.Clear();
            loaded = false;
        }

        /// <summary>One frame: Starts, Updates, then coroutines.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var live = all.OfType<MonoBehaviour>().Where(m => m.awoken && m.gameObject.activeInHierarchy).ToList();
            foreach (var m in live.Where(m => !m.started))
            {
                m.started = true;
                Send(m, "Start");
            }
            foreach (var m in live.Where(m => !m.destroyed && m.gameObject.activeInHierarchy)) Send(m, "Update");
            foreach (var c in routines.ToList())
            {
                if (routines.Contains(c) && (c.wait -= deltaTime) < 1e-4f) Next(c);
            }
        }

        internal static void Next(Coroutine c)
        {
            if (!c.routine.MoveNext()) routines.Remove(c);
            else c.wait = c.routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        internal static List<MonoBehaviour> Live(GameObject go) =>
            go.components.OfType<MonoBehaviour>().Concat(go.transform.children.Where(c => c.gameObject.active).SelectMany(c => Live(c.gameObject))).ToList();

        internal static void Enable(List<MonoBehaviour> list)
        {
            foreach (var m in list.Where(m => !m.awoken))
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (var m in list.Where(m => !m.destroyed)) Send(m, "OnEnable");
        }

        /// <summary>Calls the message by name, private or public, as the engine does.</summary>
        internal static void Send(MonoBehaviour m, string message)
        {
            for (var t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method == null) continue;
                method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
    }
}
