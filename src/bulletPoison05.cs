/*
 * Moves a projectile along its local up at a shared speed and removes it after a shared lifetime.
 * On its first trigger contact it plays the poison blast on that collider, sends it OnbulletPoison
 * with damage and destroys itself.
 */
using UnityEngine;
using Spine.Unity;
public class bulletPoison05 : MonoBehaviour
{
    public GameObject prefabAoe_effects;
    internal Animator myAnim;
    bool doAnim;
    public int damage;
    void Start()
    {
        Destroy(gameObject, everSkillS.bulletPoisondeadTime);
    }
    void Update()
    {
        transform.Translate(Vector2.up * Time.deltaTime * everSkillS.playerbulletPoisonSpeed);
        if (myAnim && !doAnim)
        {
            doAnim = true;
            myAnim.SetBool("bullet05", true);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        collision.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "poison_blast", false);
        collision.SendMessage("OnbulletPoison", damage);
        Destroy(gameObject);
    }
}
