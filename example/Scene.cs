using UnityEngine;

/// <summary>
/// What the engine's scene files held, made in code: small makers for the objects the scenes need.
/// </summary>
public static class Scene {

    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f) {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static SpriteRenderer Sprite(string name, Transform parent, string sprite, float x = 0f, float y = 0f, float z = 0f) {
        SpriteRenderer sr = Obj(name, parent, x, y, z).AddComponent<SpriteRenderer>();
        sr.sprite = Resources.Load<Sprite>(sprite);
        return sr;
    }

    public static TextMesh Text(string name, Transform parent, string text, float x = 0f, float y = 0f) {
        TextMesh t = Obj(name, parent, x, y).AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    /// <summary>A sprite with a collider, so that the mouse finds it.</summary>
    public static GameObject Clickable(string name, Transform parent, string sprite, float x, float y, float z = 0f) {
        GameObject go = Sprite(name, parent, sprite, x, y, z).gameObject;
        go.AddComponent<BoxCollider>();
        return go;
    }

    public static T Button<T>(string name, Transform parent, float x, float y, float z = 0f) where T : Pulsante {
        T p = Clickable(name, parent, name, x, y, z).AddComponent<T>();
        p.scalaNormale = Vector3.one;
        p.scalaPremuto = new Vector3(0.9f, 0.9f, 1f);
        return p;
    }

    /// <summary>The orthographic main camera with the click sound every button plays.</summary>
    public static GameObject MainCamera() {
        GameObject cam = Obj("Main Camera", null, 0f, 0f, -10f);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>().orthographic = true;
        Obj("click", cam.transform).AddComponent<AudioSource>();
        return cam;
    }

    public static GUISkin Skin() {
        return Resources.Load<GUISkin>("GUISkins/SkinAllert");
    }
}
