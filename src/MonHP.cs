/*
 * Holds a monster's hit points and handles damage, protection and death. Start picks the starting
 * HP from the scene and flags, scales it by the endless level, and 0.1 s later shows the HP and
 * the prefab's animation. Hpless lowers this monster's HP, or, while it stands inside a protect
 * trigger, passes the damage to the protecting MonHP. Both paths call ImGOtoDead at zero, and
 * startONheidong calls it after a shrink animation. ImGOtoDead02 is a shorter teardown with no
 * skill, level callback or drops.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using Spine.Unity;

public class MonHP : MonoBehaviour
{
    public float WaitTimeS;
    public float RepeatCountTime;
    public int id;
    public int CountS = 1;
    /// <summary>
    /// Clamps writes into the range 0 to MaxmyHP: with MaxmyHP at 100, writing 150 stores 100 and
    /// writing -5 stores 0. Code in this class assigns myHP directly and does not pass through this
    /// clamp.
    /// </summary>
    public long MyHP
    {
        set
        {
            if (value > MaxmyHP)
            {
                myHP = MaxmyHP;
            }
            else if (value <= 0)
            {
                myHP = 0;
            }
            else
            {
                myHP = value;
            }
        }
        get
        {
            return myHP;
        }
    }
    public long myHP = 1, MaxmyHP = 1;
    public TextMeshPro myHPui;
    public bool imBoss;
    public bool imYanshi, imRonghe;
    public Animator myAnim;
    public Animator myAnim2;
    public GameObject effectsMonsterDead;
    public CircleCollider2D baohucircleCollider2D;
    Scene scene;
    GameObject Mon04protectME;
    bool ImProtect;
    public GameObject Mon04Spine1, Mon04Spine2;
    bool mon4baohuSpine, Imdead, imOK01 = true, OnHitSlowing;


    void Start()
    {
        // This uses the myHPui set in the inspector; it is reassigned from the children further
        // down.
        myHPui.GetComponent<Renderer>().sortingOrder = 10;

        scene = SceneManager.GetActiveScene();
        // The count changes only when a GamepLevel instance exists; ImGOtoDead02 lowers it again.
        if (GamepLevel._gamepLevel)
        {
            GamepLevel._gamepLevel.allMonster++;
        }
        if (imYanshi)
        {
            MaxmyHP = myHP = 999;
        }
        else if (imRonghe)
        {
            MaxmyHP = myHP;
        }
        else
        {
            if (scene.name == "FightNormal")
            {
                MaxmyHP = myHP = txt_controller.GetMonsterHP(NormalGameLevel._NormalGameLevel.Level, id).hp;
            }
            else
            {
                switch (id)
                {
                    case 1:
                        MaxmyHP = myHP = everEndless.blueMonHP;
                        break;
                    case 2:
                        MaxmyHP = myHP = everEndless.greenMonHP;
                        break;
                    case 3:
                        MaxmyHP = myHP = everEndless.purpleMonHP;
                        break;
                    case 4:
                        MaxmyHP = myHP = everEndless.MonHP04;
                        break;
                    case 5:
                        MaxmyHP = myHP = everEndless.MonHP05;
                        break;
                    case 6:
                        MaxmyHP = myHP = everEndless.MonHP06;
                        break;
                    case 7:
                        MaxmyHP = myHP = everEndless.MonHP07;
                        break;
                    case 8:
                        MaxmyHP = myHP = everEndless.MonHP08;
                        break;
                    default:
                        //报错
                        print("怪物名称异常" + gameObject.name);
                        break;
                }
            }
        }
        // Adds level × addHPEndlesslevel × MaxmyHP, rounded. With 100 HP, level 3 and a factor of
        // 0.1, HP becomes 100 + 30 = 130. It applies after every branch above, including imYanshi
        // and imRonghe.
        if (scene.name == "FightEndless" && GamepLevel._gamepLevel.gameEndlessLevel > 1)
        {
            MaxmyHP = myHP += (long)System.Math.Round(GamepLevel._gamepLevel.gameEndlessLevel * everEndless.addHPEndlesslevel * MaxmyHP);
        }

        myHPui = GetComponentInChildren<TextMeshPro>();
        myHPui.text = myHP.ToString();
        Invoke("StartCollider2D", 0.1f);
        Invoke("showMeHpAndAnim", 0.1f);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering a protect trigger records its object; Hpless then sends damage to the MonHP on
        // that object or on a parent of it.
        if (collision.CompareTag("protect"))
        {
            ImProtect = true;
            Mon04protectME = collision.gameObject;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "protect")
        {
            ImProtect = false;
            Mon04protectME = null;
        }
    }
    //掉血
    public void Hpless(int reduceHP)
    {
        GetComponent<AudioSource>().clip = Audio_Controller._myAUD.PlayMP3S(33);
        GetComponent<AudioSource>().Play();


        // The monster takes the damage itself unless it is flagged as protected and still holds a
        // live protector reference. A destroyed protector compares equal to null under Unity, so
        // the damage then lands here.
        if (!ImProtect || Mon04protectME == null)
        {
            if (myAnim)
            {
                myAnim.SetBool("Attack", false);
                myAnim.SetTrigger("Hit");
    
            }
            else
            {
                print("怪物动画出错");
            }
           
            // Damage equal to or above the current HP kills: a monster with 50 HP hit for 50 goes
            // to 0 and calls ImGOtoDead.
            if (myHP > reduceHP)
            {
                myHP -= reduceHP;
            }
            else
            {

                myHP = 0;
                ImGOtoDead();
            }
            myHPui.text = myHP.ToString();
        }
        else
        {
            // This monster's own HP is left unchanged; the protector takes the damage and may die
            // from it.
            if (Mon04protectME != null)
            {
                Mon04protectME.GetComponentInParent<MonHP>().Hplessprotect(reduceHP);
            }

            myHPui.text = myHP.ToString(); //更新血量
        }
        if (gameObject.name == "NewMonster04(Clone)")
        {
            StartCoroutine(ShowSpineMon04());
        }
    }
    IEnumerator ShowSpineMon04()
    {
        // The flag stops flashes from overlapping: a hit during the 0.5 s window starts no new
        // flash and does not extend the current one.
        if (!mon4baohuSpine)
        {
            mon4baohuSpine = true;
            Mon04Spine1.SetActive(true);
            Mon04Spine2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            mon4baohuSpine = false;
            Mon04Spine1.SetActive(false);
            Mon04Spine2.SetActive(false);
        }
    }

    void Hplessprotect(int reduceHP)
    {
        // This runs on the protecting monster, so that object must have Mon04Spine1 and
        // Mon04Spine2 assigned.
        StartCoroutine(ShowSpineMon04());
        if (myHP > reduceHP)
        {
            myHP -= reduceHP;
        }
        else
        {
            myHP = 0;
            ImGOtoDead();
        }
        myHPui.text = myHP.ToString();
    }

    //执行击杀
    public void ImGOtoDead()
    {
        // Imdead makes the teardown run only once; later calls return at once.
        if (Imdead)
        {
            return;
        }
        // The death skill runs, and the level is told through Xiayibo in FightNormal or through
        // HowMonsNow with MaxmyHP in FightEndless, before Imdead is set.
        GetComponent<monSkill_controller>().Myskill01();
        if (scene.name == "FightNormal")
        {
            NormalGameLevel._NormalGameLevel.Xiayibo();
        }
        else if (scene.name == "FightEndless")
        {
            GamepLevel._gamepLevel.HowMonsNow(MaxmyHP);
        }

        myHP = 0;
        Imdead = true;

        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;

        GetComponent<trophies>().DropTrophies(id);//执行掉落
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        gameObject.GetComponent<MonsterMove>().enabled = false;
        if (baohucircleCollider2D != null)
        {
            baohucircleCollider2D.enabled = false;
        }



        // The effect is parented under the monster container, not this object, so it survives this
        // object being destroyed after MonsterDeadTime; the effect removes itself after 3 s.
        GameObject effect = Instantiate(effectsMonsterDead, transform.position, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);   //死亡特效
        effect.GetComponent<MonDeadeffect>().DeadAnim(id);

        Destroy(gameObject, eventhings.MonsterDeadTime);

    }
    /// <summary>
    /// Same teardown without the death skill, level notification, drops or disabling
    /// baohucircleCollider2D; it lowers allMonster directly instead.
    /// </summary>
    public void ImGOtoDead02()
    {
        if (Imdead)
        {
            return;
        }

        myHP = 0;
        Imdead = true;

        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;



        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        gameObject.GetComponent<MonsterMove>().enabled = false;


        GamepLevel._gamepLevel.allMonster--;


        GameObject effect = Instantiate(effectsMonsterDead, transform.position, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);   //死亡特效
        effect.GetComponent<MonDeadeffect>().DeadAnim(id);
        Destroy(gameObject, eventhings.MonsterDeadTime);

    }
    /// <summary>
    /// The flag keeps one slow active at a time: the speed factor is 0.4 for OnHitWaitTime seconds,
    /// then 1.
    /// </summary>
    IEnumerator OnHitSlow()
    {
        if (!OnHitSlowing)
        {
            OnHitSlowing = true;
            GetComponent<MonsterMove>().conntSpeed = 0.4f;
            yield return new WaitForSeconds(eventhings.OnHitWaitTime);
            GetComponent<MonsterMove>().conntSpeed = 1;
            OnHitSlowing = false;
        }
    }

    public void startONheidong(Vector2 posHeidong)
    {
        // imOK01 makes this run once. Colliders and movement stop so that nothing collides with or
        // moves the monster while it is pulled in.
        if (imOK01)
        {
            imOK01 = false;
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.GetComponent<CircleCollider2D>().enabled = false;
            gameObject.GetComponent<MonsterMove>().enabled = false;
            StartCoroutine(Suoxiao(posHeidong));
        }
    }
    IEnumerator Suoxiao(Vector2 posHeidongIE)
    {
        // The scale is captured once, so each step removes the same tenth of the starting scale.
        // After seven steps the monster is at 30% size and has moved at most 7 × 0.25 = 1.75
        // units, over 0.35 s, before ImGOtoDead.
        Vector3 vector3Scale = transform.localScale;
        float speedHude = 0.25f;
        float timeS = 0.05f;
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        transform.localScale -= vector3Scale / 10;
        transform.position = Vector2.MoveTowards(transform.position, posHeidongIE, speedHude);
        yield return new WaitForSeconds(timeS);
        ImGOtoDead();
    }

    void showMeHpAndAnim()
    {
        myHPui.text = myHP.ToString(); //更新血量
        // Instantiate names copies "Prefab(Clone)", so this matches copies of NewMonster01 to
        // NewMonster08; any other name only gets the log line.
        switch (gameObject.name)
        {
            case "NewMonster01(Clone)":
                myAnim.SetBool("Im01", true);
                break;
            case "NewMonster02(Clone)":
                myAnim.SetBool("Im02", true);
                break;
            case "NewMonster03(Clone)":
                myAnim.SetBool("Im03", true);
                break;
            case "NewMonster04(Clone)":
                myAnim.SetBool("Im04", true);
                break;
            case "NewMonster05(Clone)":
                myAnim.SetBool("Im05", true);
                break;
            case "NewMonster06(Clone)":
                myAnim.SetBool("Im06", true);
                break;
            case "NewMonster07(Clone)":
                myAnim.SetBool("Im07", true);
                break;
            case "NewMonster08(Clone)":
                myAnim.SetBool("Im08", true);
                break;
            default:
                //报错
                print("怪物名称异常" + gameObject.name);
                break;
        }
    }
    void StartCollider2D()
    {
        // Colliders stay off in EditScene; elsewhere they come on 0.1 s after Start through
        // Invoke.
        if (scene.name != "EditScene")
        {
            GetComponent<CircleCollider2D>().enabled = true;
            GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
