using UnityEngine;

/// <summary>
/// Bullet of guns 6, 7 and 15. Its sprite faces right, and shoot turns it 90 degrees, so it flies
/// along its right. It hits the first monster it touches for gun id's attack at myLevel and is
/// gone after bulletdeadTime.
/// </summary>
public class Playerbullet67_15 : MonoBehaviour
{
    public int id;
    public int myLevel;
    bool hitDone;

    void Start()
    {
        Destroy(gameObject, everSkillS.bulletdeadTime);
    }

    void Update()
    {
        transform.Translate(Vector2.right * Time.deltaTime * everSkillS.playerbulletSpeed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hitDone && collision.tag == "Monster" && collision.GetComponent<MonHP>() != null)
        {
            hitDone = true;
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(id, myLevel).attPoint);
            Destroy(gameObject);
        }
    }
}
