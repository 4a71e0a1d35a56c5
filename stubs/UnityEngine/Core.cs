// Stand-in for the game engine's object model: objects (a destroyed one equals null), game objects
// with components, the transform tree, scripts (MonoBehaviour), coroutines and what they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
    internal bool destroyed;
    string objName = "";
    public virtual string name { get { return objName; } set { objName = value; } }

    public static bool operator ==(Object a, Object b) {
        bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) { return !(a == b); }
    public static implicit operator bool(Object o) { return o != null; }
    public override bool Equals(object o) { return o == null ? destroyed : ReferenceEquals(this, o); }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override string ToString() { return name + " (" + GetType().FullName + ")"; }

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) {
        if (obj != null) Engine.doomed.Add(obj);
    }

    public static void DontDestroyOnLoad(Object obj) {
        GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
        go.transform.root.gameObject.kept = true;
    }

    public static Object Instantiate(Object original) { return Engine.Clone(original, null, Quaternion.identity); }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
    public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, Quaternion.identity); }

    public static T[] FindObjectsOfType<T>() where T : Component {
        List<T> found = new List<T>();
        foreach (GameObject go in Engine.scene)
            if (go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
        return found.ToArray();
    }
}

public sealed class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool active = true, asset, kept;
    public string tag = "Untagged";
    public int layer;
    public Transform transform { get; private set; }
    public GameObject gameObject { get { return this; } }

    public GameObject(string name) {
        this.name = name;
        transform = (Transform)Attach(new Transform());
        Engine.scene.Add(this);
    }

    public bool activeSelf { get { return active; } }
    public bool activeInHierarchy { get { return active && (transform.p == null || transform.p.go.activeInHierarchy); } }

    public void SetActive(bool value) {
        if (active == value) return;
        active = value;
        Engine.RefreshTree(this);
    }

    internal Component Attach(Component c) {
        c.go = this;
        components.Add(c);
        return c;
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    // Outside a scene build the new script gets Awake (and OnEnable) at once when its object is active.
    public Component AddComponent(Type type) {
        Component c = Attach((Component)Activator.CreateInstance(type, true));
        if (c is TextMesh && GetComponent<Renderer>() == null) Attach(new MeshRenderer());
        Engine.Refresh(this);
        return c;
    }

    public T GetComponent<T>() where T : Component {
        foreach (Component c in components)
            if (c is T) return (T)c;
        return null;
    }

    public T[] GetComponents<T>() where T : Component {
        List<T> l = new List<T>();
        foreach (Component c in components)
            if (c is T) l.Add((T)c);
        return l.ToArray();
    }

    internal void InChildren<T>(List<T> l, bool inactive) where T : Component {
        if (!inactive && !activeInHierarchy) return;
        l.AddRange(GetComponents<T>());
        foreach (Transform t in transform.kids) t.go.InChildren(l, inactive);
    }

    public Renderer renderer { get { return GetComponent<Renderer>(); } }

    // Every script of the object with a method of that name taking that argument (or none), public or not.
    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
        bool any = false;
        foreach (Component c in components.ToArray())
            if (c is MonoBehaviour && Engine.Message(c, methodName, new[] { value })) any = true;
        if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }

    // An active scene object by name, or by path ("Parent/Child", or its end).
    public static GameObject Find(string name) { return Engine.Lookup(name, false); }

    public static GameObject FindGameObjectWithTag(string tag) {
        foreach (GameObject go in Engine.scene)
            if (go.tag == tag && go.activeInHierarchy) return go;
        // When no active object carries the tag, this stub throws, unlike Unity, which returns
        // null in that case and throws a UnityException only for a tag that is not defined.
        throw new UnityException("no active object is tagged " + tag);
    }
}

