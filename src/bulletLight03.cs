/*
 * Draws a beam from Myshooter to target. While canAttackAndAnim is set and target exists, each
 * frame it sits on the shooter, turns its local up toward the target and stretches along Y.
 * Otherwise its scale stays zero, which hides it.
 */
using UnityEngine;
public class bulletLight03 : MonoBehaviour
{
    public Transform target;
    public Transform Myshooter;
    public bool canAttackAndAnim;
    void Update()
    {
        if (!canAttackAndAnim || target == null) { transform.localScale = Vector3.zero; return; }
        transform.localScale = Vector3.zero;
        RotationTOtarget();
        ScaleY();
    }
    public void StopAnimRen()
    {
        transform.localScale = Vector3.zero;
    }
    void ScaleY()//方向和缩放
    {
        transform.position = Myshooter.position;
        float dis;
        dis = Vector2.Distance(transform.position, target.transform.position);
        RotationTOtarget();
        // Two units apart gives a Y scale of 1.04.
        transform.localScale = new Vector3(1, dis * .52f);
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
