/*
 * Lets the player place a wall by pressing on this element and dragging. A press spawns a wall
 * from wallPrefab at the grid cell under the pointer. Dragging moves it cell by cell and tints it
 * red, and release snaps it to the final cell and sets it back to white. myWall carries the
 * instance between these handlers, so OnPointerDown must run before OnDrag and OnPointerUp.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Card_prefab : MonoBehaviour,
    IPointerClickHandler,
    IPointerDownHandler,
    IPointerUpHandler,
    IDragHandler,
    IEndDragHandler
{
    public Grid grid_;
    public GameObject wallPrefab;
    /// <summary>
    /// Holds the wall spawned by the latest press; drag and release move this same instance.
    /// </summary>
    GameObject myWall;
    private void Awake()
    {
        // The grid is looked up by the object name "Grid", so the scene must contain an object
        // with that name and a Grid component.
        grid_ = GameObject.Find("Grid").GetComponent<Grid>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //如果鼠标点击到背景或者其他对象，wroldPoint将是鼠标的坐标值（三维坐标）
        Vector3 wroldPoint = Camera.main.ScreenToWorldPoint(eventData.position);
        //把获取的世界坐标转换为细胞（格子）坐标
        Vector3Int positionInt = grid_.WorldToCell(wroldPoint);
        // CellToWorld gives the cell's origin, so the wall snaps to the grid rather than following
        // the exact pointer. It is parented under the shared wall root.
        myWall = Instantiate(wallPrefab, grid_.CellToWorld(positionInt), Quaternion.identity, eventhings.Allwalls_GameObject.transform);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        //如果鼠标点击到背景或者其他对象，wroldPoint将是鼠标的坐标值（三维坐标）
        Vector3 wroldPoint = Camera.main.ScreenToWorldPoint(eventData.position);
        //把获取的世界坐标转换为细胞（格子）坐标
        Vector3Int positionInt = grid_.WorldToCell(wroldPoint);
        myWall.transform.position = grid_.CellToWorld(positionInt);
        //设置成正常颜色
        myWall.GetComponent<SpriteRenderer>().color = Color.white;
    }
    public void OnDrag(PointerEventData eventData)
    {
        //如果鼠标点击到背景或者其他对象，wroldPoint将是鼠标的坐标值（三维坐标）
        Vector3 wroldPoint = Camera.main.ScreenToWorldPoint(eventData.position);
        //把获取的世界坐标转换为细胞（格子）坐标
        Vector3Int positionInt = grid_.WorldToCell(wroldPoint);
        // This runs on every drag event, so the wall jumps whole cells while the pointer moves
        // inside a cell.
        myWall.transform.position = grid_.CellToWorld(positionInt);
        //设置成可放置后颜色
        myWall.GetComponent<SpriteRenderer>().color = Color.red;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }
}
