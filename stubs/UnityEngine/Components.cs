// Stand-in of the Unity engine: cameras, renderers, meshes, particles, animators, audio and UI.
// Nothing is drawn or played; these hold their values, and Animator raises its animation events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>A blank placeholder image of a size.</summary>
    public class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float widthMultiplier = 1;
        private Vector3[] positions = new Vector3[0];

        public void SetPositions(Vector3[] newPositions)
        {
            positions = newPositions.Take(positionCount).ToArray();
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Mesh : Object
    {
        private Vector3[] meshVertices = new Vector3[0];
        public int[] triangles;
        public Vector2[] uv;

        public Vector3[] vertices
        {
            get => (Vector3[])meshVertices.Clone();
            set => meshVertices = (Vector3[])value.Clone();
        }

        public void Clear()
        {
            meshVertices = new Vector3[0];
            triangles = null;
            uv = null;
        }

        public Bounds bounds
        {
            get
            {
                if (meshVertices.Length == 0)
                    return new Bounds(Vector3.zero, Vector3.zero);
                Vector3 min = new Vector3(meshVertices.Min(v => v.x), meshVertices.Min(v => v.y), meshVertices.Min(v => v.z));
                Vector3 max = new Vector3(meshVertices.Max(v => v.x), meshVertices.Max(v => v.y), meshVertices.Max(v => v.z));
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        private float duration = 5;

        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get => system.duration;
                set => system.duration = value;
            }
        }
    }

    public class Animator : Behaviour
    {
        // State name to (function, time) events; shared with copies, like the controller asset.
        internal Dictionary<string, List<(string, float)>> events = new Dictionary<string, List<(string, float)>>();
        [NonSerialized] private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string parameterName, bool value) => bools[parameterName] = value;

        public void Play(string stateName)
        {
            if (events.TryGetValue(stateName, out List<(string, float)> stateEvents))
                foreach ((string function, float time) in stateEvents)
                    Engine.animationEvents.Add((this, function, Time.time + time));
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        private static readonly System.Text.Json.JsonSerializerOptions options = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => System.Text.Json.JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => System.Text.Json.JsonSerializer.Deserialize<T>(json, options);
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        // The mixer blends to this snapshot; here it just becomes the active one.
        public void TransitionTo(float timeToReach) => EngineHost.ActiveSnapshot = this;
    }
}

namespace UnityEngine.UI
{
    public class RectTransform : Component
    {
        public Rect rect;
        public Vector3 localScale = Vector3.one;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform => GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();

        public void SetNativeSize()
        {
            rectTransform.rect = sprite == null ? rectTransform.rect : new Rect(0, 0, sprite.rect.width, sprite.rect.height);
        }
    }
}
