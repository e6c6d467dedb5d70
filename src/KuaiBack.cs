/*
 * Drag-to-move surface. During a drag, each physics step computes a target point newPos2 from
 * three things: the player position at drag start, the finger's travel and the camera's drift
 * since then. It also sets eventhings.playercq's rotation from the direction between movingTrack
 * points 5 and 0. MoveTarget reads newPos2 and Moving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

public class KuaiBack : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    , IInitializePotentialDragHandler
{
    public Vector2 onV2 = Vector2.zero;//鼠标当前坐标   
    public Vector2 startV2;//鼠标开始坐标
    public Vector2 playerPos;//player 坐标
    public Vector2 fightCanmeraPos;//camera 坐标
    public static Vector2 newPos2;
    public static Vector2 dragDelta;
    public static bool Moving;
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With player speed at zero, Moving stays false and no target is computed.
        if (eventhings.PlayerAllSpeed == 0f)
        {
            return;
        }
        fightCanmeraPos = new Vector2(FightCamera._fightCamera.transform.position.x, FightCamera._fightCamera.transform.position.y);
        playerPos = eventhings.playerPos;
        Moving = true;
    }
    public void OnDrag(PointerEventData eventData)
    {
        print("返回的坐标:" + eventData.position);
        print(eventData.position - onV2);
        dragDelta = (eventData.position - onV2);
        onV2 = eventData.position;
    }



    public void OnEndDrag(PointerEventData eventData)
    {
        startV2 = Vector2.zero;
        onV2 = Vector2.zero;
        Moving = false;
    }

    public void OnInitializePotentialDrag(PointerEventData eventData)
    {
        startV2 = eventData.position;
        onV2 = eventData.position;
    }
    private void FixedUpdate()
    {
        if (Moving)
        {
            var nowCameraPos = new Vector2(FightCamera._fightCamera.transform.position.x, FightCamera._fightCamera.transform.position.y);
            var cameraMove = nowCameraPos - fightCanmeraPos;
            // Finger travel is scaled by 1/108: a 216-pixel drag to the right, with the camera 1
            // unit higher, gives playerPos + (2, 1).
            newPos2 = playerPos + (onV2 - startV2) / 108 + cameraMove;
            // movingTrack needs at least six points, and HeroSystem builds 50 per hero.
            float angle = Vector3.SignedAngle(transform.up, HeroSystem._me.movingTrack[0] - HeroSystem._me.movingTrack[5], Vector3.forward);
            // 根据计算的向量的角度设置飞机朝向
            eventhings.playercq.transform.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

}
