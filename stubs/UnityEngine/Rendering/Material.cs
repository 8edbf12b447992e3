// Stand-in for Unity's UnityEngine.Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Graphics and ImageConversion: keep the values set on them; nothing is drawn (Blit and ReadPixels do nothing; EncodeToPNG gives a blank PNG of the texture's size).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        /// <summary>
        /// Always true here, whereas Unity reports whether the shader can run on the current
        /// graphics device.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        internal Renderer m_InstanceOwner;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.m_Props) m_Props[p.Key] = p.Value; }

        T Get<T>(string name, T fallback) { return m_Props.TryGetValue(name, out var v) ? (T)v : fallback; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
        public void SetColor(string name, Color value) { m_Props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetTexture(string name, Texture value) { m_Props[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST.offset"] = value; }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", Vector2.one); }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>
        /// The format and mipChain arguments are ignored and no pixel data is kept, unlike Unity,
        /// where the texture holds pixels in that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public int antiAliasing { get; set; } = 1;
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, unlike Unity, which
        /// reuses released temporary textures from a pool.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) { return new RenderTexture(width, height, depthBuffer); }
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// The pivot is stored as passed, unlike Unity, whose Sprite.pivot gives it in pixels
        /// within the rect, worked out from the normalized pivot passed to Create.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    public class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class ImageConversion
    {
        static uint[] s_Crc;

        static void Chunk(BinaryWriter w, string type, byte[] data)
        {
            if (s_Crc == null) { s_Crc = new uint[256]; for (uint n = 0; n < 256; n++) { uint c = n; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1; s_Crc[n] = c; } }
            byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in head) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            foreach (byte b in data) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            WriteBE(w, (uint)data.Length); w.Write(head); w.Write(data); WriteBE(w, crc ^ 0xFFFFFFFFu);
        }

        static void WriteBE(BinaryWriter w, uint v) { w.Write((byte)(v >> 24)); w.Write((byte)(v >> 16)); w.Write((byte)(v >> 8)); w.Write((byte)v); }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            int width = Math.Max(1, tex.width), height = Math.Max(1, tex.height);
            var ihdr = new MemoryStream();
            using (var hw = new BinaryWriter(ihdr)) { WriteBE(hw, (uint)width); WriteBE(hw, (uint)height); hw.Write(new byte[] { 8, 6, 0, 0, 0 }); }
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Fastest)) z.Write(new byte[(width * 4 + 1) * height]);
            var png = new MemoryStream();
            using (var w = new BinaryWriter(png))
            {
                w.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                Chunk(w, "IHDR", ihdr.ToArray()); Chunk(w, "IDAT", idat.ToArray()); Chunk(w, "IEND", new byte[0]);
            }
            return png.ToArray();
        }
    }
}
