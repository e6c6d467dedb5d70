using UnityEngine;

/// <summary>
/// Gun 2 ice bullet: flies along its up at the player bullet speed and hits the first monster it
/// touches. The hit leaves iceBoom (if set) at that spot, scaled by sizeIce (the hero's level
/// size), for iceBoomTime seconds.
/// </summary>
public class PlayerbulletICE02 : MonoBehaviour
{
    public int myLevel;
    public float sizeIce = 1f;
    public GameObject iceBoom;
    public float iceBoomTime = 0.5f;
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
            collision.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(2, myLevel).attPoint);
            if (iceBoom != null)
            {
                GameObject boom = Instantiate(iceBoom, transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
                boom.transform.localScale *= sizeIce;
                Destroy(boom, iceBoomTime);
            }
            Destroy(gameObject);
        }
    }
}
