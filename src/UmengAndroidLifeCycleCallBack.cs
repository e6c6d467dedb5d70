/*
 * Forwards Unity's app pause, resume and quit events to the analytics SDK from an object kept
 * alive across scene loads, so reported sessions follow the app's lifetime.
 */
using UnityEngine;

/// <summary>
///  转发app生命周期到友盟
///  具体使用方式,在场景中新建一个物体上挂载上此脚本即可,挂载后系统会自动 DontDestroyOnload此物体,使得此物体的生命周期与app生命周期保持一致
/// </summary>
public class UmengAndroidLifeCycleCallBack : MonoBehaviour
{

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    private void OnApplicationPause(bool isPause)
    {
        if (isPause) Umeng.Analytics.onPause();
        else Umeng.Analytics.onResume();
    }

    private void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
