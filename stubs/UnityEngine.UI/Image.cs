// Stands in for UnityEngine.UI.Image: shows a sprite, optionally filled to fillAmount.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = System.Math.Clamp(value, 0f, 1f); }

        // Unity sizes the rect to the sprite's pixel size; the placeholder sprites carry no size, so the rect keeps its own.
        public override void SetNativeSize() { }
    }
}
