// Plain stand-in for the Unity engine: 2D physics (bodies, box and circle colliders, contacts, raycast, layers).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity { get; set; }
    public Vector2 position
    {
        get { return transform.position; }
        set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
    }
    /// <summary>
    /// Adds force times the fixed step to the velocity at once and ignores mass; Unity divides by
    /// the body's mass and applies the force during the next physics step.
    /// </summary>
    public void AddForce(Vector2 force) { velocity += force * Time.fixedDeltaTime; }
}

public abstract class Collider2D : Behaviour
{
    public bool isTrigger { get; set; }
    internal Vector2 center => transform.position;
    internal abstract Vector2 half { get; }
    /// <summary>
    /// Size and radius are used as given; Unity scales both by the transform's scale and moves the
    /// bounds by the collider's offset.
    /// </summary>
    public Bounds bounds => new Bounds(new Vector3(center.x, center.y, transform.position.z), half * 2);
    internal float top => center.y + half.y;
    internal float bottom => center.y - half.y;

    public Rigidbody2D attachedRigidbody
    {
        get
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                var rb = t.gameObject.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }
    }
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size { get; set; } = Vector2.one;
    internal override Vector2 half => size * 0.5f;
}

public class CircleCollider2D : Collider2D
{
    public float radius { get; set; } = 0.5f;
    internal override Vector2 half => new Vector2(radius, radius);
}

public class Collision2D
{
    internal Collider2D other;
    public Collider2D collider => other;
    public GameObject gameObject => other.gameObject;
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask m) => m.value;
    public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    public static int NameToLayer(string layerName)
    {
        if (layerName == "Default") return 0;
        return Host.layers.TryGetValue(layerName, out int i) ? i : -1;
    }
}

public static class Physics2D
{
    public const int DefaultRaycastLayers = -5;
    const float Gravity = -9.81f, Touch = 1e-4f;
    static HashSet<long> triggers = new(), contacts = new();
    static Dictionary<long, Collider2D[]> pairs = new Dictionary<long, Collider2D[]>();

    internal static void Clear() { triggers.Clear(); contacts.Clear(); pairs.Clear(); }

    static List<Collider2D> LiveColliders()
    {
        List<Collider2D> list = new();
        foreach (GameObject g in Host.objects)
            if (Host.Visible(g))
                foreach (Component c in g.comps)
                    if (c is Collider2D col && col.on && !col.destroyed) list.Add(col);
        return list;
    }

    // One step: gravity, motion, then trigger and solid contacts.
    internal static void Step(float dt)
    {
        foreach (GameObject g in Host.objects.ToArray())
        {
            if (!Host.Visible(g)) continue;
            var rb = g.GetComponent<Rigidbody2D>();
            if (rb == null) continue;
            // Every body falls at a fixed 9.81 in this stub, with no gravity scale or body type;
            // Unity multiplies gravity by each body's gravityScale, and kinematic bodies ignore
            // it.
            rb.velocity += new Vector2(0, Gravity * dt);
            g.transform.position += (Vector3)(rb.velocity * dt);
        }

        List<Collider2D> cols = LiveColliders();
        var bodies = new Rigidbody2D[cols.Count];
        for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;
        HashSet<long> newTriggers = new();
        HashSet<long> newContacts = new();
        for (int i = 0; i < cols.Count; i++)
            for (int j = i + 1; j < cols.Count; j++)
            {
                Collider2D a = cols[i], b = cols[j];
                Rigidbody2D ra = bodies[i], rb = bodies[j];
                if ((ra == null && rb == null) || (ra != null && ReferenceEquals(ra, rb))) continue;
                if (!Live(a) || !Live(b) || !Meet(a.gameObject.layer, b.gameObject.layer)) continue;
                long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
                if (a.isTrigger || b.isTrigger)
                {
                    if (!Overlap(a, b, 0)) continue;
                    newTriggers.Add(key);
                    pairs[key] = new[] { a, b };
                    if (!triggers.Contains(key)) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                    continue;
                }
                bool da = ra != null, db = rb != null;
                // Overlaps are only ever resolved by lifting a body upward; Unity's solver pushes
                // bodies apart along the contact normal in any direction.
                if (Overlap(a, b, 0))
                {
                    bool aOnB = da && (!db || a.center.y >= b.center.y);
                    SetBack(aOnB ? a : b, aOnB ? ra : rb, aOnB ? b : a);
                }
                if (!Overlap(a, b, Touch)) continue;
                newContacts.Add(key);
                if (!contacts.Contains(key))
                {
                    // This stub never sends OnCollisionStay2D, OnTriggerStay2D or
                    // OnCollisionExit2D; Unity sends all three.
                    Send(a, "OnCollisionEnter2D", new Collision2D { other = b });
                    Send(b, "OnCollisionEnter2D", new Collision2D { other = a });
                }
            }

        foreach (long key in triggers)
        {
            if (newTriggers.Contains(key) || !pairs.TryGetValue(key, out Collider2D[] p)) continue;
            if (Live(p[0]) && Live(p[1])) { Send(p[0], "OnTriggerExit2D", p[1]); Send(p[1], "OnTriggerExit2D", p[0]); }
        }
        foreach (long key in triggers) if (!newTriggers.Contains(key)) pairs.Remove(key);
        triggers = newTriggers;
        contacts = newContacts;
    }

