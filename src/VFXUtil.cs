/*
 * Spawns effect prefabs loaded from Resources at the world position of a UI element and destroys
 * each one when a DOTween tween ends. GetUIWorldPoint maps a transform to screen space through a
 * camera and back again. The in-place version uses a scale tween as a timer. The moving version
 * tweens to a second object's point at a set speed and then runs a callback.
 */
using DG.Tweening;
using System;
using UnityEngine;

/// <summary>
/// Only Use in UGUI:GetUIWorldPoint Function,!not good for NGUI~~~~~~~~,Welcome to modify it;
/// </summary>
public static class TransformExtend
{
    /// <summary>
    /// Uses Camera.main when no camera is given. The screen point carries z 0, so the callers
    /// overwrite the z of the result with 0.
    /// </summary>
    public static Vector3 GetUIWorldPoint(this Transform transform, Camera camera = null)
    {
        if (camera == null)
        {
            camera = Camera.main;
        }

        Vector3 screenPoint = RectTransformUtility.WorldToScreenPoint(
            camera,
            transform.position);
        return camera.ScreenToWorldPoint(screenPoint);
    }
}

/// <summary>
/// 播放VFX
/// </summary>
public static class VFXUtil
{
    /// <summary>
    /// 原地特效
    /// </summary>
    public static void PlayOnceVFX(string vfxPath, Transform posTf, float dealyTime,Vector2 offset, float scale = 1)
    {
        Transform vfxTf = GameObject.Instantiate<Transform>(Resources.Load<Transform>(vfxPath));
        Vector3 worldPos = posTf.GetUIWorldPoint();
        worldPos.x += offset.x;
        worldPos.y += offset.y;
        worldPos.z = 0;
        vfxTf.position = worldPos;
        if (scale != 1)
        {
            // The scale is applied to the Xffect component on the first child, which must exist
            // whenever scale is not 1.
            var xf = vfxTf.GetChild(0).GetComponent<Xft.XffectComponent>();
            xf.Scale = scale;
        }
        // Tweening the scale to 1 over dealyTime only serves as a timer for the destroy.
        vfxTf.DOScale(1, dealyTime).onComplete += delegate ()
        {
            GameObject.Destroy(vfxTf.gameObject);
        };
    }

    /// <summary>
    /// 移动一次后消失的特效
    /// </summary>
    private static void PlayOnceVFX(string vfxPath, string startPath, string destPath, float moveSpeed,float scale = 1,Action action = null)
    {
        Transform vfxTf = GameObject.Instantiate<Transform>(Resources.Load<Transform>(vfxPath));
        Vector3 worldPos = GameObject.Find(startPath).transform.GetUIWorldPoint();
        worldPos.z = 0;
        vfxTf.position = worldPos;

        ///大小
        if (scale != 1)
        {
            var xf = vfxTf.GetChild(0).GetComponent<Xft.XffectComponent>();
            xf.Scale = scale;
        }

        Vector3 destWorldPos = GameObject.Find(destPath).transform.GetUIWorldPoint();
        destWorldPos.z = 0;

        //目的是控制速度，移动速度为moveSpeed(米/秒)
        float moveTime = Vector2.Distance(destWorldPos, worldPos) / moveSpeed;
        // Example: 10 units at speed 5 take 2 s. The callback runs after the object has been
        // destroyed.
        vfxTf.DOMove(destWorldPos, moveTime).onComplete += delegate ()
        {
            GameObject.Destroy(vfxTf.gameObject);
            action?.Invoke();
        };
    }

    public static void PlayStar(string startPath,string destPath, float scale = 1,float MOVE_SPEED = 5, Action action = null)
    {
        PlayOnceVFX("Prefab/VFX/star", startPath, destPath, MOVE_SPEED, scale, action);
    }

    public static void PlayJewel(string startPath, string destPath, float scale = 1, float MOVE_SPEED = 5, Action action = null)
    {
        PlayOnceVFX("Prefab/VFX/jewel", startPath, destPath, MOVE_SPEED, scale, action);
    }
}
