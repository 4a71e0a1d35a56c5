// Stand-in for the game engine's camera, ray casts against box colliders, input (fed by the
// driver), screen, time, application (scene loads, quit), log, video player and touch keyboard.
using System;
using System.Collections.Generic;

namespace UnityEngine {

// Orthographic: the camera looks along its forward axis; screen (0,0) is the bottom left.
public sealed class Camera : Behaviour {
    /// <summary>
    /// The stub always projects orthographically whatever this flag holds, unlike Unity, which uses
    /// a perspective projection when it is false.
    /// </summary>
    public bool orthographic = true;
    public float orthographicSize = 5f;
    public float aspect { get { return (float)Screen.width / Screen.height; } }

    public static Camera main {
        get {
            foreach (GameObject go in Engine.scene) {
                Camera c = go.GetComponent<Camera>();
                if (go.tag == "MainCamera" && go.activeInHierarchy && c != null && c.enabled) return c;
            }
            return null;
        }
    }

    public Ray ScreenPointToRay(Vector3 position) {
        return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * new Vector3(0f, 0f, 1f));
    }

    // z: the distance in front of the camera.
    public Vector3 WorldToScreenPoint(Vector3 position) {
        Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        return new Vector3((l.x / (orthographicSize * aspect) + 1f) * Screen.width / 2f, (l.y / orthographicSize + 1f) * Screen.height / 2f, l.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position) {
        Vector3 l = new Vector3((position.x * 2f / Screen.width - 1f) * orthographicSize * aspect, (position.y * 2f / Screen.height - 1f) * orthographicSize, position.z);
        return transform.position + transform.rotation * l;
    }
}

public class Collider : Component {
    public bool enabled = true;
}

// The box (center, size) lies in the object's local space, so it follows its position, rotation and scale.
public sealed class BoxCollider : Collider {
    public Vector3 center;
    public Vector3 size = Vector3.one;

    internal bool Hit(Ray ray, out float distance) {
        Vector3 o = transform.Local(ray.origin), d = transform.Local(ray.origin + ray.direction) - o;
        Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
        float near = 0f, far = float.PositiveInfinity;
        distance = 0f;
        for (int i = 0; i < 3; i++) {
            float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
            float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
            if (Math.Abs(di) < 1e-9f) {
                if (oi < lo || oi > hi) return false;
                continue;
            }
            float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            if (near > far) return false;
        }
        distance = near;
        return true;
    }
}

public static class Physics {
    // The nearest enabled box collider of an active object whose layer is in the mask.
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = -1) {
        return Cast(ray, distance, layerMask, null, out hitInfo);
    }

    internal static bool Cast(Ray ray, float distance, int mask, GameObject skip, out RaycastHit hit) {
        hit = new RaycastHit();
        float d;
        foreach (GameObject go in Engine.scene) {
            if (!go.activeInHierarchy || (mask & 1 << go.layer) == 0 || skip != null && go.transform.IsChildOf(skip.transform)) continue;
            foreach (Component c in go.components) {
                BoxCollider b = c as BoxCollider;
                if (b != null && b.enabled && b.Hit(ray, out d) && d <= distance && (hit.collider == null || d < hit.distance)) {
                    hit.collider = b;
                    hit.distance = d;
                    hit.point = ray.GetPoint(d);
                }
            }
        }
        return hit.collider != null;
    }
}

public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27 }

public static class Input {
    internal static Vector3 mouse;
    internal static bool held, down, up;
    internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static string text = "";

    public static Vector3 mousePosition { get { return mouse; } }
    public static string inputString { get { return text; } }
    /// <summary>
    /// Only button 0 is ever reported here, unlike Unity, which also reports the right and middle
    /// buttons.
    /// </summary>
    public static bool GetMouseButton(int button) { return button == 0 && held; }
    public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
    public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

    /// <summary>
    /// An unknown name gives false in this stub, unlike Unity, which throws an ArgumentException.
    /// </summary>
    public static bool GetKeyDown(string name) {
        KeyCode k;
        return Enum.TryParse(name, true, out k) && keys.Contains(k);
    }
}

public struct Resolution {
    public int width, height, refreshRate;
}

public static class SleepTimeout {
    public const int NeverSleep = -1;
}

public static class Screen {
    /// <summary>
    /// Fixed at 1280 by 720 here, unlike Unity, which reports the actual window size.
    /// </summary>
    public static int width { get { return 1280; } }
    public static int height { get { return 720; } }
    public static float dpi { get { return 96f; } }
    public static Resolution currentResolution { get { return new Resolution { width = 1280, height = 720, refreshRate = 60 }; } }
    public static int sleepTimeout { get; set; }
}

// Each frame is 1/30 s of game time.
public static class Time {
    public static float time { get { return Engine.ticks / 30f; } }
    public static float deltaTime { get { return 1f / 30f; } }
}

public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

public static class Application {
    public static int loadedLevel { get; internal set; }
    public static string loadedLevelName { get; internal set; }
    public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

    // The load happens at the end of the frame.
    public static void LoadLevel(int index) { Engine.pendingLoad = index; }

    public static void LoadLevel(string name) {
        foreach (KeyValuePair<int, (string name, Action build)> s in Engine.scenes)
            if (s.Value.name == name) {
                LoadLevel(s.Key);
                return;
            }
        Debug.LogError("Level '" + name + "' is not registered");
    }

    public static AsyncOperation LoadLevelAsync(int index) {
        LoadLevel(index);
        return Engine.pendingOp = new AsyncOperation();
    }

    /// <summary>
    /// Only printed here, unlike Unity, which opens the address in the browser.
    /// </summary>
    public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

    // Sends OnApplicationQuit; the driver's loop then ends.
    public static void Quit() {
        if (Driver.quit) return;
        Engine.Broadcast("OnApplicationQuit", null);
        Driver.quit = true;
    }
}

public static class Debug {
    public static void Log(object message) { Console.Error.WriteLine(message ?? "Null"); }
    public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + (message ?? "Null")); }
    public static void LogError(object message) { Console.Error.WriteLine("Error: " + (message ?? "Null")); }
}

public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

// There is no video device: the movie is only named on the log.
public static class Handheld {
    public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) {
        Console.Error.WriteLine("PlayFullScreenMovie: " + path);
        return true;
    }
}

public enum TouchScreenKeyboardType { Default, NumberPad = 4, EmailAddress = 7 }

// A desktop has no touch keyboard: it never becomes active.
public sealed class TouchScreenKeyboard {
    public string text;
    public bool active { get { return false; } }
    public bool done { get { return false; } }

    public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) {
        return new TouchScreenKeyboard { text = text };
    }
}
}
