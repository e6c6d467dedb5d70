// Stands in for UnityEngine.UI.InputField: an editable text box (the host types into it).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }
}
