// Stand-in for the Unity engine: rendering as plain state (Renderer, Material, Mesh, Texture, Shader, Projector, Light, ParticleSystem).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;
        public int sortingOrder;
        public Material[] sharedMaterials = new Material[1];
        [NonSerialized] Material[] _instances;

        public Material sharedMaterial { get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; } set { sharedMaterials = new[] { value }; _instances = null; } }
        public Material material { get { return materials.Length > 0 ? materials[0] : null; } set { sharedMaterial = value; } }
        public Material[] materials
        {
            get
            {
                if (_instances == null)
                {
                    _instances = Array.ConvertAll(sharedMaterials, m => m != null ? new Material(m) : null);
                    sharedMaterials = (Material[])_instances.Clone();
                }
                return _instances;
            }
            set { sharedMaterials = value; _instances = null; }
        }
        /// <summary>
        /// Unity sets isVisible when any camera renders the renderer. This stub only checks enabled
        /// and whether the object is active in the hierarchy.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        [NonSerialized] MaterialPropertyBlock _propertyBlock = new MaterialPropertyBlock();
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.CopyFrom(_propertyBlock); }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { _propertyBlock.CopyFrom(properties); }
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                return mesh != null ? new Bounds(transform.TransformPoint(mesh.bounds.center), Vector3.Scale(mesh.bounds.size, transform.lossyScale)) : new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        public void SetVector(string name, Vector4 value) { _vectors[name] = value; }
        internal void CopyFrom(MaterialPropertyBlock other) { _vectors.Clear(); foreach (KeyValuePair<string, Vector4> kv in other._vectors) _vectors[kv.Key] = kv.Value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This stub copies the shared mesh's vertex and triangle array references. Unity instead
        /// bakes the current skinned pose into the mesh.
        /// </summary>
        public void BakeMesh(Mesh mesh) { mesh.vertices = sharedMesh.vertices; mesh.triangles = sharedMesh.triangles; }
    }
    public class LineRenderer : Renderer
    {
        [NonSerialized] internal Vector3[] _positions = new Vector3[2];
        public void SetVertexCount(int count) { Array.Resize(ref _positions, count); }
        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        /// <summary>
        /// Width and colors are ignored in this stub, while Unity applies them to the drawn line.
        /// </summary>
        public void SetWidth(float start, float end) { }
        public void SetColors(Color start, Color end) { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter gives the filter its own copy of the shared mesh. This stub returns
        /// and sets the shared mesh itself.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
        public int[] triangles = new int[0];
        public Bounds bounds;
        public int vertexCount { get { return vertices.Length; } }
        public void RecalculateBounds()
        {
            bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);
            foreach (Vector3 v in vertices) bounds.Encapsulate(v);
        }
        /// <summary>
        /// Normals come out as zero vectors in this stub, while Unity computes them from the
        /// triangles.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
        public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
        public void MarkDynamic() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find never gives null in this stub, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
        public Shader shader;
        public int renderQueue;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            name = source.name;
            _properties = new Dictionary<string, object>(source._properties);
        }
        T Get<T>(string property, T fallback) { object v; return _properties.TryGetValue(property, out v) ? (T)v : fallback; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_offset", Vector2.zero); } set { _properties["_MainTex_ST_offset"] = value; } }
        public Vector2 mainTextureScale { get { return Get("_MainTex_ST_scale", Vector2.one); } set { _properties["_MainTex_ST_scale"] = value; } }
        public bool HasProperty(string property) { return _properties.ContainsKey(property); }
        public Color GetColor(string property) { return Get(property, Color.white); }
        public void SetColor(string property, Color value) { _properties[property] = value; }
        public float GetFloat(string property) { return Get(property, 0f); }
        public void SetFloat(string property, float value) { _properties[property] = value; }
        /// <summary>
        /// Nothing is activated here and the result is always true. Unity sets up the pass for
        /// drawing and can return false.
        /// </summary>
        public bool SetPass(int pass) { return true; }
        public Texture GetTexture(string property) { return Get<Texture>(property, null); }
        public void SetTexture(string property, Texture value) { _properties[property] = value; }
        public void SetVector(string property, Vector4 value) { _properties[property] = value; }
        public Vector4 GetVector(string property) { return Get(property, Vector4.zero); }
        public void SetTextureOffset(string property, Vector2 offset) { _properties[property + "_ST_offset"] = offset; }
        internal override Object CloneAsset() { return new Material(this); }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width;
        public int height;
        public FilterMode filterMode;
        public TextureWrapMode wrapMode;
    }

    public class Texture2D : Texture
    {
        [NonSerialized] Color[] _pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; _pixels = new Color[width * height]; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        public void SetPixel(int x, int y, Color color) { _pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return _pixels[y * width + x]; }
        /// <summary>
        /// Apply does nothing in this stub, while Unity uploads the set pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
        public bool Create() { return true; }
        public void Release() { }
    }

    public class Projector : Behaviour
    {
        public Material material;
        public bool orthographic;
        public float orthographicSize = 10f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.1f;
        public float farClipPlane = 100f;
        public float aspectRatio = 1f;
        public int ignoreLayers;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public LightType type = LightType.Point;
        public LightShadows shadows;
    }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true;
        public bool loop = true;
        public float duration = 5f;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public float emissionRate = 10f;
        public bool enableEmission = true;
        public float time;
        [NonSerialized] bool _playing;
        [NonSerialized] bool _paused;
        // A system that does not loop ends once its last particles have lived their lifetime.
        [NonSerialized] float _startTime;
        public bool isPlaying { get { return _playing && !_paused && (loop || Time.time - _startTime < duration + startLifetime); } }
        public bool isPaused { get { return _paused; } }
        public bool isStopped { get { return !_playing; } }
        /// <summary>
        /// This stub reports 1 while playing and 0 otherwise, not the live particle count that
        /// Unity gives.
        /// </summary>
        public int particleCount { get { return isPlaying ? 1 : 0; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { ForEach(withChildren, p => { if (!p._paused) p._startTime = Time.time; p._playing = true; p._paused = false; }); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { ForEach(withChildren, p => p._playing = false); }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { ForEach(withChildren, p => p._paused = true); }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() { return IsAlive(true); }
        // Alive while it plays (or is paused), itself or, with children, one of its children.
        public bool IsAlive(bool withChildren) { return withChildren ? Array.Exists(GetComponentsInChildren<ParticleSystem>(true), p => p.IsAlive(false)) : (_paused && _playing) || isPlaying; }
        /// <summary>
        /// Only time is stored in this stub, while Unity also advances the particles to that time.
        /// </summary>
        public void Simulate(float t) { time = t; }
        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            if (withChildren) Array.ForEach(GetComponentsInChildren<ParticleSystem>(true), action);
            else action(this);
        }
    }
}
