/*
 * Runs a one-shot screen-clearing blast. A disabled circle collider grows every 0.03 s for 0.8 s
 * and kills each monster it touches, then resets for the next use.
 */
using UnityEngine;

public class killAllmonster : MonoBehaviour
{
    public static killAllmonster _killAllmonster;
    private CircleCollider2D mycircleCollider2D;
    private float myrad;
    void Awake()
    {
        if (_killAllmonster != null)
        {
            Destroy(this);
        }
        else
        {
            _killAllmonster = this;
        }

        mycircleCollider2D = GetComponent<CircleCollider2D>();
        mycircleCollider2D.enabled = false;
        myrad = mycircleCollider2D.radius;
    }
    public void killallMonsStart()
    {
        mycircleCollider2D.enabled = true;
        // This gives roughly 27 ticks before endexpand, adding about 13.5 to the radius and about
        // 4 to the sprite scale.
        InvokeRepeating("expand", 0, 0.03f);
        Invoke("endexpand", 0.8f);
    }

    void expand()
    {
        mycircleCollider2D.radius += 0.5f;
        GetComponentInChildren<SpriteRenderer>().gameObject.transform.localScale += new Vector3(0.15f, 0.15f, 0);
    }

    void endexpand()
    {
        // CancelInvoke stops the repeating expand. The radius and sprite scale then return to
        // their resting values.
        CancelInvoke();
        mycircleCollider2D.radius = myrad;
        mycircleCollider2D.enabled = false;
        GetComponentInChildren<SpriteRenderer>().gameObject.transform.localScale = new Vector3(0.01f, 0.01f, 0);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Everything this collider hits must carry MonHP, because GetComponent returns null here
        // otherwise.
        collision.gameObject.GetComponent<MonHP>().ImGOtoDead02();
    }
}
