/*
 * Drives the fight camera every frame. It pins the camera on the player and can rock it around the
 * Z axis. Once the hero chain has more than 15 members, it eases the orthographic size toward
 * twice the distance to the third-last member, never below 11.5 and growing no further than 13.
 * GobackZero moves both this camera and the Cinemachine virtual camera to the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class FightCamera : MonoBehaviour
{
    public bool goRotation;

    public static FightCamera _fightCamera;//public是为了 让其他脚本可以访问
    private float cameranow;
    private void Awake()
    {
        if (_fightCamera != null)
        {
            Destroy(this);
        }
        else
        {
            _fightCamera = this;
        }
        cameranow = cameraStart;

    }
    /// <summary>
    /// The brain is disabled during the move so it doesn't drive this transform; NewCamera resets
    /// the virtual camera inside the same window.
    /// </summary>
    public void GobackZero()
    {
        // 在角色死亡时
        gameObject.GetComponent<Cinemachine.CinemachineBrain>().enabled = false;
        transform.position = Vector2.zero;
        NewCamera._newCamera.BackToZero();
        gameObject.GetComponent<Cinemachine.CinemachineBrain>().enabled = true;
    }

    private void Start()
    {
        // Hides the playercq object by making its sprite color fully transparent.
        eventhings.playercq.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Adds size plus _size only while the chain has fewer than 15 members; e.g. 13 members with
    /// 0.5 and 0.2 adds 0.7, while 15 or more adds nothing.
    /// </summary>
    internal void CameraSize(float size = 0, float _size = 0f)
    {
        GetComponent<Camera>().orthographicSize += eventhings.heroTranS.Count < 15 ? size + _size : 0;

    }
    
    public void CanmerDA()
    {
        GetComponent<Camera>().orthographicSize = 3.5f;
        StartCoroutine(CameraorthographicSize());
    }
    /// <summary>
    /// After CanmerDA snaps the size to 3.5, this grows it by 0.12 every 0.05 s until it reaches
    /// 8.5: 42 steps, about 2.1 s, ending near 8.54.
    /// </summary>
    IEnumerator CameraorthographicSize()
    {
        yield return new WaitForSeconds(0.05f);
        if (GetComponent<Camera>().orthographicSize < 8.5f)
        {
            GetComponent<Camera>().orthographicSize += 0.12f;
            StartCoroutine(CameraorthographicSize());
        }

    }

    private readonly float cameraStart = 11.5f;
    private readonly float maxCamera = 13f;
    /// <summary>
    /// Resetting shakePhase restarts the rock at -1 degree; turning rotation off also levels the
    /// camera.
    /// </summary>
    internal void goforRotation(bool zhuan)
    {
        shakePhase = 0;
        if (zhuan)
        {
            goRotation = true;
        }
        else
        {
            goRotation = false;
            transform.rotation = Quaternion.identity;

        }
    }
    private float shakePhase = 0f;
    private float shakeAngle = 2f;//摄像机最大角度
    void Update()
    {
        if (goRotation)
        {
            shakePhase += 0.3f;
            // PingPong(shakePhase, 2) - 1 rocks the camera between -1 and +1 degrees, moving 0.3 degrees
            // per frame.
            transform.rotation = Quaternion.Euler(0, 0, Mathf.PingPong(shakePhase, shakeAngle) - shakeAngle / 2);
        }//摄像机晃动
        // 方法2-----位置
        transform.position = new Vector3(eventhings.playerPos.x, eventhings.playerPos.y, -10);
        //随着玩家向后拉远的页面
        if (eventhings.heroTranS.Count > 15)
        {
            float distance = Vector2.Distance(eventhings.heroTranS[eventhings.heroTranS.Count - 3].position, eventhings.playerPos);
            // E.g. a distance of 7 gives a target of 14, above 11.5; a distance of 4 gives 8, so
            // the target stays at 11.5.
            cameranow = distance * 2 > cameraStart ? distance * 2 : cameraStart;
            // The size moves 0.03 per frame, and growth also stops at maxCamera, so a target of 14
            // settles near 13.
            if (GetComponent<Camera>().orthographicSize > cameranow)
            {
                GetComponent<Camera>().orthographicSize -= 0.03f;
            }
            else if (GetComponent<Camera>().orthographicSize < cameranow & GetComponent<Camera>().orthographicSize < maxCamera)
            {
                GetComponent<Camera>().orthographicSize += 0.03f;
            }
        }
    }
}
