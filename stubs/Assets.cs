// Stands in for Unity's assets and their components (UnityEngine): Resources read from the output
// folder's Resources/, Sprite, TextAsset, JsonUtility, Mesh, MeshFilter, Renderer, Material, Collider,
// AudioClip and AudioSource (no rendering, physics or sound: they hold their values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public class Sprite : Object {
        internal Vector2 size;
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public static class Resources {
        // Resources/<path>.<ext>, ignoring case: Sprite = .png (size from its header), TextAsset = a text file.
        public static T Load<T>(string path) where T : Object {
            int cut = path.LastIndexOf('/');
            string dir = Folder(cut < 0 ? "" : path.Substring(0, cut)), file = path.Substring(cut + 1);
            if (dir == null) return null;
            var found = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(file, StringComparison.OrdinalIgnoreCase) && Fits<T>(f));
            return found == null ? null : (T)Read<T>(found);
        }

        public static T[] LoadAll<T>(string path) where T : Object {
            string dir = Folder(path);
            if (dir == null) return new T[0];
            return Directory.GetFiles(dir).Where(Fits<T>).OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).Select(f => (T)Read<T>(f)).ToArray();
        }

        static string Folder(string rel) {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var part in rel.Split('/', StringSplitOptions.RemoveEmptyEntries)) {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d).Equals(part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        static bool Fits<T>(string file) {
            bool png = Path.GetExtension(file).Equals(".png", StringComparison.OrdinalIgnoreCase);
            return typeof(T) == typeof(Sprite) ? png : typeof(T) == typeof(TextAsset) && !png;
        }

        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static Object Read<T>(string file) => cache.TryGetValue(typeof(T).Name + file, out var o) ? o : cache[typeof(T).Name + file] = Make<T>(file);

        static Object Make<T>(string file) {
            string name = Path.GetFileNameWithoutExtension(file);
            if (typeof(T) == typeof(TextAsset)) return new TextAsset { objectName = name, text = File.ReadAllText(file) };
            var head = new byte[24];
            using (var s = File.OpenRead(file)) s.ReadExactly(head, 0, Math.Min(24, (int)s.Length));
            int Int(int at) => head[at] << 24 | head[at + 1] << 16 | head[at + 2] << 8 | head[at + 3];
            return new Sprite { objectName = name, size = new Vector2(Int(16), Int(20)) };
        }
    }

    public static class JsonUtility {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class Mesh : Object {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }
    }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class Material : Object {
        public Color color = Color.white;
    }

    public class Renderer : Component {
        [SerializeField] Material shared;
        bool own;
        // Like Unity's, the first use gives this renderer its own copy of the material.
        public Material material {
            get {
                if (!own) { shared = new Material { color = shared?.color ?? Color.white }; own = true; }
                return shared;
            }
        }
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class AudioClip : Object {
        public AudioClip(string name) { objectName = name; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool mute;
        public AudioClip lastPlayed { get; private set; }
        public void Play() => lastPlayed = clip;
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }
}
