// Stand-in for UnityEngine.Material, Shader and Font: named holders of a texture, colour and properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            if (!known.TryGetValue(name, out Shader s) || IsNull(s)) known[name] = s = new Shader { name = name };
            return s;
        }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
        public bool isSupported { get { return true; } }
        public int renderQueue { get { return 2000; } }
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
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        public string[] shaderKeywords { get; set; } = new string[0];

        public bool HasProperty(string propertyName) { return props.ContainsKey(propertyName); }
        public void SetTexture(string propertyName, Texture value) { props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return props.TryGetValue(propertyName, out object v) ? v as Texture : null; }
        public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
        public Color GetColor(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.white; }
        public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
        public float GetFloat(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is float f ? f : 0f; }
        public void SetInt(string propertyName, int value) { props[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
        public void SetVector(string propertyName, Vector4 value) { props[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return props.TryGetValue(propertyName, out object v) && v is Vector4 c ? c : Vector4.zero; }
        public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> kv in mat.props) props[kv.Key] = kv.Value; }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
        public bool SetPass(int pass) { return true; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic { get { return true; } }
        public int fontSize { get; set; } = 16;
        public int lineHeight { get { return fontSize; } }
        public int ascent { get { return fontSize * 4 / 5; } }
        public string[] fontNames { get; set; } = new string[0];
        public static event System.Action<Font> textureRebuilt;
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
        public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, fontSize, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
        // Every glyph is a box half as wide as the font size, so measured text has a plain, predictable size.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            int s = size > 0 ? size : fontSize;
            info = new CharacterInfo { index = ch, size = s, style = style, advance = (s + 1) / 2, minX = 0, maxX = (s + 1) / 2, minY = 0, maxY = s * 4 / 5, glyphWidth = (s + 1) / 2, glyphHeight = s };
            return true;
        }
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
        public int minX { get; set; }
        public int maxX { get; set; }
        public int minY { get; set; }
        public int maxY { get; set; }
        public int glyphWidth { get; set; }
        public int glyphHeight { get; set; }
        public Vector2 uvBottomLeft { get; set; }
        public Vector2 uvBottomRight { get; set; }
        public Vector2 uvTopLeft { get; set; }
        public Vector2 uvTopRight { get; set; }
        public int bearing { get { return minX; } }
    }

    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text ?? ""; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }
}
