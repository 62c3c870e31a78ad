// A plain stand-in for Unity's player loop, written for this project: it steps frames of a fixed
// 0.02 s and calls the scripts' messages by name, as Unity does. It is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float step = 0.02f;

        static int frame;
        static float time => frame * step;
        static readonly List<(Behaviour owner, float due, Action act)> timers = new List<(Behaviour, float, Action)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene, the clock and the input, for a new scene.</summary>
        public static void Reset()
        {
            GameObject.all.Clear();
            timers.Clear();
            touching.Clear();
            frame = 0;
            Input.keysDown.Clear();
            Input.mouseButtonsDown.Clear();
            Input.axes.Clear();
            Input.mousePosition = Vector3.zero;
        }

        /// <summary>
        /// One frame: Start once, FixedUpdate, the physics step, Update, the engine's components,
        /// due Invoke calls, clip steps and coroutines, then LateUpdate.
        /// </summary>
        public static void Step()
        {
            foreach (var b in Behaviours())
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            Send("FixedUpdate");
            foreach (var c in Components()) c.PhysicsStep();
            Triggers();
            Send("Update");
            foreach (var c in Components()) c.FrameStep();
            for (int i = 0; i < timers.Count; i++)
            {
                var t = timers[i];
                if (t.due > time + 0.001f || !t.owner.isActiveAndEnabled) continue;
                timers.RemoveAt(i--);
                t.act();
            }
            Send("LateUpdate");
            frame++;
            Input.keysDown.Clear();
            Input.mouseButtonsDown.Clear();
        }

        static List<Component> Components() =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => c is not Behaviour b || b.enabled).ToList();

        static List<MonoBehaviour> Behaviours() => Components().OfType<MonoBehaviour>().ToList();

        static void Send(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && b.isActiveAndEnabled) Call(b, message, null);
        }

        /// <summary>OnTriggerEnter on both sides when a trigger starts to overlap a collider of another object.</summary>
        static void Triggers()
        {
            var colliders = Physics.Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!(a.isTrigger || b.isTrigger) || a.transform.root == b.transform.root || !Physics.Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    a.gameObject.Message("OnTriggerEnter", b);
                    b.gameObject.Message("OnTriggerEnter", a);
                }
            touching = now;
        }

        internal static void Schedule(Behaviour owner, float delay, Action act) => timers.Add((owner, time + delay, act));

        /// <summary>Runs a coroutine to its next yield and schedules the rest after what it yielded.</summary>
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Schedule(owner, routine.Current is WaitForSeconds w ? w.seconds : step, () => Resume(owner, routine));
        }

        /// <summary>Calls a method of the script by name, private ones too; an exception is logged as Unity does.</summary>
        internal static void Call(MonoBehaviour b, string name, object argument)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
