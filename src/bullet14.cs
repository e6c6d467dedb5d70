using UnityEngine;

/// <summary>
/// Gun 14 bullet. It is spawned unturned, so it heads for its hero's (bb) current target, or
/// along the hero's up when there is none, and keeps steering toward that target while it lives.
/// It hits the first monster it touches for gun 14's attack at level and is gone after
/// bulletdeadTime.
/// </summary>
public class bullet14 : MonoBehaviour
{
    public Transform bb;
    public int level;
    public float speed = 10f;
    Transform target;
    Vector3 dir = Vector3.up;
    bool hitDone;

    void Start()
    {
        if (bb != null)
        {
            dir = bb.up;
            if (bb.GetComponent<shoot>() != null)
            {
                target = bb.GetComponent<shoot>().traget;
            }
        }
        Destroy(gameObject, everSkillS.bulletdeadTime);
    }

    void Update()
    {
        if (target != null)
        {
            dir = target.position - transform.position;
            dir.z = 0;
        }
        transform.position = Vector2.MoveTowards(transform.position, transform.position + dir * 1000f, speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hitDone && collision.tag == "Monster" && collision.GetComponent<MonHP>() != null)
        {
            hitDone = true;
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(14, level).attPoint);
            Destroy(gameObject);
        }
    }
}
