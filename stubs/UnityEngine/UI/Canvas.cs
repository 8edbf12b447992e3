// Stand-in for Unity's UnityEngine.Canvas and UnityEngine.CanvasGroup: the canvas draws nothing; the group keeps alpha/interactable/blocksRaycasts, which Selectable reads.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
