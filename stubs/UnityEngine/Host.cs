// Plain stand-in for the Unity engine: the host entry (scenes, prefabs, frame loop, lifecycle, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine;

public static class Host
{
    public static TextWriter log = Console.Out;
    public static bool quit;

    internal static List<GameObject> objects = new();
    internal static List<MonoBehaviour> behaviours = new();
    internal static List<MonoBehaviour> heldMade = new();
    internal static List<Object> pendingDestroy = new();
    internal static List<Routine> routines = new();
    internal static Dictionary<string, int> layers = new();
    internal static Dictionary<string, GameObject> prefabs = new();
    internal static Dictionary<string, Action> scenes = new();
    internal static HashSet<KeyCode> keysNext = new(), keysNow = new();
    internal static int held, buildingPrefab, frame;
    internal static string pendingScene;
    internal static double time, fixedAcc;
    internal static float deltaTime, timeScale = 1;
    static readonly Dictionary<(Type, string), MethodInfo> methods = new();
    const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // A coroutine (a stack of nested enumerators) or an Invoke (method set, no stack).
    internal sealed class Routine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new();
        internal string method;
        internal int minFrame;
        internal double until;
        internal Routine waitFor;
        internal bool done;
    }

    public static void Reset()
    {
        foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
        foreach (GameObject g in prefabs.Values) { g.destroyed = true; }
        objects.Clear(); behaviours.Clear(); heldMade.Clear(); pendingDestroy.Clear(); routines.Clear();
        layers.Clear(); prefabs.Clear(); scenes.Clear(); keysNext.Clear(); keysNow.Clear();
        held = buildingPrefab = frame = 0;
        pendingScene = null;
        time = fixedAcc = 0;
        deltaTime = 0;
        timeScale = 1;
        // Random restarts from seed 0 on every Reset, so runs repeat exactly; Unity seeds its
        // generator anew at each launch.
        Random.rng = new System.Random(0);
        PlayerPrefs.Clear();
        Physics2D.Clear();
        Social.Clear();
        Application.targetFrameRate = -1;
        quit = false;
        log = Console.Out;
    }

    public static int AddLayer(string name)
    {
        if (!layers.TryGetValue(name, out int i)) layers[name] = i = 8 + layers.Count;
        return i;
    }

    public static void AddPrefab(string path, Func<GameObject> build)
    {
        held++; buildingPrefab++;
        try { prefabs[path] = build(); }
        finally { held--; buildingPrefab--; }
    }

    public static void AddScene(string name, Action build) { scenes[name] = build; }

    public static void LoadScene(string name)
    {
        if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
        foreach (GameObject g in objects.ToArray())
            if (!g.destroyed && !g.isPrefab && g.transform.parent is null && !g.kept) DestroyNow(g);
        Compact();
        Held(build);
    }

    public static void Frame(float seconds)
    {
        frame++;
        deltaTime = seconds * timeScale;
        time += deltaTime;
        keysNow = keysNext;
        keysNext = new HashSet<KeyCode>();

        Starts();
        fixedAcc += deltaTime;
        // No cap on steps per frame here: a 1 s frame at timeScale 1 runs about 50 physics steps
        // of 0.02 s, where Unity limits the time a frame may catch up with Time.maximumDeltaTime.
        while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
        {
            Starts();
            fixedAcc -= Time.fixedDeltaTime;
            float frameDelta = deltaTime;
            deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.started && m.on && Live(m)) Call(m, "FixedUpdate", null);
            Physics2D.Step(Time.fixedDeltaTime);
            deltaTime = frameDelta;
        }

        Starts();
        // Only FixedUpdate, Update and the coroutines run in a frame; Unity's LateUpdate and OnGUI
        // are never sent here.
        foreach (MonoBehaviour m in behaviours.ToArray())
            if (m.started && m.on && Live(m)) Call(m, "Update", null);

        foreach (Routine r in routines.ToArray())
        {
            if (r.done) continue;
            if (!Live(r.owner)) { r.done = true; continue; }
            if (frame < r.minFrame || time < r.until - 1e-9 || (r.waitFor != null && !r.waitFor.done)) continue;
            // A method name with no match does nothing here, where Unity logs that the Invoke
            // couldn't be called.
            if (r.method != null) { r.done = true; Call(r.owner, r.method, null); }
            else Step(r);
        }
        routines.RemoveAll(r => r.done);

        while (pendingDestroy.Count > 0)
        {
            Object[] batch = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in batch) DestroyNow(o);
        }
        Compact();

        if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        keysNow.Clear();
    }

    // Start comes before a component's first physics step or Update, even when it was made during this frame;
    // an object already marked for destroying gets none.
    static void Starts()
    {
        for (bool more = true; more;)
        {
            more = false;
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (!m.started && m.awoken && m.on && Live(m) && !pendingDestroy.Exists(o => ReferenceEquals(o, m.go)))
                { m.started = more = true; Call(m, "Start", null); }
        }
    }

    public static void Wait(float seconds)
    {
        for (double t = 0; t < seconds - 1e-6; t += 1.0 / 60) Frame(1f / 60);
    }

    public static void PressKey(KeyCode key) { keysNext.Add(key); }

    public static void UsePrefsFile(string path) { PlayerPrefs.UseFile(path); }

    // ---- internals used by the other parts of the stand-in ----

    internal static bool Visible(GameObject g) => !g.destroyed && !g.isPrefab && g.activeInHierarchy;
    static bool Live(MonoBehaviour m) => !m.destroyed && Visible(m.go);

    internal static void Register(GameObject g)
    {
        g.isPrefab = buildingPrefab > 0;
        objects.Add(g);
    }

    internal static void Attach(GameObject g, Component c)
    {
        c.go = g;
        g.comps.Add(c);
        if (c is MonoBehaviour m)
        {
            behaviours.Add(m);
            if (held > 0 && !g.isPrefab) heldMade.Add(m);
        }
    }

    internal static Component Add(GameObject g, Type type)
    {
        foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (Type t in rc.types)
                if (t != null && !g.comps.Exists(c => t.IsInstanceOfType(c))) Add(g, t);
        var comp = (Component)Activator.CreateInstance(type, true);
        Attach(g, comp);
        if (comp is MonoBehaviour m && held == 0) Activate(m);
        return comp;
    }

    static void Held(Action build)
    {
        held++;
        try { build(); }
        finally { held--; }
        if (held > 0) return;
        MonoBehaviour[] made = heldMade.ToArray();
        heldMade.Clear();
        foreach (MonoBehaviour m in made) Activate(m);
    }

    // Awake the first time its object is active, then OnEnable when enabled.
    internal static void Activate(MonoBehaviour m)
    {
        if (m.destroyed || m.go.isPrefab || !m.go.activeInHierarchy) return;
        if (held > 0) { heldMade.Add(m); return; }
        if (!m.awoken) { m.awoken = true; Call(m, "Awake", null); }
        if (m.on && !m.enabledCalled && !m.destroyed && m.go.activeInHierarchy) { m.enabledCalled = true; Call(m, "OnEnable", null); }
    }

    internal static void Deactivate(MonoBehaviour m)
    {
        if (m.enabledCalled) { m.enabledCalled = false; Call(m, "OnDisable", null); }
        foreach (Routine r in routines) if (ReferenceEquals(r.owner, m)) r.done = true;
    }

    internal static void ActiveChanged(GameObject g, bool was)
    {
        if (g.activeInHierarchy != was) Propagate(g, !was, true);
    }

    static void Propagate(GameObject g, bool active, bool root)
    {
        if (!root && !g.selfActive) return;
        foreach (Component c in g.comps.ToArray())
            if (c is MonoBehaviour m) { if (active) Activate(m); else Deactivate(m); }
        foreach (Transform k in g.tf.kids.ToArray()) Propagate(k.gameObject, active, false);
    }

    internal static void Reparent(Transform t, Transform p, bool worldPositionStays)
    {
        Vector3 world = t.position;
        bool was = t.gameObject.activeInHierarchy;
        if (!(t.par is null)) t.par.kids.RemoveAll(k => ReferenceEquals(k, t));
        t.par = p;
        if (!(p is null)) p.kids.Add(t);
        if (worldPositionStays) t.position = world;
        ActiveChanged(t.gameObject, was);
    }

    internal static void QueueDestroy(Object o)
    {
        if (o is null || o.destroyed || pendingDestroy.Exists(x => ReferenceEquals(x, o))) return;
        pendingDestroy.Add(o);
    }

    static void DestroyNow(Object o)
    {
        // A Transform given to Destroy falls through every branch below and stays; Unity refuses
        // that call with an error.
        if (o.destroyed) return;
        // Destroying sends OnDisable to enabled scripts but never OnDestroy, which Unity sends to
        // each destroyed script whose object was once active.
        if (o is GameObject g)
        {
            if (g.activeInHierarchy) Propagate(g, false, true);
            if (!(g.tf.par is null)) g.tf.par.kids.RemoveAll(k => ReferenceEquals(k, g.tf));
            g.tf.par = null;
            MarkDestroyed(g);
        }
        else if (o is Component c && !(c is Transform))
        {
            if (c is MonoBehaviour m) Deactivate(m);
            c.go.comps.RemoveAll(x => ReferenceEquals(x, c));
            c.destroyed = true;
        }
        else if (!(o is Component)) o.destroyed = true;
    }

    static void MarkDestroyed(GameObject g)
    {
        foreach (Transform k in g.tf.kids) MarkDestroyed(k.gameObject);
        foreach (Component c in g.comps)
        {
            c.destroyed = true;
            if (c is MonoBehaviour m) foreach (Routine r in routines) if (ReferenceEquals(r.owner, m)) r.done = true;
        }
        g.destroyed = true;
    }

    static void Compact()
    {
        objects.RemoveAll(g => g.destroyed);
        behaviours.RemoveAll(m => m.destroyed);
        routines.RemoveAll(r => r.done);
    }

    internal static MethodInfo FindMethod(Type type, string name)
    {
        if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            foreach (MethodInfo mi in t.GetMethods(All))
                if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1) { found = mi; break; }
        methods[(type, name)] = found;
        return found;
    }

    // Calls a message by name (private too); exceptions are logged, as Unity does, and the loop goes on.
    internal static void Call(MonoBehaviour m, string name, object arg)
    {
        MethodInfo mi = FindMethod(m.GetType(), name);
        if (mi == null) return;
        object result;
        try { result = mi.Invoke(m, mi.GetParameters().Length == 1 ? new[] { arg } : null); }
        catch (TargetInvocationException e) { LogException(e.InnerException, m.GetType().Name + "." + name); return; }
        if (result is IEnumerator routine) StartRoutine(m, routine);
    }

    internal static void LogException(Exception e, string where)
    {
        string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
        log.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ") " + at);
    }

    internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
    {
        if (e == null) return null;
        if (!Live(m)) { Debug.Log("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!"); return null; }
        var r = new Routine { owner = m };
        r.stack.Push(e);
        routines.Add(r);
        Step(r);
        return new Coroutine(r);
    }

    internal static void AddInvoke(MonoBehaviour m, string method, float delay)
    {
        routines.Add(new Routine { owner = m, method = method, minFrame = frame + 1, until = time + delay });
    }

    // Runs a coroutine to its next yield: null (next frame), WaitForSeconds (scaled time),
    // a nested IEnumerator (run inside) or a Coroutine (wait for its end).
    static void Step(Routine r)
    {
        r.waitFor = null;
        r.until = 0;
        r.minFrame = frame + 1;
        while (r.stack.Count > 0)
        {
            IEnumerator top = r.stack.Peek();
            bool more;
            try { more = top.MoveNext(); }
            catch (Exception e) { LogException(e, r.owner.GetType().Name + " coroutine"); r.done = true; return; }
            if (!more) { r.stack.Pop(); continue; }
            object y = top.Current;
            if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
            if (y is WaitForSeconds w) r.until = time + w.seconds;
            else if (y is Coroutine c) r.waitFor = c.routine;
            return;
        }
        r.done = true;
    }

    // Instantiate: clones a GameObject hierarchy as a new scene root.
    internal static Object Clone(Object original)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        GameObject src = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject root = CopyTree(src, null, map);
        root.tf.localPosition = src.tf.position;
        foreach (KeyValuePair<object, object> kv in map)
            if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
        if (held == 0) ActiveChanged(root, false);
        return (Object)map[original];
    }

    static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map)
    {
        // The clone keeps its source's name; Unity's Instantiate appends "(Clone)" to the copied
        // root's name.
        var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
        g.selfActive = s.selfActive;
        g.tf.localPosition = s.tf.localPosition;
        g.tf.localScale = s.tf.localScale;
        g.tf.sizeDelta = s.tf.sizeDelta;
        if (!(parent is null)) { g.tf.par = parent; parent.kids.Add(g.tf); }
        map[s] = g;
        map[s.tf] = g.tf;
        foreach (Component c in s.comps)
        {
            if (c is Transform || c.destroyed) continue;
            var d = (Component)Activator.CreateInstance(c.GetType(), true);
            if (c is Behaviour b) ((Behaviour)d).on = b.on;
            Attach(g, d);
            map[c] = d;
        }
        foreach (Transform k in s.tf.kids) CopyTree(k.gameObject, g.tf, map);
        return g;
    }

    // Scripts: public and [SerializeField] fields (no delegates, readonly or [NonSerialized]);
    // the engine's own components: all their state.
    static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
    {
        for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            foreach (FieldInfo f in t.GetFields(All))
            {
                if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)
                    || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
        }
    }

    static object CopyValue(object v, Dictionary<object, object> map)
    {
        if (v == null) return null;
        if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
        if (v is UnityEvent ev)
        {
            var copy = (UnityEvent)Activator.CreateInstance(v.GetType(), true);
            copy.calls = (List<UnityAction>)CopyValue(ev.calls, map);
            return copy;
        }
        if (v is Delegate d)
        {
            if (d.Target == null || !map.TryGetValue(d.Target, out object target)) return d;
            return Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }
        if (v is Array a)
        {
            var b = (Array)a.Clone();
            for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map), i);
            return b;
        }
        if (v is IList list && v.GetType().IsGenericType)
        {
            var n = (IList)Activator.CreateInstance(v.GetType());
            foreach (object x in list) n.Add(CopyValue(x, map));
            return n;
        }
        // Dictionaries in script fields are copied entry by entry here; Unity does not serialize
        // dictionaries, so in a Unity clone such a field keeps the value its initializer gives.
        if (v is IDictionary dict && v.GetType().IsGenericType)
        {
            var n = (IDictionary)Activator.CreateInstance(v.GetType());
            foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map);
            return n;
        }
        return v;
    }
}
