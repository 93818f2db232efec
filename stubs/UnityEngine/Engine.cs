// Stand-in for the Unity engine: the frame loop that Unity runs and the host's hold on it
// (scene list, stepping, quitting). No picture and no sound: the host prints what it wants shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const float Epsilon = 0.0001f;

        // The scenes of the build settings, by name; each builds its scene's objects.
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string Scene { get; private set; }
        public static bool QuitRequested { get; set; }
        public static IEnumerable<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        internal static string sceneToLoad;
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static long frame;

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal string method;
            internal float rate, due;
        }

        // Takes the object and its children out of the scene: a prefab never runs and is never found.
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform.children)
                Prefab(child.gameObject);
            return prefab;
        }

        public static void Load(string scene)
        {
            // Loading destroys the old objects without the OnDisable or OnDestroy messages that
            // Unity sends.
            foreach (GameObject obj in objects.ToArray())
                Kill(obj);
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            sceneToLoad = null;
            Scene = scene;
            Scenes[scene]();
        }

        public static void Run(float seconds)
        {
            for (long frames = (long)Math.Round(seconds / Time.deltaTime); frames > 0 && !QuitRequested; frames--)
                Step();
        }

        public static void Step()
        {
            frame++;
            Time.time = (float)(frame * (double)Time.deltaTime);
            foreach (GameObject obj in objects.ToArray())
            {
                if (obj.started)
                    continue;
                obj.started = true;
                foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToArray())
                    Send(script, "Start");
            }
            // FixedUpdate runs once a frame, and Update reaches disabled scripts too; Unity skips
            // disabled scripts and may run several fixed steps in a frame.
            SendAll("FixedUpdate");
            Physics();
            SendAll("Update");
            foreach (Routine routine in routines.ToArray())
                if (routine.owner.Gone || routine.due <= Time.time + Epsilon && !Advance(routine))
                    routines.Remove(routine);
            foreach (var entry in doomed.ToArray())
            {
                if (entry.at > Time.time + Epsilon)
                    continue;
                doomed.Remove(entry);
                Kill(entry.obj);
            }
            touching.RemoveWhere(pair => pair.Item1.Gone || pair.Item2.Gone);
            Input.keysPressed.Clear();
            if (sceneToLoad != null)
                Load(sceneToLoad);
        }

        // Runs a coroutine to its next yield, or an invoke once; false when it has ended.
        internal static bool Advance(Routine routine)
        {
            if (routine.method != null)
            {
                Send(routine.owner, routine.method);
                routine.due += routine.rate;
                return true;
            }
            if (!routine.steps.MoveNext())
                return false;
            // Any yield other than WaitForSeconds resumes on the next frame; Unity would wait for
            // a yielded coroutine.
            routine.due = Time.time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0.0f);
            return true;
        }

        static void Physics()
        {
            foreach (GameObject obj in objects)
            {
                Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
                if (body != null)
                    obj.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            Collider2D[] colliders = objects.SelectMany(obj => obj.components.OfType<Collider2D>()).ToArray();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the colliders is a trigger;
                    // here any overlapping pair that has a body gets them.
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)
                        continue;
                    bool overlap = a.Overlaps(b);
                    if (overlap == touching.Contains((a, b)))
                        continue;
                    string message = overlap ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    if (overlap)
                        touching.Add((a, b));
                    else
                        touching.Remove((a, b));
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            }
        }

        static void Kill(GameObject obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children.ToArray())
                Kill(child.gameObject);
            obj.transform.parent = null;
        }

        static void SendAll(string message)
        {
            foreach (GameObject obj in objects.ToArray())
                if (obj.started)
                    SendAll(obj, message);
        }

        static void SendAll(GameObject obj, string message, params object[] args)
        {
            foreach (MonoBehaviour script in obj.components.OfType<MonoBehaviour>().ToArray())
                Send(script, message, args);
        }

        // Messages are found by name, private or not. As in Unity, a script's exception is
        // reported and the frame goes on.
        static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
