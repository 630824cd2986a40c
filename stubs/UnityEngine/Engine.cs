// Stand-in for Unity's engine: the frame loop (Start, Update, coroutines, trigger messages, Destroy, scene
// loads) and the static services that the scripts call: Time, Input, Random, Application, SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Host")]

namespace UnityEngine
{
    internal static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();   // live objects, in creation order
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene, loadingScene;
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // A new player: nothing of a game before it is left
        internal static void Reset()
        {
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            scenes.Clear();
            Resources.prefabs.Clear();
            touching.Clear();
            Time.frameCount = 0;
            Input.mousePosition = default;
            Input.mouseDown = false;
            Application.quit = false;
            activeScene = loadingScene = null;
        }

        // A prefab is never updated nor found: only its copies are live
        internal static void MakePrefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var child in root.transform.children)
                MakePrefab(child.gameObject);
        }

        internal static void LoadScene(string name)
        {
            activeScene = name;
            scenes[name]();
        }

        // runs one frame; true when a scene was loaded at its end
        internal static bool Frame()
        {
            Time.frameCount++;
            foreach (var b in Behaviours())
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (var b in Behaviours())
                if (b.started && b.gameObject.activeInHierarchy && !b.gameObject.destroyed)
                    b.Send("Update");
            // Coroutines keep running while their object is inactive in this stub, unlike Unity,
            // which stops a behaviour's coroutines when its object is deactivated; here only
            // Remove or StopAllCoroutines ends them.
            foreach (var r in routines.ToArray())
                if (!r.done && Time.time >= r.resumeAt)
                    Step(r);
            routines.RemoveAll(r => r.done);
            Triggers();

            // a clip that does not loop is over at the end of the frame
            foreach (var source in objects.SelectMany(o => o.components.OfType<AudioSource>()))
                if (!source.loop)
                    source.Stop();

            foreach (var go in destroying.ToArray())
            {
                go.transform.parent?.children.Remove(go.transform);
                Remove(go);
            }
            destroying.Clear();

            if (loadingScene != null)
            {
                foreach (var root in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                    Remove(root);
                var name = loadingScene;
                loadingScene = null;
                LoadScene(name);
                return true;
            }
            return false;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Remove(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var r in routines)
                if (r.owner.gameObject == go)
                    r.done = true;
            foreach (var child in go.transform.children)
                Remove(child.gameObject);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        // runs the coroutine to its next yield
        static void Step(Routine r)
        {
            if (!r.body.MoveNext())
                r.done = true;
            else
                r.resumeAt = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
        }

        // boxes that overlap send the trigger messages where one of the two has a Rigidbody2D
        static void Triggers()
        {
            // Any two overlapping boxes send trigger messages in this stub, unlike Unity, which
            // sends OnTriggerEnter2D only where one of the colliders is a trigger and sends
            // collision messages otherwise.
            var boxes = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<BoxCollider2D>()).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    Send(a, b, touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                }
            }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && objects.Contains(a.gameObject) && objects.Contains(b.gameObject))
                    Send(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            var (ac, ah) = a.Box();
            var (bc, bh) = b.Box();
            return Math.Abs(ac.x - bc.x) < ah.x + bh.x && Math.Abs(ac.y - bc.y) < ah.y + bh.y;
        }

        static void Send(BoxCollider2D a, BoxCollider2D b, string message)
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!a.gameObject.destroyed && !b.gameObject.destroyed)
                    m.Send(message, b);
            foreach (var m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!a.gameObject.destroyed && !b.gameObject.destroyed)
                    m.Send(message, a);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static int frameCount;
        /// <summary>
        /// Each frame lasts exactly 1/60 s in this stub, unlike Unity, which measures it, so time
        /// is frameCount/60: frame 120 gives 2 seconds.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => frameCount / 60f;
    }

    public static class Input
    {
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can be down in this stub, while Unity reads each button.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseDown;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        internal static bool quit;
        /// <summary>
        /// Quit only sets the flag that the host's loop stops on, unlike Unity, where it closes the
        /// player.
        /// </summary>
        public static void Quit() { quit = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // the scene is loaded after the frame
        public static void LoadScene(string sceneName) { Engine.loadingScene = sceneName; }
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
