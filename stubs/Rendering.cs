// Stand-in for Unity's rendering parts the scripts touch: Renderer, SpriteRenderer, Sprite,
// Material, Shader, MaterialPropertyBlock, ParticleSystem, Camera, and URP's Light2D, Volume and
// Vignette. Nothing is drawn; they hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }
    /// <summary>
    /// Returns a new Shader for any name, even one that does not exist, while Unity's Shader.Find
    /// gives null for an unknown shader.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }

    public class Material : Object
    {
        public Shader shader;
        readonly HashSet<string> keywords = new HashSet<string>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name;
            keywords = new HashSet<string>(source.keywords); floats = new Dictionary<string, float>(source.floats);
        }
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void SetFloat(string n, float v) => floats[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out var v) ? v : 0;
        public override string ToString() => $"{name} [{string.Join(",", keywords)}] {string.Join(" ", floats.Select(f => $"{f.Key}={f.Value:0.##}"))}";
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string n, Color c) => colors[n] = c;
        public Color GetColor(string n) => colors.TryGetValue(n, out var c) ? c : default;
        internal void CopyFrom(MaterialPropertyBlock o) { colors.Clear(); foreach (var kv in o.colors) colors[kv.Key] = kv.Value; }
    }

    public class Renderer : Behaviour
    {
        /// <summary>
        /// A plain field here: reading it never copies sharedMaterial, while Unity's
        /// Renderer.material makes and assigns a per-renderer copy on first access.
        /// </summary>
        public Material material;
        public Material sharedMaterial;
        [NonSerialized] readonly MaterialPropertyBlock block = new MaterialPropertyBlock();
        /// <summary>The colour last set through a property block, shown for the tint and fade effects.</summary>
        public Color blockColor => block.GetColor("_Color");
        public void GetPropertyBlock(MaterialPropertyBlock dest) => dest.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock src) => block.CopyFrom(src);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class ParticleSystem : Component { }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Camera : Behaviour { }
}

namespace UnityEngine.Rendering
{
    public class VolumeComponent : ScriptableObject { }
    public class VolumeParameter<T>
    {
        public T value;
        public bool overrideState;
        public VolumeParameter(T value) { this.value = value; }
        public void Override(T x) { overrideState = true; value = x; }
        public override string ToString() => value?.ToString();
    }
    /// <summary>
    /// min and max are ignored, so the value is never clamped, unlike URP's ClampedFloatParameter,
    /// which keeps it within min..max.
    /// </summary>
    public class ClampedFloatParameter : VolumeParameter<float> { public ClampedFloatParameter(float v, float min, float max) : base(v) { } }
    public class BoolParameter : VolumeParameter<bool> { public BoolParameter(bool v) : base(v) { } }

    public class VolumeProfile : ScriptableObject
    {
        public readonly List<VolumeComponent> components = new List<VolumeComponent>();
        public T Add<T>() where T : VolumeComponent { var c = CreateInstance<T>(); components.Add(c); return c; }
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
    }

    public class Volume : Behaviour { public VolumeProfile profile; }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : Behaviour { public float intensity = 1; }
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter(0, 0, 1);
        public BoolParameter rounded = new BoolParameter(false);
    }
}
