/*
 * Moves a nest back and forth between its spawn point and targetPos, and removes it once none of
 * its slots still holds a monster. DesMe first runs 5 seconds after Awake, then every 3 seconds.
 */
using UnityEngine;

public class MonsterNest : MonoBehaviour
{
    public Transform[] myPosS;
    Vector3 startPos;
    public Vector3 targetPos;
    Vector3 gothePos;

    private void Awake()
    {
        startPos = transform.position;
        InvokeRepeating(nameof(DesMe), 5, 3);
    }
    void Update()
    {
        // Within 0.2 units of the target, measured on x and y only, gothePos flips back to the
        // start. The next check flips it to the target again near the start.
        if (Vector2.Distance(transform.localPosition, targetPos) <= .2f)
        {
            gothePos = startPos;
        }
        //接近起点
        if (Vector2.Distance(transform.localPosition, startPos) <= .2f)
        {
            gothePos = targetPos;
        }
        transform.position = Vector3.MoveTowards(transform.localPosition, gothePos, eventhings.MonNestMoveSpeed * Time.deltaTime);
    }

    void DesMe()
    {
        int zong = 0;
        foreach (var slot in myPosS)
        {
            if (slot.GetComponentInChildren<MonHP>())
            {
                zong++;
            }
        }
        // zong counts the slots that have a MonHP anywhere under them. The nest is destroyed only
        // when that count is zero.
        if (zong == 0)
        {
            Destroy(gameObject);
        }
    }
}
