/*
 * Boss projectile that stays hidden for dengdai seconds, then shows and moves along its local up
 * axis at speed until it touches the Player.
 */
using UnityEngine;
using Spine.Unity;

public class bossbullet : MonoBehaviour
{
    public float speed = 5f;
    public float dengdai;

    private bool canFly = false;
    // Start is called before the first frame update
    void Start()
    {
        // CanFly is looked up by name, so renaming it silently stops flight.
        Invoke("CanFly", dengdai);
        // The seven-second lifetime includes the wait, so a dengdai of 7 or more means it never
        // moves.
        Destroy(gameObject, 7f);
    }
    private void CanFly() {
        canFly = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (canFly)
        {
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(1, 1, 1, 1));
            transform.Translate(Vector2.up * Time.deltaTime * speed);
        }
        else
        {
            GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetColor(new Color(1, 1, 1, 0));
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Destroy(this.gameObject, 0.01f);
        }
    }
}
