/*
 * Group node for a set of monsters. Every 0.2 s it refreshes its child MonHP list and their
 * positions. When AllEdit is set, it pushes its shared timing values to all of those children, and
 * it destroys itself once it has no children left.
 */
using System.Collections.Generic;
using UnityEngine;

public class JiedianScript : MonoBehaviour
{
    public bool AllEdit;

    
    public float WaitTimeS, RepeatCountTime;
    //子节点上的怪
    private MonHP[] mons;
    public int CountS = 1;
    //当前子节点位置
    public List<Vector3> vector2s = new List<Vector3>();
    //当前子节点ID
    public int MonId, MonAi;
    private void Start()
    {
        mons = GetComponentsInChildren<MonHP>();
        InvokeRepeating("DesMEME", 0.2f, 0.2f);
        // This starts 0.1 s before DesMEME on the same interval, so the list is refreshed just
        // before each push and newly added children receive the values.
        InvokeRepeating("Update02", 0.1f, 0.2f);
    }

    private void Update02()
    {
        vector2s.Clear();
        mons = GetComponentsInChildren<MonHP>();
        foreach (var item in mons)
        {
            vector2s.Add(item.transform.position);
            // MonId ends up as the last child's id; with no children it keeps its previous value.
            MonId = item.id;
        }
    }
    //多选统一时间更改开启
    private void DesMEME()
    {
        if (AllEdit)
        {
            foreach (var item in mons)
            {
                item.WaitTimeS = WaitTimeS;
                item.CountS = CountS;
                item.RepeatCountTime = RepeatCountTime;

            }
        }


        if (transform.childCount <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
