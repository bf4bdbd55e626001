// Stand-in for the engine's player loop (UnityEngine): the scene's objects and their messages
// (Awake, OnEnable, Start, Update, OnDisable, OnTriggerEnter), coroutines, trigger contacts,
// destruction at the end of the frame and scene loading. The host runs it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every object of the scene, prefab templates included, in creation order.</summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();

        internal static readonly List<GameObject> Doomed = new List<GameObject>();
        internal static readonly List<Routine> Routines = new List<Routine>();
        internal static int SceneToLoad = -1;

        private static readonly HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool building;

        internal class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public float WakeTime;
        }

        /// <summary>Trigger contacts, Start for new behaviours, Update, coroutines, then the
        /// destructions and the scene load asked for during the frame. What the host's input asked
        /// for between frames is done first.</summary>
        public static void Frame()
        {
            EndOfFrame();
            Touch();

            List<Routine> routines = Routines.ToList();
            List<MonoBehaviour> behaviours = Objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();

            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in behaviours.Where(b => b && b.enabled && b.gameObject.activeInHierarchy))
                Send(b, "Update");

            foreach (Routine r in routines.Where(Routines.Contains))
            {
                if (!r.Owner || !r.Owner.gameObject.activeInHierarchy || (Time.time >= r.WakeTime && !Step(r)))
                    Routines.Remove(r);
            }

            EndOfFrame();
            Time.time += Time.deltaTime;
        }

        private static void EndOfFrame()
        {
            foreach (GameObject o in Doomed.ToList())
                Remove(o);
            Doomed.Clear();
            if (SceneToLoad >= 0)
                LoadScene();
        }

        /// <summary>Runs a coroutine to its next yield; false once it has ended.</summary>
        internal static bool Step(Routine r)
        {
            if (!r.Steps.MoveNext()) return false;
            // Only WaitForSeconds delays a coroutine; any other yielded value resumes it next
            // frame. Unity, unlike this stub, waits for a yielded Coroutine or WaitForEndOfFrame.
            r.WakeTime = r.Steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
                methods[(b.GetType(), message)] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void SetLive(MonoBehaviour b, bool on)
        {
            if (b.live == on) return;
            b.live = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Awake and OnEnable, or OnDisable, through an object and its active children.</summary>
        internal static void Activate(GameObject go, bool on)
        {
            if (building) return;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                if (on && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && b.awoken)
                    SetLive(b, on);
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf)
                    Activate(child.gameObject, on);
            }
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            var copy = new GameObject(source.name, types) { tag = source.tag, active = source.active };
            foreach (Component c in source.components)
            {
                Component to = c is Transform ? copy.transform : copy.Attach(c.GetType());
                // Only public instance fields are copied, and references stay as they are. Unity's
                // Instantiate also copies private serialized fields and points references inside
                // the copied hierarchy at the copies.
                foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    field.SetValue(to, field.GetValue(c));
            }
            copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform)
                Copy(child.gameObject, copy.transform);
            return copy;
        }

        private static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy)
                Activate(go, false);
            go.transform.SetParent(null, false);
            Forget(go);
        }

        private static void Forget(GameObject go)
        {
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            Objects.Remove(go);
            foreach (Transform child in go.transform)
                Forget(child.gameObject);
        }

        /// <summary>Unloads every object, then builds the scene and wakes its objects.</summary>
        private static void LoadScene()
        {
            int index = SceneToLoad;
            SceneToLoad = -1;
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
                Remove(root);
            Routines.Clear();
            contacts.Clear();

            building = true;
            SceneManager.BuildSettings[index].Build();
            building = false;
            foreach (GameObject root in Objects.Where(o => o.transform.parent == null && o.activeSelf).ToList())
                Activate(root, true);
        }

        /// <summary>OnTriggerEnter, once, to both objects of each pair of enabled sphere colliders,
        /// one of them a trigger, that have come closer than their radii.</summary>
        private static void Touch()
        {
            List<SphereCollider> colliders = Objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.GetComponents<SphereCollider>()).Where(c => c.enabled).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    // Contacts here come from sphere distances alone, and ending a contact sends
                    // nothing. In Unity, trigger messages need a Rigidbody on one side, and
                    // OnTriggerExit is sent when a contact ends.
                    if ((a.transform.position - b.transform.position).magnitude >= a.radius + b.radius)
                        contacts.Remove((a, b));
                    else if (contacts.Add((a, b)))
                    {
                        Enter(a, b);
                        Enter(b, a);
                    }
                }
            }
        }

        private static void Enter(Collider self, Collider other)
        {
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
                Send(b, "OnTriggerEnter", other);
        }
    }
}
