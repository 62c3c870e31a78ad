// A plain stand-in for Unity's UI (uGUI and TextMeshPro), its NavMeshAgent and the Visual Scripting
// namespace, written for this project from what its scripts and its scene call. It is not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        float fill = 1;

        public Sprite sprite;
        /// <summary>Kept between 0 and 1, as uGUI does.</summary>
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks its object straight toward the destination at speed, on the level it stands.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;

        public float speed = 3.5f;
        public float angularSpeed = 120;
        public bool isStopped;
        public bool pathPending => false;
        public Vector3 velocity { get; private set; }
        public float remainingDistance => destination is Vector3 d ? Flat(d - transform.position).magnitude : 0;

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal override void FrameStep()
        {
            velocity = Vector3.zero;
            float left = remainingDistance;
            if (isStopped || left < 1e-4f) return;
            Vector3 direction = Flat(destination.Value - transform.position) / left;
            velocity = direction * speed;
            transform.position += direction * Math.Min(left, speed * Time.deltaTime);
        }
    }
}

namespace Unity.VisualScripting
{
    // Only named by the scripts' using directives. An empty namespace is not kept in the assembly,
    // so this one type carries it.
    internal static class Namespace { }
}
