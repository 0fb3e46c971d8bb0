// Stand-in for UnityEngine.Material, Shader and Font: named holders of a texture, colour and properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it does not know, while this stub makes and
            // caches a new shader for any name.
            if (!known.TryGetValue(name, out Shader s) || IsNull(s)) known[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            props = new Dictionary<string, object>(source.props);
            renderQueue = source.renderQueue;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return props.TryGetValue(propertyName, out object v) ? v as Texture : null; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public override string ToString() { return content; }
    }
}
