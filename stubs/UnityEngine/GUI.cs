// Stands in for UnityEngine.GUI (immediate-mode GUI). The stand-in engine has no IMGUI pointer events, so no button is ever clicked.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
    }
}
