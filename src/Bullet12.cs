using UnityEngine;

/// <summary>
/// Gun 12 bullet: flies along its up at speed, hits the first monster it touches for gun 12's
/// attack at level, and is gone after bulletdeadTime. imNotYanshi is false for the preview hero's
/// shots (kept from its shooter).
/// </summary>
public class Bullet12 : MonoBehaviour
{
    public int level;
    public bool imNotYanshi = true;
    public float speed = 8f;
    bool hitDone;

    void Start()
    {
        Destroy(gameObject, everSkillS.bulletdeadTime);
    }

    void Update()
    {
        transform.Translate(Vector2.up * Time.deltaTime * speed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hitDone && collision.tag == "Monster" && collision.GetComponent<MonHP>() != null)
        {
            hitDone = true;
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(12, level).attPoint);
            Destroy(gameObject);
        }
    }
}