public class Component : Object {
    internal GameObject go;
    internal bool awoken, live, started;
    public GameObject gameObject { get { return go; } }
    public Transform transform { get { return go.transform; } }
    public override string name { get { return go.name; } set { go.name = value; } }
    public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
    public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }

    public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
        List<T> l = new List<T>();
        go.InChildren(l, includeInactive);
        return l.ToArray();
    }

    public Renderer renderer { get { return go.renderer; } }
    public Collider collider { get { return GetComponent<Collider>(); } }

    public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
        go.SendMessage(methodName, value, options);
    }
}

public class Transform : Component {
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform p;
    internal List<Transform> kids = new List<Transform>();

    internal Transform() { }

    public Vector3 localPosition { get { return lp; } set { lp = value; } }
    public Quaternion localRotation { get { return lr; } set { lr = value.Unit(); } }
    public Vector3 localScale { get { return ls; } set { ls = value; } }
    public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
    public Vector3 position { get { return p == null ? lp : p.Point(lp); } set { lp = p == null ? value : p.Local(value); } }
    public Quaternion rotation { get { return p == null ? lr : p.rotation * lr; } set { lr = (p == null ? value : Quaternion.Inverse(p.rotation) * value).Unit(); } }
    public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
    public Vector3 lossyScale { get { return p == null ? ls : Vector3.Scale(p.lossyScale, ls); } }
    public Transform root { get { return p == null ? this : p.root; } }

    // Setting the parent keeps the world position, rotation and scale.
    public Transform parent {
        get { return p; }
        set {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (p != null) p.kids.Remove(this);
            p = value;
            if (value != null) {
                value.kids.Add(this);
                if (value.go.asset) Engine.MarkAsset(go);
            }
            position = wp;
            rotation = wr;
            ls = value == null ? ws : Div(ws, value.lossyScale);
            Engine.RefreshTree(go);
        }
    }

    internal Vector3 Point(Vector3 v) {
        Vector3 l = lr * Vector3.Scale(ls, v) + lp;
        return p == null ? l : p.Point(l);
    }

    internal Vector3 Local(Vector3 w) {
        return Div(Quaternion.Inverse(lr) * ((p == null ? w : p.Local(w)) - lp), ls);
    }

    static Vector3 Div(Vector3 a, Vector3 b) {
        return new Vector3(a.x / (b.x == 0f ? 1e-6f : b.x), a.y / (b.y == 0f ? 1e-6f : b.y), a.z / (b.z == 0f ? 1e-6f : b.z));
    }

    // A child by name, or a path of names ("a/b"), inactive ones too.
    public Transform Find(string name) {
        Transform t = this;
        foreach (string part in name.Split('/')) {
            t = t.kids.Find(k => k.go.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public Transform FindChild(string name) { return Find(name); }

    public bool IsChildOf(Transform parent) {
        for (Transform t = this; t != null; t = t.p)
            if (ReferenceEquals(t, parent)) return true;
        return false;
    }

    public void Rotate(Vector3 eulerAngles) { lr = (lr * Quaternion.Euler(eulerAngles)).Unit(); }
}

public class Behaviour : Component {
    bool on = true;
    public bool enabled {
        get { return on; }
        set {
            if (on == value) return;
            on = value;
            Engine.Refresh(go);
        }
    }
}

public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }

    public Coroutine StartCoroutine(string methodName) {
        bool found;
        return Engine.StartRoutine(this, (IEnumerator)Engine.Invoke(this, methodName, null, out found));
    }
}

public class YieldInstruction { }

public sealed class Coroutine : YieldInstruction {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal object wait;
    internal float until;
    internal int frame;
    internal bool done;
}

public sealed class WaitForSeconds : YieldInstruction {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public sealed class WaitForEndOfFrame : YieldInstruction { }

public class AsyncOperation : YieldInstruction {
    public bool isDone { get; internal set; }
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class UnityException : Exception {
    public UnityException(string message) : base(message) { }
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }
}

// The scripts name this namespace; nothing in it is called.
namespace UnityEngine.SocialPlatforms {
    public enum TimeScope { Today, Week, AllTime }
}
