/*
 * Stretches a beam sprite from Myshooter to target each frame. It stays pinned to the shooter even
 * with no target, in which case its scale is zero.
 */
using UnityEngine;
public class bulletfire04 : MonoBehaviour
{
    public Transform target;
    public Transform Myshooter;
    void Update()
    {
        transform.position = Myshooter.position;
        if (target == null) { transform.localScale = Vector3.zero; return; }
        transform.localScale = Vector3.zero;
        RotationTOtarget();
        ScaleY();
    }
    void ScaleY()//方向和缩放
    {
        float dis;
        dis = Vector2.Distance(transform.position, target.transform.position);
        // Width stays 0.8; a distance of 3 units gives a Y scale of 0.474.
        transform.localScale = new Vector3(0.8f, dis * 0.158f);
    }
    void RotationTOtarget()
    {
        Vector3 dirtarget = target.transform.position - transform.position;
        dirtarget.z = 0;
        float angle;
        angle = Vector3.SignedAngle(Vector3.up, dirtarget, Vector3.forward);
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
