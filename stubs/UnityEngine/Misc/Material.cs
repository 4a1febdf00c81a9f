// Stand-in for UnityEngine.Material: a shader and the named values set on it; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The stub keeps each kind of value in its own table by name, with no shader properties behind
    /// it, so a name never set reads 0, a clear black or null, where Unity reads the shader's
    /// default for that property.
    /// </summary>
    public class Material : Object
    {
        readonly Dictionary<string, float> m_Floats;
        readonly Dictionary<string, Color> m_Colors;
        readonly Dictionary<string, Vector4> m_Vectors;
        readonly Dictionary<string, Texture> m_Textures;
        readonly Dictionary<string, Vector2> m_Offsets;

        public Shader shader;

        // A blank material (a placeholder for one that is art).
        internal Material() : this((Shader)null) { }

        public Material(Shader shader)
        {
            m_Floats = new Dictionary<string, float>();
            m_Colors = new Dictionary<string, Color>();
            m_Vectors = new Dictionary<string, Vector4>();
            m_Textures = new Dictionary<string, Texture>();
            m_Offsets = new Dictionary<string, Vector2>();
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        // A copy holding the same shader and values.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetVector(string name, Vector4 value) { m_Vectors[name] = value; }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }
    }
}
