/*
 * Builds a chain of lightning nodes: a node with ejectionNum above zero spawns one child carrying
 * ejectionNum minus one, so a count of 3 yields three descendants. Nodes not marked imFirst pick
 * an unmarked monster they touch, jump onto it once allowed to attack, and damage and mark it on a
 * cooldown. Each node also draws a beam back to its parent. Permission passes down the chain 0.02
 * s per link, and destroying a parent removes its descendants.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class bulletLight03Node : MonoBehaviour
{
    public bool imFirst;
    public int ejectionNum;
    internal int myLevel;
    public bool imCanAtt;
    public GameObject target;
    public GameObject atTarget;
    public GameObject bullet03prefab;
    private GameObject myLightbullet;
    public GameObject prefabAoe_effects;
    public GameObject bulletLight03NodeClone;
    public GameObject mySon03Node;
    public GameObject myFather;
    private bool attackEd;
    void Start()
    {
        if (imFirst)
        {
            ejectionNum = txt_controller.GetBBAttack(4, myLevel).attCount;
        }
        if (ejectionNum > 0)
        {
            // Start runs only after this spawning code finishes, so the fields set below are in
            // place before the child's own Start reads ejectionNum.
            mySon03Node = Instantiate(bulletLight03NodeClone, eventhings.allbulletS_GameObject.transform);
            mySon03Node.GetComponent<bulletLight03Node>().ejectionNum = ejectionNum - 1;
            mySon03Node.GetComponent<bulletLight03Node>().myLevel = myLevel;
            mySon03Node.GetComponent<bulletLight03Node>().myFather = this.gameObject;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (!imFirst && target == null)
        {
            target = collision.gameObject;
            // A monster already marked by an earlier strike is rejected, so a later overlapping
            // collider can be tried. The collider must carry MonsterSdebuff.
            if (target.GetComponent<MonsterSdebuff>().imonbu03 == true)
            {
                target = null;
            }
        }
    }
    void Update()
    {
        // When the parent link is destroyed, each child destroys itself (and its beam) the next
        // frame, so the whole chain unwinds from the front.
        if (myFather == null)
        {
            Destroy(gameObject);
            Destroy(myLightbullet);
        }
        if (target != null && imCanAtt)
        {
            transform.position = target.transform.position;
            LightAtteffects();
            // Both coroutines start on every attacking frame. AttackVoid's attackEd flag turns
            // this into one hit per attSpeed seconds, so 0.5 gives two hits a second.
            StartCoroutine(AttackVoid());
            StartCoroutine(SonCanAttackVoid());
        }
        else
        {
            imCanAtt = false;
            if (mySon03Node != null)
            {
                // Clearing the child's target sends it into this same branch next frame, so the
                // whole tail stops and regathers on its parents.
                mySon03Node.GetComponent<bulletLight03Node>().target = null;
            }
            if (myFather != null)
            {
                transform.position = myFather.transform.position;
            }
            if (myLightbullet != null)
            {
                myLightbullet.GetComponent<bulletLight03>().StopAnimRen();
                myLightbullet.GetComponent<bulletLight03>().canAttackAndAnim = false;
            }
        }

    }
    IEnumerator SonCanAttackVoid()
    {
        if (mySon03Node != null)
        {
            yield return new WaitForSeconds(.02f);
            mySon03Node.GetComponent<bulletLight03Node>().imCanAtt = true;
        }
    }
    IEnumerator AttackVoid()
    {
        if (!attackEd)
        {
            attackEd = true;
            PlayMp3BulletS();
            target.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(4, myLevel).attPoint);
            target.GetComponent<MonsterSdebuff>().ImOnbullet03();
            target.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "lightning_blast", false);
            yield return new WaitForSeconds(txt_controller.GetBBAttack(4, myLevel).attSpeed);
            attackEd = false;
        }
    }
    void LightAtteffects()
    {
        if (myLightbullet == null)
        {
            myLightbullet = Instantiate(bullet03prefab, eventhings.allbulletS_GameObject.transform);
            myLightbullet.GetComponent<bulletLight03>().Myshooter = this.transform;
            // Each beam runs from this node to its parent, so together the beams trace the chain.
            myLightbullet.GetComponent<bulletLight03>().target = myFather.transform;
        }
        if (target != null && myFather != null)
        {
            myLightbullet.GetComponent<bulletLight03>().StopAnimRen();
            myLightbullet.GetComponent<bulletLight03>().canAttackAndAnim = true;
        }
    }
    void PlayMp3BulletS()
    {
        GetComponent<AudioSource>().clip = Audio_Controller._myAUD.PlayMP3S(3);
        GetComponent<AudioSource>().Play();
    }
}
