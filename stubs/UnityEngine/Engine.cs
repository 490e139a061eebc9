// Stand-in for the engine's player loop: the one part of the engine stand-in that the engine has
// no name for. The host calls Engine.step() once a frame; each frame applies a pending scene
// load, sends Awake and Start, Update, moves coroutines on and runs the trigger overlap step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 0.02f;
        internal static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        // A fresh engine: no objects, no saved values, the clock at zero.
        public static void reset()
        {
            foreach (GameObject go in GameObject.all.ToArray()) go.destroyed = true;
            GameObject.all.Clear();
            routines.Clear();
            touching.Clear();
            PlayerPrefs.saved.Clear();
            SceneManager.reset();
            frame = 0;
        }

        // The live objects, in the order they were made.
        public static GameObject[] objects() { return GameObject.all.ToArray(); }

        public static void step()
        {
            frame++;
            SceneManager.apply();
            GameObject[] objects = GameObject.all.ToArray();
            // Awake comes on the first step after an object is made or its scene applied, not at
            // once on AddComponent or creation as in Unity.
            foreach (GameObject go in objects) awake(go);
            foreach (MonoBehaviour b in running(objects))
            {
                if (b.awoken && !b.started) { b.started = true; call(b, "Start"); }
            }
            foreach (MonoBehaviour b in running(GameObject.all.ToArray()))
            {
                if (b.started) call(b, "Update");
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time + 0.0001f >= r.resumeAt) advance(r);
            }
            overlap();
        }

        static IEnumerable<MonoBehaviour> running(GameObject[] objects)
        {
            foreach (GameObject go in objects)
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                    if (b && b.enabled && go.activeInHierarchy) yield return b;
        }

        internal static void awake(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (!b.awoken && b) { b.awoken = true; call(b, "Awake"); }
            }
            foreach (Transform child in go.transform) awake(child.gameObject);
        }

        // Calls a method by name on one script, as the engine's messages do; false when it has none.
        internal static bool call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
            return true;
        }

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            advance(r);
        }

        static void advance(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            float wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
            r.resumeAt = Time.time + Math.Max(wait, frameTime / 2);
        }

        // Enabled boxes on active objects that overlap; pairs that began or stopped touching get
        // OnTriggerEnter2D / OnTriggerExit2D on both objects.
        static void overlap()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in GameObject.all)
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                    if (box.enabled && go.activeInHierarchy) boxes.Add(box);
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Vector3 a = boxes[i].transform.position, b = boxes[j].transform.position;
                    // Any two enabled boxes count, trigger or not and with no Rigidbody2D. Unity's
                    // 2D physics sends trigger messages only when a trigger collider meets one
                    // with a Rigidbody2D.
                    if (Math.Abs(a.x - b.x) < (boxes[i].size.x + boxes[j].size.x) / 2 && Math.Abs(a.y - b.y) < (boxes[i].size.y + boxes[j].size.y) / 2)
                        now.Add((boxes[i], boxes[j]));
                }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
                if (!touching.Contains((a, b))) trigger("OnTriggerEnter2D", a, b);
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching)
                if (!now.Contains((a, b)) && a && b) trigger("OnTriggerExit2D", a, b);
            touching = now;
        }

        static void trigger(string message, BoxCollider2D a, BoxCollider2D b)
        {
            foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) call(m, message, b);
            foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) call(m, message, a);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Time advances only by frameTime on each step call, not on a real clock. deltaTime stays
        /// 0.02 every frame, where Unity's varies.
        /// </summary>
        public static float time { get { return Engine.frame * Engine.frameTime; } }

        public static float deltaTime { get { return Engine.frameTime; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
