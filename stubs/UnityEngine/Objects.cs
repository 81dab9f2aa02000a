// Plain stand-in for the Unity engine: Object, GameObject, components, Transform and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    static int lastId;
    internal readonly int id = ++lastId;
    internal bool destroyed;
    string ownName = "";

    public virtual string name { get { return ownName; } set { ownName = value; } }

    // A destroyed object compares equal to null, as in Unity.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
        if (an || bn) return an && bn;
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public override bool Equals(object o) => o is Object x ? this == x : (o == null && destroyed);
    public override int GetHashCode() => id;
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static Object Instantiate(Object original) => Host.Clone(original);
    public static void Destroy(Object obj) { Host.QueueDestroy(obj); }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target is Component c ? c.gameObject : null);
        if (g is null) return;
        Transform t = g.transform;
        while (t.parent != null) t = t.parent;
        t.gameObject.kept = true;
    }

    public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

    public static Object FindObjectOfType(Type type)
    {
        foreach (GameObject g in Host.objects)
        {
            if (!Host.Visible(g)) continue;
            if (type.IsInstanceOfType(g)) return g;
            foreach (Component c in g.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
        }
        return null;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        List<T> found = new();
        foreach (GameObject g in Host.objects)
        {
            if (!Host.Visible(g)) continue;
            if (g is T gt) found.Add(gt);
            foreach (Component c in g.comps) if (!c.destroyed && c is T ct) found.Add(ct);
        }
        return found.ToArray();
    }
}

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new();
    internal readonly RectTransform tf;
    internal bool isPrefab, kept, selfActive = true;

    public GameObject(string name)
    {
        this.name = name;
        // Every object gets a RectTransform here, while Unity's new GameObject gets a plain
        // Transform.
        tf = new RectTransform();
        Host.Attach(this, tf);
        Host.Register(this);
    }

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform => tf;
    public bool activeInHierarchy => !destroyed && selfActive && (tf.parent is null || tf.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (value == selfActive) return;
        bool was = activeInHierarchy;
        selfActive = value;
        Host.ActiveChanged(this, was);
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps) if (c is T t) return t;
        return default(T);
    }

    public T AddComponent<T>() where T : Component { return (T)Host.Add(this, typeof(T)); }

    public static GameObject Find(string name)
    {
        // Matches the whole name only; Unity's GameObject.Find also takes a '/'-separated path
        // through the hierarchy.
        foreach (GameObject g in Host.objects) if (g.name == name && Host.Visible(g)) return g;
        return null;
    }

    public static GameObject FindWithTag(string tag)
    {
        // A tag that matches no object gives null; Unity throws for a tag not defined in its tag
        // manager, which this stub has no notion of.
        foreach (GameObject g in Host.objects) if (g.tag == tag && Host.Visible(g)) return g;
        return null;
    }
}

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go.tf;
    public override string name { get { return go.name; } set { go.name = value; } }
    public string tag { get { return go.tag; } set { go.tag = value; } }
    public T GetComponent<T>() => go.GetComponent<T>();
    public Rigidbody2D rigidbody2D => go.GetComponent<Rigidbody2D>();
    public Collider2D collider2D => go.GetComponent<Collider2D>();
}

public class Behaviour : Component
{
    internal bool on = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, enabledCalled, started;

    public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine);

    public Coroutine StartCoroutine(string methodName)
    {
        var mi = Host.FindMethod(GetType(), methodName);
        if (mi == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started!"); return null; }
        return StartCoroutine((IEnumerator)mi.Invoke(this, null));
    }

    public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time); }

    public static void print(object message) { Debug.Log(message); }
}

public class Transform : Component, IEnumerable
{
    internal Transform par;
    internal readonly List<Transform> kids = new();

    internal Transform() { }
    public Vector3 localPosition { get; set; }
    public Vector3 localScale { get; set; } = Vector3.one;

    // No rotation or scale: the world position is the parent's plus the local one.
    public Vector3 position
    {
        get { return par is null ? localPosition : par.position + localPosition; }
        set { localPosition = par is null ? value : value - par.position; }
    }

    public Transform parent { get { return par; } set { SetParent(value, true); } }
    public void SetParent(Transform p) { SetParent(p, true); }
    public void SetParent(Transform p, bool worldPositionStays) { Host.Reparent(this, p, worldPositionStays); }

    public int childCount => kids.Count;
    public Transform GetChild(int index) => kids[index];

    public Transform Find(string name)
    {
        Transform t = this;
        foreach (string part in name.Split('/'))
        {
            Transform next = null;
            foreach (Transform k in t.kids) if (k.gameObject.name == part) { next = k; break; }
            if (next is null) return null;
            t = next;
        }
        return t;
    }
    public Transform FindChild(string name) => Find(name);

    public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

    public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }
}

public class RectTransform : Transform
{
    internal RectTransform() { }
    public Vector2 sizeDelta { get; set; }
    public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
}

public class YieldInstruction { }

public sealed class WaitForSeconds : YieldInstruction
{
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class Coroutine : YieldInstruction
{
    internal Host.Routine routine;
    internal Coroutine(Host.Routine r) { routine = r; }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    internal Type[] types;
    public RequireComponent(params Type[] requiredComponents) { types = requiredComponents; }
}
