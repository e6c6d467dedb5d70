using UnityEngine;

/// <summary>
/// Gun 1 bullet: flies along its up at the player bullet speed, hits the first monster it touches
/// for the gun's attack at myLevel, and is gone after bulletdeadTime.
/// </summary>
public class Playerbullet01 : MonoBehaviour
{
    public int myLevel;
    bool hitDone;

    void Start()
    {
        Destroy(gameObject, everSkillS.bulletdeadTime);
    }

    void Update()
    {
        transform.Translate(Vector2.up * Time.deltaTime * everSkillS.playerbulletSpeed);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!hitDone && collision.tag == "Monster" && collision.GetComponent<MonHP>() != null)
        {
            hitDone = true;
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(1, myLevel).attPoint);
            Destroy(gameObject);
        }
    }
}
