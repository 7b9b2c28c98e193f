// Stand-in for the Unity engine (UnityEngine): plain 2D physics, enough for a body that falls,
// is moved by its velocity and touches triggers. Not part of the game.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum RigidbodyType2D {
        Dynamic,
        Static
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
    }

    public struct ContactFilter2D {
        public ContactFilter2D NoFilter() => this;
    }

    public class Collider2D : Component {
        public bool isTrigger;

        internal virtual (Vector2 min, Vector2 max) Bounds => (transform.position, transform.position);

        internal bool Overlaps(Collider2D other) {
            var (a0, a1) = Bounds;
            var (b0, b1) = other.Bounds;
            return a0.x < b1.x && b0.x < a1.x && a0.y < b1.y && b0.y < a1.y;
        }

        /// <summary>Fills results with the active colliders this one overlaps; returns how many.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results) {
            var hits = Physics2D.Colliders().Where(c => c != this && Overlaps(c)).Take(results.Length).ToArray();
            hits.CopyTo(results, 0);
            return hits.Length;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal override (Vector2 min, Vector2 max) Bounds {
            get {
                Vector3 p = transform.position, s = transform.lossyScale;
                float w = System.Math.Abs(size.x * s.x) / 2, h = System.Math.Abs(size.y * s.y) / 2;
                return (new Vector2(p.x - w, p.y - h), new Vector2(p.x + w, p.y + h));
            }
        }
    }

    internal static class Physics2D {
        internal const float gravity = -9.81f;
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static IEnumerable<Collider2D> Colliders() => Engine.ActiveObjects().SelectMany(g => g.components).OfType<Collider2D>();

        /// <summary>
        /// Gravity and velocity move dynamic bodies; OnTriggerEnter2D goes to both sides once, when
        /// a dynamic body starts to overlap another collider and either is a trigger.
        /// </summary>
        internal static void Step(float dt) {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var all = Colliders().ToList();
            foreach (var body in Engine.ActiveObjects().SelectMany(g => g.components).OfType<Rigidbody2D>().ToList()) {
                if (body.bodyType != RigidbodyType2D.Dynamic) continue;
                body.velocity.y += gravity * dt;
                body.transform.position += (Vector3)body.velocity * dt;
                foreach (var own in body.gameObject.components.OfType<Collider2D>()) {
                    foreach (var other in all) {
                        if (other.gameObject == body.gameObject || !(own.isTrigger || other.isTrigger) || !own.Overlaps(other)) continue;
                        now.Add((own, other));
                        if (touching.Contains((own, other))) continue;
                        Engine.SendAll(own.gameObject, "OnTriggerEnter2D", other);
                        Engine.SendAll(other.gameObject, "OnTriggerEnter2D", own);
                    }
                }
            }
            touching = now;
        }
    }
}
