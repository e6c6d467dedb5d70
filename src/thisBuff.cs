/*
 * A drifting pickup that rolls a random effect ID from 1 to 6 and shows the matching sprite with a
 * base and a swiping ring. It wanders in random directions until collected, turned back by a wall
 * or removed. Touching the collider named Getbuff hands its ID to buffController.runBuff. Awake
 * and OnDestroy keep GamepLevel's live pickup count in step, and a timed Destroy limits its life
 * to eventhings.buffdestroyTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class thisBuff : MonoBehaviour
{
    public int myID;
    /// <summary>
    /// Seconds between ring swipe animations.
    /// </summary>
    private float kuangShow =2f;
    private SpriteRenderer mySpriteRenderer;
    public Sprite SPshootsprite01;
    public Sprite SPshootsprite02;
    public Sprite SPshootsprite03;
    public Sprite SPshootsprite04;
    public Sprite SPshootsprite05;
    public Sprite SPshootsprite06;
    public GameObject mySprite;
    /// <summary>
    /// Stays false for the first 1.5 s, until randomMove first runs.
    /// </summary>
    bool IcanMove = false;
    public GameObject di;
    public GameObject kuang;
    private GameObject mydi;
    private GameObject mykuang;
    void Awake()
    {
        // Counted here and uncounted in OnDestroy, so every path that destroys the pickup keeps
        // the total matched.
        GamepLevel._gamepLevel.allbuffS += 1;
        mySpriteRenderer = mySprite.GetComponent<SpriteRenderer>();
        Destroy(this.gameObject, eventhings.buffdestroyTime);
        // Integer Range excludes 7, giving 1 to 6, one per sprite and per runBuff case, so the
        // default branch is not reached from here.
        myID = UnityEngine.Random.Range(1, 7);

        switch (myID)
        {
            case 1:
                mySpriteRenderer.sprite = SPshootsprite01;
                break;
            case 2:
                mySpriteRenderer.sprite = SPshootsprite02;
                break;
            case 3:
                mySpriteRenderer.sprite = SPshootsprite03;
                break;
            case 4:
                mySpriteRenderer.sprite = SPshootsprite04;
                break;
            case 5:
                mySpriteRenderer.sprite = SPshootsprite05;
                break;
            case 6:
                mySpriteRenderer.sprite = SPshootsprite06;
                break;
            default:
                print("技能脚本出错" + this);
                break;
        }
        // The pulse runs 9 steps up and 9 down at 0.08 s each, ending at the scale it started
        // with.
        StartCoroutine(startBigSmall());//大小大小显示
        // Picks a new heading every 4 s, starting after 1.5 s, by which time ShowTheBuff has
        // created the ring and base that randomMove touches.
        InvokeRepeating("randomMove", 1.5f, 4);
        // The sprite stays hidden for 0.1 s; ShowTheBuff then reveals it along with its base and
        // ring.
        mySprite.SetActive(false);
        Invoke("ShowTheBuff", 0.1f);
    }


    private void ShowTheBuff()
    {
        mySprite.SetActive(true);
        mydi = Instantiate(di, this.transform);
        mydi.GetComponent<Animator>().SetTrigger("frame");
        mykuang = Instantiate(kuang, this.transform);

        StartCoroutine(shuakuang());

    }
    private void randomMove()
    {
        IcanMove = true;
        // Only the root turns. The sprite, ring and base are set back upright, so just the travel
        // direction changes.
        transform.rotation = Quaternion.Euler(0,0,UnityEngine.Random.Range(0, 360));
        mySprite.transform.rotation = Quaternion.identity;
        mykuang.transform.rotation = Quaternion.identity;
        mydi.transform.rotation = Quaternion.identity;
    }
    void Update()
    {
        if (IcanMove)
        {
            transform.Translate(Vector2.up * Time.deltaTime * eventhings.buffMoveSpeed);
        }
        // The null checks cover the first 0.1 s, before ShowTheBuff creates the base and ring.
        if (mySprite&&mykuang&&mydi)
        {
            mySprite.transform.rotation = Quaternion.identity;
            mykuang.transform.rotation = Quaternion.identity;
            mydi.transform.rotation = Quaternion.identity;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.name == "Getbuff")
        {
            buffController._buffController.runBuff(myID, this.gameObject.transform);
            Destroy(this.gameObject);
        }
        if (collision.gameObject.tag == "buffwall")
        {
            // Turns the pickup toward the world origin. At (3,0) the direction is (-3,0),
            // SignedAngle from up is 90, and the rotated up axis then points left, back toward the
            // centre.
            Vector3 dir = Vector3.zero - transform.position;
            dir.z = 0;
            float angle = Vector3.SignedAngle(Vector3.up, dir, Vector3.forward);
            transform.rotation = Quaternion.Euler(0, 0, angle);
            mySprite.transform.rotation = Quaternion.identity;
        }

        if (collision.gameObject.tag == "KillBuffS")
        {
            Destroy(this.gameObject);
        }
    }
    //光圈转
    IEnumerator shuakuang()
    {
        // Fires the swipe every kuangShow seconds and restarts itself, looping for as long as the
        // object lives.
        yield return new WaitForSeconds(kuangShow);
        mykuang.GetComponent<Animator>().SetTrigger("swipe");

        StartCoroutine(shuakuang());
    }

    void Cangetbuff()
    {
        GetComponent<CapsuleCollider2D>().enabled = true;
    }

    IEnumerator startBigSmall()
    {
        // Peak scale is the starting scale plus 9 × 0.12 = 1.08 on x and y, reached at 0.72 s. The
        // whole pulse takes 1.44 s, and z is untouched because each step's z is 0.
        float step = 0.12f;
        float t = 0.08f;
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale += new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
        yield return new WaitForSeconds(t);
        transform.localScale -= new Vector3(step, step);
    }
    void OnDestroy()
    {
        GamepLevel._gamepLevel.allbuffS -= 1;
    }


}
