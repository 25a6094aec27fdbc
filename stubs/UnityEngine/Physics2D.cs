// Stand-in for Unity's 2D physics (not rebuilt): the least that lets the scripts run. Dynamic
// bodies fall, rest on static boxes (and ride a surface effector), are pushed out of the solid
// circles of kinematic bodies (a tooth on its gear) and leave them at the tooth's own speed plus a
// bounce of a fifth of the speed they came in with, and every pair of colliders that starts to
// overlap, one of them on a dynamic body, is told so once. A body on layer 15 (the game's stars)
// passes through kinematic bodies, as the game's layers have it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        internal const float FixedStep = 0.02f;

        public static Vector2 gravity = new Vector2(0, -9.81f);

        const int StarLayer = 15;
        const float Bounce = 0.2f;

        static HashSet<(int, int, int, int)> s_Contacts = new HashSet<(int, int, int, int)>();

        /// <summary>
        /// Where each collider of a kinematic body was at the last frame, and its speed over that frame:
        /// the game turns the gears on frames, between the fixed steps.
        /// </summary>
        static Dictionary<Collider2D, (Vector3 center, float time, Vector3 velocity)> s_Kinematic = new Dictionary<Collider2D, (Vector3, float, Vector3)>();

        struct Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector3 center;
            public float radius;
            public float halfX;
            public float halfY;
            public Vector3 velocity;
        }

        internal static void Step()
        {
            List<Shape> shapes = new List<Shape>();
            List<Shape> moving = new List<Shape>();
            Dictionary<Collider2D, (Vector3, float, Vector3)> kinematic = new Dictionary<Collider2D, (Vector3, float, Vector3)>();
            foreach (Component c in Scene.s_Components.ToArray())
            {
                Collider2D collider = c as Collider2D;
                if (collider == null || collider.m_Destroyed || !collider.enabled || !collider.gameObject.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody2D body = collider.attachedRigidbody;
                if (body != null && !body.isKinematic)
                {
                    Transform t = body.transform;
                    body.velocity = new Vector2(body.velocity.x + gravity.x * FixedStep, body.velocity.y + gravity.y * FixedStep);
                    t.position = t.position + new Vector3(body.velocity.x, body.velocity.y, 0) * FixedStep;
                }
                Shape shape = MakeShape(collider, body);
                if (body != null && body.isKinematic)
                {
                    (Vector3 center, float time, Vector3 velocity) last;
                    if (s_Kinematic.TryGetValue(collider, out last) && last.time < Time.time)
                    {
                        last = (shape.center, Time.time, (shape.center - last.center) * (1 / (Time.time - last.time)));
                    }
                    else if (last.time == 0)
                    {
                        last = (shape.center, Time.time, Vector3.zero);
                    }
                    shape.velocity = last.velocity;
                    kinematic[collider] = last;
                }
                shapes.Add(shape);
                if (body != null && !body.isKinematic)
                {
                    moving.Add(shape);
                }
            }

            for (int i = 0; i < moving.Count; i++)
            {
                Shape m = moving[i];
                foreach (Shape s in shapes)
                {
                    BoxCollider2D box = s.collider as BoxCollider2D;
                    if (s.body == null && box != null && !box.isTrigger && !m.collider.isTrigger && Overlaps(m, s) && m.center.y >= s.center.y)
                    {
                        float top = s.center.y + s.halfY + (m.radius > 0 ? m.radius : m.halfY);
                        Transform t = m.body.transform;
                        t.position = t.position + new Vector3(0, top - m.center.y, 0);
                        float vx = m.body.velocity.x;
                        SurfaceEffector2D effector = box.GetComponent<SurfaceEffector2D>();
                        if (effector != null && effector.enabled)
                        {
                            vx = effector.speed;
                        }
                        m.body.velocity = new Vector2(vx, Math.Max(0, m.body.velocity.y));
                        moving[i] = m = MakeShape(m.collider, m.body);
                    }
                    else if (s.body != null && s.body != m.body && s.body.isKinematic && s.radius > 0 && m.radius > 0 && !s.collider.isTrigger
                        && !m.collider.isTrigger && m.collider.gameObject.layer != StarLayer && Overlaps(m, s))
                    {
                        Vector3 away = m.center - s.center;
                        float distance = (float)Math.Sqrt(away.x * away.x + away.y * away.y);
                        Vector3 normal = distance > 0 ? away * (1 / distance) : new Vector3(0, 1, 0);
                        m.body.transform.position = m.body.transform.position + normal * Math.Max(0, m.radius + s.radius - distance);
                        Vector3 relative = (Vector3)m.body.velocity - s.velocity;
                        float toward = relative.x * normal.x + relative.y * normal.y;
                        if (toward < 0)
                        {
                            m.body.velocity = (Vector2)(s.velocity - normal * (Bounce * toward));
                        }
                        moving[i] = m = MakeShape(m.collider, m.body);
                    }
                }
            }

            HashSet<(int, int, int, int)> contacts = new HashSet<(int, int, int, int)>();
            List<Collider2D[]> entered = new List<Collider2D[]>();
            HashSet<Collider2D> movingSet = new HashSet<Collider2D>();
            foreach (Shape m in moving)
            {
                movingSet.Add(m.collider);
            }
            foreach (Shape m in moving)
            {
                foreach (Shape s in shapes)
                {
                    if (s.collider == m.collider || (s.body == m.body && m.body != null))
                    {
                        continue;
                    }
                    if (movingSet.Contains(s.collider) && s.collider.GetInstanceID() < m.collider.GetInstanceID())
                    {
                        continue;
                    }
                    if (!Overlaps(m, s))
                    {
                        continue;
                    }
                    Collider2D first = m.collider.GetInstanceID() < s.collider.GetInstanceID() ? m.collider : s.collider;
                    Collider2D second = first == m.collider ? s.collider : m.collider;
                    (int, int, int, int) key = (first.GetInstanceID(), first.m_Activations, second.GetInstanceID(), second.m_Activations);
                    contacts.Add(key);
                    if (!s_Contacts.Contains(key))
                    {
                        entered.Add(new Collider2D[] { m.collider, s.collider });
                    }
                }
            }
            // Only entering is reported: pairs that stay or stop overlapping get no message,
            // unlike Unity, which also sends OnCollisionStay2D, OnCollisionExit2D and the trigger
            // equivalents.
            s_Contacts = contacts;
            s_Kinematic = kinematic;

            foreach (Collider2D[] pair in entered)
            {
                Tell(pair[0], pair[1]);
                Tell(pair[1], pair[0]);
            }
        }

        static void Tell(Collider2D self, Collider2D other)
        {
            if (self.m_Destroyed || !self.gameObject.activeInHierarchy || other.m_Destroyed || !other.gameObject.activeInHierarchy)
            {
                return;
            }
            if (self.isTrigger || other.isTrigger)
            {
                Player.SendMessage(self.gameObject, "OnTriggerEnter2D", other);
            }
            else
            {
                Player.SendMessage(self.gameObject, "OnCollisionEnter2D", new Collision2D { collider = other });
            }
        }

        static Shape MakeShape(Collider2D collider, Rigidbody2D body)
        {
            Transform t = collider.transform;
            Vector3 scale = t.lossyScale;
            Shape shape = new Shape { collider = collider, body = body, center = t.position };
            CircleCollider2D circle = collider as CircleCollider2D;
            if (circle != null)
            {
                shape.radius = circle.radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
            }
            else
            {
                BoxCollider2D box = (BoxCollider2D)collider;
                // Boxes are axis-aligned: the transform's rotation is ignored, and neither shape
                // has a collider offset, whereas Unity rotates boxes and applies offsets.
                shape.halfX = box.size.x * Math.Abs(scale.x) / 2;
                shape.halfY = box.size.y * Math.Abs(scale.y) / 2;
            }
            return shape;
        }

        static bool Overlaps(Shape a, Shape b)
        {
            const float touch = 0.001f;
            if (a.radius > 0 && b.radius > 0)
            {
                float dx = a.center.x - b.center.x;
                float dy = a.center.y - b.center.y;
                float r = a.radius + b.radius + touch;
                return dx * dx + dy * dy <= r * r;
            }
            if (a.radius > 0 || b.radius > 0)
            {
                Shape circle = a.radius > 0 ? a : b;
                Shape box = a.radius > 0 ? b : a;
                float nx = Math.Max(box.center.x - box.halfX, Math.Min(circle.center.x, box.center.x + box.halfX));
                float ny = Math.Max(box.center.y - box.halfY, Math.Min(circle.center.y, box.center.y + box.halfY));
                float dx = circle.center.x - nx;
                float dy = circle.center.y - ny;
                float r = circle.radius + touch;
                return dx * dx + dy * dy <= r * r;
            }
            return Math.Abs(a.center.x - b.center.x) <= a.halfX + b.halfX + touch && Math.Abs(a.center.y - b.center.y) <= a.halfY + b.halfY + touch;
        }
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        /// <summary>
        /// Never read or integrated by Step, so bodies here never turn, unlike Unity.
        /// </summary>
        public float angularVelocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        /// <summary>
        /// Counts the times the collider's object became active: contacts begin anew each time.
        /// </summary>
        internal int m_Activations;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject { get { return collider.gameObject; } }
    }
}
