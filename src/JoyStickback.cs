/*
 * Drag area behind the stick: a press moves the stick to the touch point, and drags are forwarded
 * to JoyStick. While the finger is more than 80 units from the stick, each physics step pulls the
 * stick after it, kept away from the screen edges.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoyStickback : MonoBehaviour, IDragHandler, IEndDragHandler
, IInitializePotentialDragHandler
{
    public GameObject joystick;
    private Vector3 v2StartDrag;
    public bool onT;
    public Vector3 DragPos;
    public float childJULI;
    void Awake()
    {
        childJULI = joystick.GetComponent<JoyStick>().maxDis;
        // The area is the screen shrunk by the stick's maxDis on each axis.
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Screen.width - childJULI);//制作摇杆活动小区域
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, Screen.height - childJULI);
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)// 被鼠标按下后开始检测拖动下移摇杆
    {
        joystick.transform.position = eventData.position;
        v2StartDrag = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        onT = true;
        DragPos = eventData.position;
        joystick.GetComponent<JoyStick>().OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData) // 鼠标松开时，关闭摇杆
    {
        onT = false;
        joystick.GetComponent<JoyStick>().OnEndDrag(eventData);
    }

    private void FixedUpdate()
    {
        // Each step first eases 20% toward the clamped finger position, then moves by JoyMove,
        // then eases 10% more, all scaled by eventhings.joyMoveControl.
        if (onT & Vector2.Distance(DragPos, joystick.transform.position) > 80)
        {
            joystick.transform.position = Vector2.Lerp(joystick.transform.position, DragPosSIQU(DragPos), 0.2f * eventhings.joyMoveControl);

            joystick.transform.position = Vector2.MoveTowards(joystick.transform.position, DragPosSIQU(DragPos), eventhings.JoyMove * eventhings.joyMoveControl);

            joystick.transform.position = Vector2.Lerp(joystick.transform.position, DragPosSIQU(DragPos), 0.1f * eventhings.joyMoveControl);

        }
    }
    private Vector2 DragPosSIQU(Vector3 dragPos)
    {
        // Clamps each axis to [2 × childJULI, screen size − 2 × childJULI]. With childJULI 100 on
        // a 1920 × 1080 screen, that is x 200–1720 and y 200–880.
        if (dragPos.y > Screen.height - childJULI * 2)
        {
            dragPos.y = Screen.height - childJULI * 2;
        }
        if (dragPos.y < childJULI * 2)
        {
            dragPos.y = childJULI * 2;
        }
        if (dragPos.x > Screen.width - childJULI * 2)
        {
            dragPos.x = Screen.width - childJULI * 2;
        }
        if (dragPos.x < childJULI * 2)
        {
            dragPos.x = childJULI * 2;
        }
        return dragPos;
    }
}
