/*
 * Singleton around the Cinemachine virtual camera. BackToZero moves it to the origin while the
 * virtual camera and confiner are disabled, then re-enables both; FightCamera.GobackZero calls it.
 */
using Cinemachine;
using UnityEngine;

public class NewCamera : MonoBehaviour
{
    public static NewCamera _newCamera;//public是为了 让其他脚本可以访问
    private void Awake()
    {
        if (_newCamera == null)
        {
            _newCamera = this;
        }
        else
        {
            Destroy(this);
        }
    }

    internal void BackToZero()
    {

        // 在角色死亡时
        gameObject.GetComponent<CinemachineVirtualCamera>().enabled = false;
        gameObject.GetComponent<CinemachineConfiner>().enabled = false;
        transform.position = Vector2.zero;
        gameObject.GetComponent<CinemachineVirtualCamera>().enabled = true;
        gameObject.GetComponent<CinemachineConfiner>().enabled = true;
    }
}
