using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gun 10 blast around its hero (baba): it stays on the hero, every monster inside takes gun 10's
/// attack at myLevel once, and it is gone after lifeTime seconds.
/// </summary>
public class Bullet10 : MonoBehaviour
{
    public Transform baba;
    public int myLevel;
    public float lifeTime = 0.5f;
    readonly List<MonHP> hitMons = new List<MonHP>();

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        if (baba != null)
        {
            transform.position = baba.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MonHP monHP = collision.GetComponent<MonHP>();
        if (collision.tag == "Monster" && monHP != null && !hitMons.Contains(monHP))
        {
            hitMons.Add(monHP);
            monHP.Hpless(txt_controller.GetBBAttack(10, myLevel).attPoint);
        }
    }
}
