// A plain stand-in for Unity's physics (colliders, CharacterController, Rigidbody, raycasts), written
// for this project from what its scripts call. Every collider is an axis-aligned box. It is not
// Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    /// <summary>An axis-aligned box of size around the object's position plus center.</summary>
    public class Collider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;
    }

    public class BoxCollider : Collider { }

    /// <summary>A box one wide and two high around the object's position; Move is stopped by what it runs into.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        public CharacterController() { size = new Vector3(1, 2, 1); }

        public void Move(Vector3 motion)
        {
            transform.position += motion;
            isGrounded = Physics.Depenetrate(this).y > 0;
        }
    }

    /// <summary>Moves by linearVelocity each physics step and falls under gravity; what it runs into stops it.</summary>
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;

        internal override void PhysicsStep()
        {
            linearVelocity.y += Physics.gravity * Time.fixedDeltaTime;
            transform.position += linearVelocity * Time.fixedDeltaTime;
            if (Physics.Depenetrate(GetComponent<Collider>()).y != 0) linearVelocity.y = 0;
        }
    }

    public static class Physics
    {
        internal const float gravity = -9.81f;

        /// <summary>Enabled colliders of active objects.</summary>
        internal static List<Collider> Colliders()
        {
            var found = new List<Collider>();
            foreach (var g in GameObject.all)
                foreach (var c in g.components)
                    if (c is Collider collider && collider.isActiveAndEnabled) found.Add(collider);
            return found;
        }

        static IEnumerable<Collider> Solid(int layerMask) =>
            Colliders().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        internal static bool Overlap(Collider a, Collider b)
        {
            for (int i = 0; i < 3; i++)
                if (Axis(a.max, i) <= Axis(b.min, i) || Axis(b.max, i) <= Axis(a.min, i)) return false;
            return true;
        }

        /// <summary>
        /// Pushes a body out of each solid collider of another object that it overlaps, along the axis
        /// where it overlaps least, and returns the push: a push upward means it stands on something.
        /// </summary>
        internal static Vector3 Depenetrate(Collider body)
        {
            Vector3 total = Vector3.zero;
            foreach (var c in Solid(~0))
            {
                if (c.transform.root == body.transform.root || !Overlap(body, c)) continue;
                var push = new float[3];
                int axis = 0;
                for (int i = 0; i < 3; i++)
                {
                    float up = Axis(c.max, i) - Axis(body.min, i), down = Axis(c.min, i) - Axis(body.max, i);
                    push[i] = up < -down ? up : down;
                    if (Math.Abs(push[i]) < Math.Abs(push[axis])) axis = i;
                }
                var move = new Vector3(axis == 0 ? push[0] : 0, axis == 1 ? push[1] : 0, axis == 2 ? push[2] : 0);
                body.transform.position += move;
                total += move;
            }
            return total;
        }

        /// <summary>The nearest solid collider of the mask along the ray; one the ray starts inside is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (var c in Solid(layerMask))
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = Axis(origin, i), v = Axis(d, i), lo = Axis(c.min, i), hi = Axis(c.max, i);
                    if (Math.Abs(v) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near < 0 || near > far || near > maxDistance || (hitInfo.collider != null && near >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = origin + d * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Whether a sphere touches a solid collider of the mask.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (var c in Solid(layerMask))
            {
                var nearest = new Vector3(Math.Clamp(position.x, c.min.x, c.max.x), Math.Clamp(position.y, c.min.y, c.max.y),
                                          Math.Clamp(position.z, c.min.z, c.max.z));
                if (Vector3.Distance(position, nearest) <= radius) return true;
            }
            return false;
        }
    }
}
