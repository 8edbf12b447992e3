// Stand-in for Unity's UnityEngine.Renderer family and TextMesh: keep materials, colours, sprites and text; reading material/materials gives this renderer its own copy, as in Unity. A renderer with no art starts with one blank material.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] m_Materials = { new Material((Shader)null) };

        public bool enabled { get; set; } = true;

        Material Own(int i)
        {
            var m = m_Materials[i];
            if (m == null || m.m_InstanceOwner == this) return m;
            var copy = new Material(m) { name = m.name + " (Instance)", m_InstanceOwner = this };
            m_Materials = (Material[])m_Materials.Clone();
            return m_Materials[i] = copy;
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { var a = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1]; a[0] = value; m_Materials = a; }
        }
        public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
        public Material material { get { return m_Materials.Length > 0 ? Own(0) : null; } set { sharedMaterial = value; } }
        public Material[] materials { get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); } set { sharedMaterials = value; } }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }
}
