// Stand-in for the game engine's player loop: the scene's objects, messages found by reflection,
// the frame, coroutines, end-of-frame destruction, scene loads and Instantiate's copy rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

internal static class Engine {
    internal static List<GameObject> scene = new List<GameObject>();
    internal static List<Object> doomed = new List<Object>();
    internal static Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
    internal static bool building;
    internal static int frame, ticks, pendingLoad = -1;
    internal static AsyncOperation pendingOp;
    static List<Coroutine> routines = new List<Coroutine>();
    static GameObject mouseTarget;
    static Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

    // The methods of that name declared nearest the script's own class, public or not.
    static MethodInfo[] Methods(Type type, string name) {
        MethodInfo[] ms;
        if (!methods.TryGetValue((type, name), out ms)) {
            ms = new MethodInfo[0];
            for (Type t = type; ms.Length == 0 && t != typeof(MonoBehaviour); t = t.BaseType)
                ms = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
            methods[(type, name)] = ms;
        }
        return ms;
    }

    // args null: call a method without parameters; else one taking args[0], or none. An exception is printed.
    internal static object Invoke(Component c, string name, object[] args, out bool found) {
        found = false;
        foreach (MethodInfo m in Methods(c.GetType(), name)) {
            ParameterInfo[] ps = m.GetParameters();
            object[] a = null;
            if (ps.Length == 1 && args != null) {
                Type pt = ps[0].ParameterType;
                object v = args[0];
                if (v == null ? pt.IsValueType : !pt.IsInstanceOfType(v)) {
                    if (!(v is IConvertible) || !pt.IsPrimitive) continue;
                    v = Convert.ChangeType(v, pt);
                }
                a = new[] { v };
            } else if (ps.Length != 0) continue;
            found = true;
            try {
                return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, a, null);
            } catch (Exception e) {
                Console.Error.WriteLine(e);
                return null;
            }
        }
        return null;
    }

    // A message; one returning IEnumerator runs as a coroutine.
    internal static bool Message(Component c, string name, object[] args = null) {
        bool found;
        IEnumerator e = Invoke(c, name, args, out found) as IEnumerator;
        if (e != null) StartRoutine((MonoBehaviour)c, e);
        return found;
    }

    // Awake when the object is first active, then OnEnable/OnDisable as the script turns live or not.
    internal static void Refresh(GameObject go) {
        if (building || go.asset || go.destroyed) return;
        foreach (Component c in go.components.ToArray()) {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) continue;
            if (!b.awoken && go.activeInHierarchy) {
                b.awoken = true;
                Message(b, "Awake");
            }
            bool live = b.awoken && b.enabled && go.activeInHierarchy && !b.destroyed;
            if (live != b.live) {
                b.live = live;
                Message(b, live ? "OnEnable" : "OnDisable");
            }
        }
    }

    internal static void RefreshTree(GameObject go) {
        Refresh(go);
        foreach (Transform t in go.transform.kids.ToArray()) RefreshTree(t.go);
    }

    internal static void MarkAsset(GameObject go) {
        go.asset = true;
        scene.Remove(go);
        foreach (Transform t in go.transform.kids) MarkAsset(t.go);
    }

    static List<MonoBehaviour> Live() {
        List<MonoBehaviour> l = new List<MonoBehaviour>();
        foreach (GameObject go in scene.ToArray())
            foreach (Component c in go.components)
                if (c is MonoBehaviour && ((MonoBehaviour)c).live) l.Add((MonoBehaviour)c);
        return l;
    }

    static void Each(string name) {
        foreach (MonoBehaviour b in Live())
            if (b.live && b.started) {
                if (name == "OnGUI") GUI.skin = null;
                Message(b, name);
            }
    }

    internal static void Broadcast(string name, object[] args) {
        foreach (MonoBehaviour b in Live())
            if (b.live) Message(b, name, args);
    }

    static void Mouse(GameObject go, string name) {
        if (go == null || !go.activeInHierarchy) return;
        foreach (Component c in go.components.ToArray())
            if (c is MonoBehaviour && ((MonoBehaviour)c).live) Message(c, name);
    }

    internal static void Frame() {
        frame++;
        Camera cam = Camera.main;
        RaycastHit hit;
        if (Input.down) mouseTarget = cam != null && Physics.Cast(cam.ScreenPointToRay(Input.mouse), Mathf.Infinity, -1, null, out hit) ? hit.collider.gameObject : null;
        // This stub sends only OnMouseDown, OnMouseDrag and OnMouseUp. Unity also sends
        // OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
        if (Input.down) Mouse(mouseTarget, "OnMouseDown");
        else if (Input.held) Mouse(mouseTarget, "OnMouseDrag");
        if (Input.up) {
            Mouse(mouseTarget, "OnMouseUp");
            mouseTarget = null;
        }
        foreach (MonoBehaviour b in Live())
            if (b.live && !b.started) {
                b.started = true;
                Message(b, "Start");
            }
        Each("Update");
        Coroutines(false);
        Each("LateUpdate");
        GUI.drawn.Clear();
        // Each live script's OnGUI runs once a frame here. Unity calls OnGUI several times a
        // frame, once for each GUI event such as layout and repaint.
        Each("OnGUI");
        GUI.skin = null;
        Coroutines(true);
        foreach (Object o in doomed.ToArray()) Kill(o);
        doomed.Clear();
        if (pendingLoad != -1) Load(pendingLoad);
        Input.down = Input.up = false;
        Input.keys.Clear();
        Input.text = "";
        ticks++;
    }

    internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
        Coroutine co = new Coroutine { owner = owner, routine = routine };
        if (!owner.gameObject.activeInHierarchy) {
            Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
            co.done = true;
            return co;
        }
        routines.Add(co);
        Step(co);
        return co;
    }

    static void Step(Coroutine co) {
        co.frame = frame;
        try {
            if (co.routine.MoveNext()) {
                co.wait = co.routine.Current;
                if (co.wait is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)co.wait).seconds;
                return;
            }
        } catch (Exception e) {
            Console.Error.WriteLine(e);
        }
        co.done = true;
    }

    // A coroutine goes on the next frame, after its seconds, once its coroutine, WWW or load is done,
    // or at the end of the frame; it stops with its object.
    static void Coroutines(bool endOfFrame) {
        foreach (Coroutine co in routines.ToArray()) {
            if (co.done) continue;
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) {
                co.done = true;
                continue;
            }
            object w = co.wait;
            bool ready = endOfFrame ? w is WaitForEndOfFrame
                : co.frame != frame && !(w is WaitForEndOfFrame) && (w is WaitForSeconds ? Time.time >= co.until
                : w is Coroutine ? ((Coroutine)w).done : w is WWW ? ((WWW)w).isDone : w is AsyncOperation ? ((AsyncOperation)w).isDone : true);
            if (ready) Step(co);
        }
        routines.RemoveAll(co => co.done);
    }

    static void Kill(Object o) {
        if (o.destroyed) return;
        GameObject go = o as GameObject;
        if (go != null)
            foreach (Transform t in go.transform.kids.ToArray()) Kill(t.go);
        foreach (Component c in go != null ? go.components.ToArray() : new[] { (Component)o }) {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.live) {
                b.live = false;
                // Unity follows OnDisable with OnDestroy for a destroyed script that has woken,
                // but this stub never sends OnDestroy.
                Message(b, "OnDisable");
            }
            c.destroyed = true;
            c.go.components.Remove(c);
        }
        if (go != null) {
            go.destroyed = true;
            scene.Remove(go);
            if (go.transform.p != null) go.transform.p.kids.Remove(go.transform);
        }
    }

    // Everything but the objects kept across loads goes; the builder makes the new scene, then its
    // objects get their first messages.
    internal static void Load(int index) {
        pendingLoad = -1;
        if (!scenes.ContainsKey(index)) {
            Debug.LogError("Level " + index + " is not registered");
            return;
        }
        foreach (GameObject go in scene.ToArray())
            if (go.transform.p == null && !go.kept) Kill(go);
        Application.loadedLevel = index;
        Application.loadedLevelName = scenes[index].name;
        building = true;
        try {
            scenes[index].build();
        } catch (Exception e) {
            Console.Error.WriteLine(e);
        }
        building = false;
        // Unlike Application.LoadLevel in Unity, which sends OnLevelWasLoaded to the new scene's
        // scripts, this stub sends no message after the load beyond Awake and OnEnable.
        foreach (GameObject go in scene.ToArray()) Refresh(go);
        if (pendingOp != null) pendingOp.isDone = true;
        pendingOp = null;
    }

    internal static void Reset() {
        foreach (GameObject go in scene.ToArray())
            if (go.transform.p == null) Kill(go);
        routines.Clear();
        doomed.Clear();
        pendingLoad = -1;
        pendingOp = null;
        mouseTarget = null;
        Input.down = Input.up = Input.held = false;
        Input.keys.Clear();
        Input.text = "";
        GUI.drawn.Clear();
        GUI.pressed = null;
        Driver.quit = false;
        frame = ticks = 0;
    }

    // An active scene object by name, else by path (or the end of one), else by the sprite it shows.
    internal static GameObject Lookup(string s, bool sprites) {
        foreach (GameObject go in scene)
            if (go.activeInHierarchy && go.name == s) return go;
        foreach (GameObject go in scene)
            if (go.activeInHierarchy && (Path(go) == s || Path(go).EndsWith("/" + s))) return go;
        if (sprites)
            foreach (GameObject go in scene) {
                SpriteRenderer r = go.GetComponent<SpriteRenderer>();
                if (go.activeInHierarchy && r != null && r.sprite != null && r.sprite.name == s) return go;
            }
        return null;
    }

    internal static string Path(GameObject go) {
        return go.transform.p == null ? go.name : Path(go.transform.p.go) + "/" + go.name;
    }

    // The whole tree is copied; each script is a new instance whose serialisable fields are copied,
    // references into the tree pointing at the copies.
    internal static Object Clone(Object original, Vector3? position, Quaternion rotation) {
        GameObject src = original as GameObject ?? ((Component)original).gameObject;
        Dictionary<Object, Object> map = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(src, null, map);
        foreach (KeyValuePair<Object, Object> kv in map)
            if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
        copy.name = src.name + "(Clone)";
        copy.transform.lp = position ?? src.transform.position;
        copy.transform.lr = position == null ? src.transform.rotation : rotation.Unit();
        RefreshTree(copy);
        return map[original];
    }

    static GameObject CopyTree(GameObject s, Transform parent, Dictionary<Object, Object> map) {
        GameObject g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
        map[s] = g;
        foreach (Component c in s.components)
            map[c] = c is Transform ? g.transform : g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
        Transform t = g.transform;
        t.lp = s.transform.lp;
        t.lr = s.transform.lr;
        t.ls = s.transform.ls;
        if (parent != null) {
            t.p = parent;
            parent.kids.Add(t);
        }
        foreach (Transform k in s.transform.kids) CopyTree(k.go, t, map);
        return g;
    }

    // The engine's own components are copied whole; a script's public (or [SerializeField]) fields
    // of serialisable kinds.
    static void CopyFields(Object from, Object to, Dictionary<Object, Object> map) {
        for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serialisable(f.FieldType))
                    f.SetValue(to, Remap(f.GetValue(from), map));
    }

    static bool Serialisable(Type t) {
        if (t.IsArray) return Serialisable(t.GetElementType());
        if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialisable(t.GetGenericArguments()[0]);
        // A user class or struct marked [Serializable] counts as not serialisable here, so Clone
        // leaves such a field at its constructor value. Unity serialises such fields and copies
        // their contents into the clone.
        return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == "UnityEngine" || typeof(Object).IsAssignableFrom(t);
    }

    static object Remap(object v, Dictionary<Object, Object> map) {
        Object o;
        if (v is Object) return map.TryGetValue((Object)v, out o) ? o : v;
        if (v is Array) {
            Array a = (Array)((Array)v).Clone();
            for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
            return a;
        }
        if (v is IList) {
            IList l = (IList)Activator.CreateInstance(v.GetType());
            foreach (object e in (IList)v) l.Add(Remap(e, map));
            return l;
        }
        return v;
    }
}
}
