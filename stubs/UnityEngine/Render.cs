// Stands in for UnityEngine's renderers (Renderer, SpriteRenderer, MeshRenderer), Material and Grid/GridLayout.
// Nothing is drawn: they hold what the game sets, and the grid does its cell arithmetic.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material instance;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>This renderer's own material, created on first use as in Unity.</summary>
        public Material material { get => instance ??= new Material { name = name + " (Instance)" }; set => instance = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public class GridLayout : Behaviour
    {
        public Vector3 cellSize { get; set; } = new Vector3(1, 1, 0);

        /// <summary>The cell holding a world position (rectangular cells, measured in the grid's local space).</summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            Vector3 p = transform.InverseTransformPoint(worldPosition);
            return new Vector3Int(Cell(p.x, cellSize.x), Cell(p.y, cellSize.y), Cell(p.z, cellSize.z));
        }

        /// <summary>The world position of a cell's lower-left corner.</summary>
        public Vector3 CellToWorld(Vector3Int cellPosition) =>
            transform.TransformPoint(new Vector3(cellPosition.x * cellSize.x, cellPosition.y * cellSize.y, cellPosition.z * cellSize.z));

        static int Cell(float v, float size) => size == 0 ? 0 : Mathf.FloorToInt(v / size);
    }

    public class Grid : GridLayout { }
}
