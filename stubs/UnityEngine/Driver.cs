// Stand-in for the game engine's player: registers the scenes' builders, runs frames and plays
// the game through typed commands (click, drag, press, type, key, wait, show, quit), also from tests.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace UnityEngine {

public static class Driver {
    internal static volatile bool quit;

    public static bool QuitRequested { get { return quit; } }

    public static void RegisterScene(int index, string name, Action build) { Engine.scenes[index] = (name, build); }

    // The tree becomes an asset: out of the scene, no messages, not found; Instantiate copies it in.
    public static GameObject Prefab(GameObject go) {
        Engine.MarkAsset(go);
        return go;
    }

    public static void Load(int index) { Engine.Load(index); }
    public static void Reset() { Engine.Reset(); }
    public static void Frame() { Engine.Frame(); }

    public static void Wait(float seconds) {
        for (int i = (int)Math.Ceiling(seconds * 30f - 0.001f); i > 0 && !quit; i--) {
            Frame();
            Thread.Sleep(2);
        }
    }

    public static bool Until(Func<bool> condition, float maxSeconds) {
        float end = Time.time + maxSeconds;
        while (!condition()) {
            if (Time.time >= end || quit) return condition();
            Frame();
            Thread.Sleep(2);
        }
        return true;
    }

    static GameObject Find(string obj) {
        GameObject go = Engine.Lookup(obj, true);
        if (go == null) throw new ArgumentException("no object " + obj);
        return go;
    }

    // The object's screen point, or, when another collider is nearer there, a point near the
    // edges of its own collider that hits it (objects under skip are passed through).
    static Vector3 Aim(GameObject go, GameObject skip) {
        Camera cam = Camera.main;
        if (cam == null) throw new ArgumentException("no main camera");
        Vector3 p = cam.WorldToScreenPoint(go.transform.position);
        BoxCollider box = go.GetComponent<BoxCollider>();
        float[] f = { 0.5f, 0.15f, 0.85f, 0.3f, 0.7f };
        RaycastHit hit;
        if (box != null)
            foreach (float fy in f)
                foreach (float fx in f) {
                    Vector3 q = cam.WorldToScreenPoint(go.transform.Point(box.center + Vector3.Scale(box.size, new Vector3(fx - 0.5f, fy - 0.5f, 0f))));
                    if (Physics.Cast(cam.ScreenPointToRay(q), Mathf.Infinity, -1, skip, out hit) && hit.collider.gameObject == go) {
                        p = q;
                        goto found;
                    }
                }
        found:
        return new Vector3(p.x, p.y, 0f);
    }

    static void Press(Vector3 at) {
        Input.mouse = at;
        Input.down = Input.held = true;
        Frame();
    }

    static void Release() {
        Input.held = false;
        Input.up = true;
        Frame();
        Wait(0.5f);
    }

    // Press for two frames, release, then half a second of frames.
    public static void Click(string obj) {
        Press(Aim(Find(obj), null));
        Frame();
        Release();
    }

    // Held 0.3 s (not a click), moved to the target in five frames, released over it.
    public static void Drag(string obj, string target) {
        GameObject go = Find(obj), to = Find(target);
        Vector3 a = Aim(go, null);
        Press(a);
        Wait(0.3f);
        Vector3 b = Aim(to, go);
        for (int i = 1; i <= 5; i++) {
            Input.mouse = a + (b - a) * (i / 5f);
            Frame();
        }
        Release();
    }

    public static void Press(string text) {
        if (!GUI.drawn.Contains("button: " + text)) throw new ArgumentException("no button " + text);
        GUI.pressed = text;
        Frame();
        GUI.pressed = null;
        Wait(0.5f);
    }

    public static void Type(string text) {
        Input.text = text;
        Frame();
        Wait(0.5f);
    }

    public static void Key(string name) {
        KeyCode k;
        if (!Enum.TryParse(name, true, out k)) throw new ArgumentException("no key " + name);
        Input.keys.Add(k);
        Input.text = k == KeyCode.Backspace ? "\b" : k == KeyCode.Return ? "\n" : "";
        Frame();
        Wait(0.5f);
    }

    // The GUI drawn in the last frame, then each active object showing a sprite or a text.
    public static string Show() {
        List<string> lines = new List<string>();
        foreach (string l in GUI.drawn) lines.Add(l.Replace("\n", "\\n"));
        foreach (GameObject go in Engine.scene) {
            if (!go.activeInHierarchy || !Seen(go)) continue;
            SpriteRenderer r = go.GetComponent<SpriteRenderer>();
            TextMesh t = go.GetComponent<TextMesh>();
            // Where it stands on the screen, so that an order (a sorted hand) can be read.
            Vector3 p = go.transform.position;
            string at = string.Format(CultureInfo.InvariantCulture, " at ({0:0.0}, {1:0.0})", p.x, p.y);
            if (r != null && r.enabled && r.sprite != null) lines.Add(Engine.Path(go) + ": " + r.sprite.name + at);
            if (t != null && !string.IsNullOrEmpty(t.text)) lines.Add(Engine.Path(go) + ": \"" + t.text.Replace("\n", "\\n") + "\"" + at);
        }
        return string.Join("\n", lines);
    }

    // Out of the camera's view, or shrunk to a speck (a closed popup), an object is not seen.
    static bool Seen(GameObject go) {
        Vector3 s = go.transform.lossyScale, p = Camera.main == null ? Vector3.zero : Camera.main.WorldToScreenPoint(go.transform.position);
        return Mathf.Abs(s.x) >= 0.1f && Mathf.Abs(s.y) >= 0.1f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
    }

    public static string Execute(string line) {
        string[] w = line.TrimStart().TrimEnd('\r', '\n').Split(' ', 2);
        string arg = w.Length > 1 ? w[1].Trim() : "";
        float s;
        try {
            switch (w[0].ToLowerInvariant()) {
                case "": break;
                case "click": Click(arg); break;
                case "drag":
                    // OBJ and TARGET are split at the first space where both name objects.
                    int i = arg.IndexOf(' ');
                    for (int j = i; j > 0; j = arg.IndexOf(' ', j + 1))
                        if (Engine.Lookup(arg.Substring(0, j), true) != null && Engine.Lookup(arg.Substring(j + 1), true) != null) {
                            i = j;
                            break;
                        }
                    if (i < 0) return "usage: drag OBJ TARGET";
                    Drag(arg.Substring(0, i), arg.Substring(i + 1));
                    break;
                case "press": Press(arg); break;
                case "type": Type(w.Length > 1 ? w[1] : ""); break;
                case "key": Key(arg); break;
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s)) return "bad seconds " + arg;
                    Wait(s);
                    break;
                case "show": return Show();
                case "quit": Application.Quit(); break;
                default: return "unknown command " + w[0];
            }
        } catch (ArgumentException e) {
            return e.Message;
        } catch (Exception e) {
            return "error: " + e.Message;
        }
        return "";
    }

    // A background thread reads the lines; while none comes, frames run at about real-time pace.
    public static void Run(TextReader input, TextWriter output) {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => {
            string l;
            while ((l = input.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        Frame();
        Engine.Broadcast("OnApplicationFocus", new object[] { true });
        string line;
        while (!quit) {
            if (lines.TryTake(out line, 33)) {
                string r = Execute(line);
                if (r.Length > 0) output.WriteLine(r);
                output.Flush();
            } else if (lines.IsCompleted) break;
            else Frame();
        }
        Application.Quit();
    }
}
}
