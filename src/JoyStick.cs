/*
 * Floating virtual stick: a drag moves the child knob within a radius of maxDis, and the knob
 * offset is published as static h, v and angle for other scripts. The stick shows while dragged
 * and turns transparent on release. It keeps its parent JoyStickback told of the drag position and
 * whether a drag is on.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.EventSystems;//使用事件系统的命名空间
using UnityEngine.UI;

public class JoyStick : MonoBehaviour, IDragHandler, IEndDragHandler, IInitializePotentialDragHandler// 接口：指示拖动操作的潜在开始，按照正常顺序：IPointerEnterHandler、IPointerDownHandler、IInitializePotentialDragHandler、IBeginDragHandler、IDragHandler、IEndDragHandler、IPointerUpHandler、IPointerExitHandler
{
    /// <summary>
    /// h and v are the knob offset divided by maxDis, each between -1 and 1 once clamped, so maxDis
    /// must be nonzero.
    /// </summary>
    public static float h = 0, v = 0;
    public float maxDis;//摇杆最大偏移
    public static float angle;//2023 做攻击方向
    public RectTransform childRectTrans;
    Color JoyAcolor, JoyBcolor;
    bool meONDrag = false;
    void Start()
    {
        childRectTrans = transform.GetChild(0) as RectTransform;
        JoyAcolor = GetComponent<Image>().color;
        JoyBcolor = childRectTrans.gameObject.GetComponent<Image>().color;
    }
    /// <summary>
    /// angle is the signed angle about z from the stick's up to the knob, so a knob straight to the
    /// right gives -90.
    /// </summary>
    private void FixedUpdate()
    {
        //2023 做攻击方向
        angle = Vector3.SignedAngle(transform.up, transform.GetChild(0).position - transform.position, Vector3.forward);
    }
    #region 执行开始拖动
    public void OnDrag(PointerEventData eventData)// 拖动物体过程中，屏幕坐标转换为世界坐标
    {
        //开始拖动时开启遥感
        GetComponent<Image>().color = JoyAcolor;
        childRectTrans.gameObject.GetComponent<Image>().color = JoyBcolor;

        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out Vector3 worldPoint))
        {
            childRectTrans.position = worldPoint;//将鼠标点击的全局位置赋值给子图位置
            // With maxDis 100, a drag to (120, 160) is clamped to (60, 80), which gives h = 0.6
            // and v = 0.8.
            childRectTrans.anchoredPosition = Vector2.ClampMagnitude(childRectTrans.anchoredPosition, maxDis);//限制移动范围        
            GetHV();
        }
        if (meONDrag)
        {
            gameObject.transform.parent.GetComponent<JoyStickback>().DragPos = eventData.position;
        }

    }
    #endregion
    #region 结束拖动

    public void OnEndDrag(PointerEventData eventData)
    {
        childRectTrans.anchoredPosition = Vector2.zero;
        GetHV();
        //结束拖动时关闭遥感
        Color backColor = JoyAcolor;
        Color knobColor = JoyBcolor;
        // Only the alpha is zeroed; the saved colors keep theirs, so the next drag restores them.
        backColor.a = knobColor.a = 0;
        GetComponent<Image>().color = backColor;
        childRectTrans.gameObject.GetComponent<Image>().color = knobColor;
        meONDrag = false;
        gameObject.transform.parent.GetComponent<JoyStickback>().onT = false;

    }
    #endregion
    #region 执行中

    void GetHV()//获取遥感position
    {
        h = childRectTrans.anchoredPosition.x / maxDis;
        v = childRectTrans.anchoredPosition.y / maxDis;
    }
    #endregion
    #region 开始拖动

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        meONDrag = true;//2022年11月21日 开始拖动
        gameObject.transform.parent.GetComponent<JoyStickback>().onT = true;//确认背景处于开始状态
    }
    #endregion





}
