// Stands in for UnityEngine.UI.InputField: an editable text box (the host types into it); its label (textComponent) shows the text.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        public Text textComponent { get; set; }
        public string text
        {
            get => m_Text;
            set { m_Text = value ?? ""; if (textComponent != null) textComponent.text = m_Text; }
        }
    }
}
