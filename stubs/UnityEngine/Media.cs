// Stand-in for the game engine's media: renderers (bounds from the object's scale), sprites, 3D text,
// audio and particle players (state only, no sound), textures (blank PNG), resources (all art is a
// blank placeholder; text assets are read from files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {

public class Renderer : Component {
    public bool enabled = true;
    public int sortingOrder;

    // A unit quad scaled by the object's lossy scale; a text's size comes from its length.
    public Bounds bounds {
        get {
            Vector3 s = transform.lossyScale, size = GetComponent<TextMesh>() == null ? new Vector3(1f, 1f, 0f) : GetComponent<TextMesh>().Size();
            return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
        }
    }
}

public sealed class SpriteRenderer : Renderer {
    public Sprite sprite;
    public Color color = Color.white;
}

public sealed class MeshRenderer : Renderer { }

public sealed class Sprite : Object { }

public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

// Added with a MeshRenderer, as the engine does.
public sealed class TextMesh : Component {
    public string text = "";
    public Color color = Color.white;
    public int fontSize;
    public FontStyle fontStyle;
    public TextAnchor anchor;
    public float characterSize = 1f;

    // A line is characterSize * fontSize / 10 high (font size 0 counts as 13); a character half as wide.
    internal Vector3 Size() {
        string[] lines = (text ?? "").Split('\n');
        int n = 0;
        foreach (string l in lines) n = Math.Max(n, l.Length);
        float em = characterSize * (fontSize == 0 ? 13 : fontSize) / 10f;
        return new Vector3(em * n / 2f, em * lines.Length, 0f);
    }
}

public sealed class AudioSource : Behaviour {
    float vol = 1f;
    public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }
    public void Stop() { isPlaying = false; }
}

public sealed class ParticleSystem : Component {
    public bool enableEmission = true;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; }

    public void Play(bool withChildren) {
        foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.isPlaying = true;
    }
}

public class Texture : Object {
    public int width { get; protected set; }
    public int height { get; protected set; }
}

public enum TextureFormat { RGB24 = 3 }

public sealed class Texture2D : Texture {
    // Resources.Load<Texture2D>'s placeholder.
    Texture2D() : this(8, 8) { }

    public Texture2D(int width, int height) {
        this.width = width;
        this.height = height;
    }

    public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

    // Nothing is rendered, so the pixels read stay blank.
    public void ReadPixels(Rect source, int destX, int destY) { }
    public void Apply() { }

    public byte[] EncodeToPNG() {
        MemoryStream raw = new MemoryStream(), png = new MemoryStream();
        using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3]);
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width,
            (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 });
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data) {
        byte[] td = new byte[4 + data.Length];
        Encoding.ASCII.GetBytes(type).CopyTo(td, 0);
        data.CopyTo(td, 4);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in td) {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0u - (crc & 1)));
        }
        crc = ~crc;
        s.Write(new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
        s.Write(td);
        s.Write(new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
    }

    // Nothing reads a downloaded image's pixels or size: it is a blank texture named after its file.
    internal static Texture2D From(byte[] b, string name) {
        return new Texture2D(8, 8) { name = name };
    }
}

public sealed class TextAsset : Object {
    public string text { get; internal set; }
}

public static class Resources {
    // Where text assets are read from.
    public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
    static Dictionary<string, Object> art = new Dictionary<string, Object>();

    // A text asset: the file in Folder whose name, less its last extension, is the path; else null.
    public static Object Load(string path) {
        string dir = Path.Combine(Folder, Path.GetDirectoryName(path)), name = Path.GetFileName(path);
        if (Directory.Exists(dir))
            foreach (string f in Directory.GetFiles(dir))
                if (Path.GetFileNameWithoutExtension(f) == name) return new TextAsset { name = name, text = File.ReadAllText(f) };
        return null;
    }

    // Art (a sprite, a skin...) is a blank placeholder named after the path's last part: "cuori/7C" gives "7C".
    public static T Load<T>(string path) where T : Object {
        if (typeof(T).IsAssignableFrom(typeof(TextAsset))) return (T)Load(path);
        Object o;
        if (!art.TryGetValue(typeof(T).Name + ":" + path, out o)) {
            o = (Object)Activator.CreateInstance(typeof(T), true);
            o.name = path.Substring(path.LastIndexOf('/') + 1);
            art[typeof(T).Name + ":" + path] = o;
        }
        return (T)o;
    }
}
}
