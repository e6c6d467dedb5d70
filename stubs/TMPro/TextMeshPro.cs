// Stand-in for TextMesh Pro (TMPro.TMP_Text, TMPro.TextMeshPro): holders of the text.
namespace TMPro
{
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        public virtual string text { get; set; }
    }

    /// <summary>World-space text (not on a canvas).</summary>
    public class TextMeshPro : TMP_Text
    {
    }
}