    static bool Live(Collider2D c) => !c.destroyed && c.on && Host.Visible(c.gameObject);
    /// <summary>
    /// Layers meet only when they are equal or one is Default; Unity uses the layer collision
    /// matrix, which lets every pair collide unless it is changed in settings.
    /// </summary>
    static bool Meet(int la, int lb) => la == lb || la == 0 || lb == 0;

    // A body that sank into a solid while moving down, or whose centre is above its top, goes back on top.
    static void SetBack(Collider2D body, Rigidbody2D rb, Collider2D solid)
    {
        if (!(rb.velocity.y < 0 || body.center.y > solid.top)) return;
        rb.transform.position += new Vector3(0, solid.top - body.bottom, 0);
        if (rb.velocity.y < 0) rb.velocity = new Vector2(rb.velocity.x, 0);
    }

    static void Send(Collider2D self, string message, object arg)
    {
        Rigidbody2D rb = self.attachedRigidbody;
        SendTo(self.gameObject, message, arg);
        if (rb != null && !ReferenceEquals(rb.gameObject, self.gameObject)) SendTo(rb.gameObject, message, arg);
    }

    static void SendTo(GameObject g, string message, object arg)
    {
        foreach (Component c in g.comps.ToArray())
            if (c is MonoBehaviour m && !m.destroyed && m.awoken && g.activeInHierarchy) Host.Call(m, message, arg);
    }

    static bool Overlap(Collider2D a, Collider2D b, float eps)
    {
        var ca = a as CircleCollider2D;
        var cb = b as CircleCollider2D;
        if (ca != null && cb != null)
        {
            float r = ca.radius + cb.radius + eps;
            Vector2 d = a.center - b.center;
            return d.x * d.x + d.y * d.y < r * r;
        }
        if (ca == null && cb == null)
        {
            Vector2 d = a.center - b.center, h = a.half + b.half;
            return Math.Abs(d.x) < h.x + eps && Math.Abs(d.y) < h.y + eps;
        }
        Collider2D circle = ca ?? (Collider2D)cb, box = ca != null ? b : a;
        float rad = (ca ?? cb).radius + eps;
        Vector2 c = circle.center, bc = box.center, bh = box.half;
        float px = Mathf.Clamp(c.x, bc.x - bh.x, bc.x + bh.x) - c.x, py = Mathf.Clamp(c.y, bc.y - bh.y, bc.y + bh.y) - c.y;
        return px * px + py * py < rad * rad;
    }

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
    {
        // The hit carries only the collider; Unity also fills in point, normal and distance.
        RaycastHit2D hit = new();
        Vector2 dir = direction.normalized;
        if (dir.x == 0 && dir.y == 0) return hit;
        float best = distance;
        foreach (Collider2D col in LiveColliders())
        {
            if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
            float t = col is CircleCollider2D circle ? RayCircle(origin, dir, col.center, circle.radius) : RayBox(origin, dir, col.center, col.half);
            if (t >= 0 && t <= best && (hit.collider == null || t < best)) { best = t; hit.collider = col; }
        }
        return hit;
    }

    static float RayBox(Vector2 o, Vector2 d, Vector2 c, Vector2 h)
    {
        float tmin = 0, tmax = float.PositiveInfinity;
        return Slab(o.x, d.x, c.x - h.x, c.x + h.x, ref tmin, ref tmax) && Slab(o.y, d.y, c.y - h.y, c.y + h.y, ref tmin, ref tmax) ? tmin : -1;
    }

    static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
    {
        if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
        float t1 = (lo - o) / d, t2 = (hi - o) / d;
        tmin = Math.Max(tmin, Math.Min(t1, t2));
        tmax = Math.Min(tmax, Math.Max(t1, t2));
        return tmin <= tmax;
    }

    static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r)
    {
        Vector2 f = o - c;
        float b = f.x * d.x + f.y * d.y, cc = f.x * f.x + f.y * f.y - r * r;
        if (cc <= 0) return 0;
        float disc = b * b - cc;
        if (disc < 0) return -1;
        return -b - (float)Math.Sqrt(disc);
    }
}
