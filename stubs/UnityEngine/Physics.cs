// Stand-in for the Unity engine: a small 2D physics (gravity, bodies that stop on the ground,
// collision and trigger messages, overlap queries) and the orthographic camera.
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

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    /// <summary>
    /// Mass 1, so an impulse is added to the velocity as it is.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        internal HashSet<Collider2D> touching = new HashSet<Collider2D>();

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
    }

    /// <summary>
    /// Each shape is a box of half size Half with corners rounded by Round: a circle is all
    /// corner, a box has none. Both scale with the object.
    /// </summary>
    public abstract class Collider2D : Component
    {
        public bool isTrigger;

        internal Vector2 Center => transform.position;
        internal abstract Vector2 Half { get; }
        internal abstract float Round { get; }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Half => Vector2.zero;
        internal override float Round => radius * Mathf.Max(Mathf.Abs(transform.localScale.x), Mathf.Abs(transform.localScale.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Vector2 Half => new Vector2(size.x * Mathf.Abs(transform.localScale.x), size.y * Mathf.Abs(transform.localScale.y)) * 0.5f;
        internal override float Round => 0f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        /// <summary>
        /// Gaps up to this count as touching, so a body resting on the ground stays in contact.
        /// </summary>
        private const float ContactGap = 0.01f;

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircleAll(point, radius, layerMask).FirstOrDefault();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Gap(point, Vector2.zero, radius, c) <= 0f).ToArray();
        }

        private static Collider2D[] Colliders() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToArray();

        private static float Gap(Vector2 center, Vector2 half, float round, Collider2D other)
        {
            var d = center - other.Center;
            var gap = new Vector2(Math.Max(Math.Abs(d.x) - half.x - other.Half.x, 0f), Math.Max(Math.Abs(d.y) - half.y - other.Half.y, 0f));
            return gap.magnitude - round - other.Round;
        }

        private static float Gap(Collider2D a, Collider2D b) => Gap(a.Center, a.Half, a.Round, b);

        /// <summary>
        /// Moves the bodies that are not kinematic by gravity and velocity, stops them on top of
        /// solid colliders without a body (the ground), and sends OnCollisionEnter2D and
        /// OnTriggerEnter2D to a body on first touch.
        /// </summary>
        internal static void Step(float dt)
        {
            var colliders = Colliders();
            var solid = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToArray();
            foreach (var body in colliders.Select(c => c.GetComponent<Rigidbody2D>()).Where(b => b != null).Distinct().ToArray())
            {
                var own = body.GetComponent<Collider2D>();
                if (!body.isKinematic)
                {
                    body.velocity += gravity * (body.gravityScale * dt);
                    body.position += body.velocity * dt;
                    foreach (var ground in solid.Where(s => Gap(own, s) < 0f))
                    {
                        var top = ground.Center.y + ground.Half.y + ground.Round;
                        body.position = new Vector2(body.position.x, top + own.Half.y + own.Round);
                        body.velocity = Vector2.zero;
                    }
                }
                var before = body.touching;
                body.touching = colliders.Where(c => (c.isTrigger || solid.Contains(c)) && c.gameObject != body.gameObject && Gap(own, c) <= ContactGap).ToHashSet();
                foreach (var other in body.touching.Except(before).ToArray())
                {
                    foreach (var behaviour in body.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live).ToArray())
                    {
                        if (other.isTrigger)
                        {
                            behaviour.Send("OnTriggerEnter2D", other);
                        }
                        else
                        {
                            behaviour.Send("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Orthographic, size 5, on a 1920 × 1080 screen whose origin is at the bottom left.
    /// </summary>
    public class Camera : Component
    {
        private const float Size = 5f;
        private const float Width = 1920f;
        private const float Height = 1080f;

        public static Camera main => GameObject.all.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>
        /// The point lies z in front of the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x / Width * 2f - 1f) * Size * Width / Height, c.y + (position.y / Height * 2f - 1f) * Size, c.z + position.z);
        }
    }
}
