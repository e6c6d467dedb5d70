// Stands in for UnityEngine.Rendering.SortingGroup: holds the draw order src sets.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
