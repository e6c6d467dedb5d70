using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gun 11 ray: fired along the gun, it keeps its place beside its hero (fatherTran) while it
/// lasts, every monster inside takes gun 11's attack at level once, and it is gone after lifeTime
/// seconds.
/// </summary>
public class BulletRay11 : MonoBehaviour
{
    public Transform fatherTran;
    public int level;
    public float lifeTime = 0.5f;
    Vector3 offset;
    readonly List<MonHP> hitMons = new List<MonHP>();

    void Start()
    {
        if (fatherTran != null)
        {
            offset = transform.position - fatherTran.position;
        }
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (fatherTran != null)
        {
            transform.position = fatherTran.position + offset;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MonHP monHP = collision.GetComponent<MonHP>();
        if (collision.tag == "Monster" && monHP != null && !hitMons.Contains(monHP))
        {
            hitMons.Add(monHP);
            monHP.Hpless(txt_controller.GetBBAttack(11, level).attPoint);
        }
    }
}
