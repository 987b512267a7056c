// Stand-in for the Unity engine: the engine's loop, and the host's side of it. A host registers
// the scenes, presses keys and runs the frames; the console is the screen and the speaker.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds each scene by name, as a scene file would hold it.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static string nextScene;
        internal static Text openText;
        static double openedAt;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly List<Routine> routines = new List<Routine>();
        static List<MonoBehaviour> loading;
        static int frame;
        static double time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public bool endOfFrame;
            public int wakeFrame;
            public double wakeTime;
        }

        /// <summary>The key reads as down during the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        /// <summary>Runs one frame of the given length in seconds of game time.</summary>
        public static void Frame(float deltaTime)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            (down, pressed) = (pressed, down);
            pressed.Clear();
            List<MonoBehaviour> starting;
            while ((starting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var b in starting)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (var b in Behaviours()) Send(b, "Update");
            foreach (var r in routines.Where(r => !r.endOfFrame && r.wakeFrame <= frame && r.wakeTime <= time).ToList()) Step(r);
            foreach (var r in routines.Where(r => r.endOfFrame).ToList()) Step(r);
            if (nextScene != null) Load();
            if (time - openedAt > 0.1) EndLine();
        }

        /// <summary>Writes a line to the console, after any text line left open.</summary>
        public static void Print(string line)
        {
            EndLine();
            Console.WriteLine(line);
        }

        /// <summary>The text's console line stays open until it has not grown for a tenth of a second.</summary>
        internal static void Opened(Text text)
        {
            openText = text;
            openedAt = time;
        }

        internal static void EndLine()
        {
            if (openText is not null) Console.WriteLine();
            openText = null;
        }

        internal static void Added(Component component)
        {
            if (component is not MonoBehaviour b) return;
            if (loading != null) loading.Add(b);
            else Send(b, "Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static MonoBehaviour[] Behaviours() => Object.FindObjectsOfType<MonoBehaviour>();

        static void Send(MonoBehaviour b, string message) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);

        /// <summary>Runs a coroutine to its next yield, which says when it runs again.</summary>
        static void Step(Routine r)
        {
            if (r.owner == null || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.wakeFrame = frame + 1;
            r.wakeTime = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        /// <summary>Destroys what is not kept, builds the next scene, then wakes all that it made.</summary>
        static void Load()
        {
            var scene = nextScene;
            nextScene = null;
            Print("Scene: " + scene);
            foreach (var g in objects.Where(g => !g.kept)) g.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            loading = new List<MonoBehaviour>();
            Scenes[scene]();
            var waking = loading;
            loading = null;
            foreach (var b in waking) Send(b, "Awake");
        }
    }
}
