// Stands in for Unity UI's layout groups and ContentSizeFitter: once a frame, in the group's LateUpdate (Unity rebuilds
// a canvas's layout before it is drawn), a group places its active children in sibling order from the top of its rect,
// centred across its width. A ContentSizeFitter on the group gives it the height the children need.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : MonoBehaviour
    {
        private void LateUpdate()
        {
            var rt = (RectTransform)transform;
            var children = new List<RectTransform>();
            foreach (Transform child in rt)
                if (child.gameObject.activeSelf && !child.gameObject.destroyed && child is RectTransform c) children.Add(c);
            float height = Place(rt.rect, children);
            var fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize)
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
        }

        /// <summary>Places the children in the rect; returns the height they take.</summary>
        protected abstract float Place(Rect rect, List<RectTransform> children);

        /// <summary>Puts the child's rect with its top-left corner at (left, top) of the parent's space.</summary>
        protected static void At(RectTransform child, float left, float top, Vector2 size) =>
            child.anchoredPosition = new Vector2(left + size.x * child.pivot.x, top - size.y * (1 - child.pivot.y));
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }

        protected override float Place(Rect rect, List<RectTransform> children)
        {
            float y = rect.yMax;
            foreach (var c in children)
            {
                At(c, rect.center.x - c.sizeDelta.x / 2, y, c.sizeDelta);
                y -= c.sizeDelta.y + spacing;
            }
            return children.Count == 0 ? 0 : rect.yMax - y - spacing;
        }
    }

    /// <summary>Cells of cellSize, as many across as the width holds, each child sized to its cell.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }

        protected override float Place(Rect rect, List<RectTransform> children)
        {
            int columns = Mathf.Max(1, Mathf.FloorToInt((rect.width + spacing.x) / (cellSize.x + spacing.x)));
            int used = Mathf.Min(columns, children.Count);
            float left = rect.center.x - (used * cellSize.x + (used - 1) * spacing.x) / 2;
            for (int i = 0; i < children.Count; i++)
            {
                children[i].sizeDelta = cellSize;
                At(children[i], left + i % columns * (cellSize.x + spacing.x), rect.yMax - i / columns * (cellSize.y + spacing.y), cellSize);
            }
            int rows = (children.Count + columns - 1) / columns;
            return rows == 0 ? 0 : rows * cellSize.y + (rows - 1) * spacing.y;
        }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        public FitMode verticalFit { get; set; }
    }
}
