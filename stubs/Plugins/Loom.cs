// Stand-in for the Loom thread dispatcher: work queued from any thread runs on the main thread in
// the Update of a "Loom" object of the current scene; RunAsync runs work on a background thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour {
    public static bool initialized;
    static Loom current;
    // The main thread, known once a script has called Initialize.
    static Thread main;
    static readonly List<Action> queue = new List<Action>();

    // Makes the scene's dispatcher unless it has one.
    public static void Initialize() {
        main = Thread.CurrentThread;
        initialized = true;
        if (current == null) current = new GameObject("Loom").AddComponent<Loom>();
    }

    // On the main thread a scene without a dispatcher gets one. Work queued from another thread
    // while the scene has none (a worker outliving its scene) is dropped; before the first
    // Initialize it waits for the first dispatcher.
    public static void QueueOnMainThread(Action action) {
        if (Thread.CurrentThread == main) Initialize();
        lock (queue) {
            if (current != null || main == null) queue.Add(action);
        }
    }

    public static void RunAsync(Action action) {
        new Thread(() => action()) { IsBackground = true }.Start();
    }

    void Update() {
        Action[] now;
        lock (queue) {
            now = queue.ToArray();
            queue.Clear();
        }
        foreach (Action a in now) {
            try {
                a();
            } catch (Exception e) {
                Debug.LogError(e.ToString());
            }
        }
    }

    // The dispatcher goes with its scene, and so does the work still queued for it.
    void OnDisable() {
        lock (queue) {
            queue.Clear();
            current = null;
        }
    }
}
