using UnityEngine;

/// <summary>
/// On the player: traget is the nearest live monster within seekRange, or null. The skills aim at
/// it (buffController).
/// </summary>
public class SkillShot : MonoBehaviour
{
    public Transform traget;
    public float seekRange = 8f;

    void Update()
    {
        traget = null;
        if (eventhings.AllmonsterS_GameObject == null)
        {
            return;
        }
        float best = seekRange;
        foreach (MonHP mon in eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>())
        {
            float dis = Vector2.Distance(transform.position, mon.transform.position);
            if (mon.myHP > 0 && dis <= best)
            {
                best = dis;
                traget = mon.transform;
            }
        }
    }
}
