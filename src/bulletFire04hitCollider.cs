using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gun 5 hit area, placed on the target: every monster inside it takes damage once, then it is
/// gone after lifeTime seconds.
/// </summary>
public class bulletFire04hitCollider : MonoBehaviour
{
    public int damage;
    public float lifeTime = 0.3f;
    readonly List<MonHP> hitMons = new List<MonHP>();

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MonHP monHP = collision.GetComponent<MonHP>();
        if (collision.tag == "Monster" && monHP != null && !hitMons.Contains(monHP))
        {
            hitMons.Add(monHP);
            monHP.Hpless(damage);
        }
    }
}
