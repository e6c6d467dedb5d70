using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gun 13 wave: travels along its up at speed and passes through monsters, each taking gun 13's
/// attack at level once; it is gone after lifeTime seconds. fatherTran is the hero that fired it.
/// </summary>
public class bullet13 : MonoBehaviour
{
    public Transform fatherTran;
    public int level;
    public float speed = 6f;
    public float lifeTime = 1.5f;
    readonly List<MonHP> hitMons = new List<MonHP>();

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.Translate(Vector2.up * Time.deltaTime * speed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MonHP monHP = collision.GetComponent<MonHP>();
        if (collision.tag == "Monster" && monHP != null && !hitMons.Contains(monHP))
        {
            hitMons.Add(monHP);
            monHP.Hpless(txt_controller.GetBBAttack(13, level).attPoint);
        }
    }
}
