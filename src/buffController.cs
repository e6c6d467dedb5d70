/*
 * Applies the six pickup effects as timed coroutines and spawns new pickups. runBuff maps a pickup
 * ID to a shooting buff, a fire, black-hole or ice barrage, a tornado shot or a charge message.
 * Sizes, durations, chances and counts come from SkillInfoManager skill data added to everSkillS
 * base values. Each spawned effect lands on the current SkillShot target, or on the player when
 * there is none. A static instance lets pickups reach this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class buffController : MonoBehaviour
{
    public static buffController _buffController;
    private bool onBuffnow01;
    private Coroutine buff01Coroutine;
    internal bool onBuffnow03;
    public GameObject buffPerfab;
    private float tPlayerShootspeed;
    private float tplayerbulletSpeed;
    private SpriteRenderer[] buffshuaPos;
    public GameObject heiGatefab;
    private GameObject thisheiGate;
    public GameObject fireAndIce;

    void Awake()
    {
        // The first instance becomes the shared one. A later instance removes only its own
        // component, yet the rest of Awake still runs on it.
        if (_buffController != null)
        {
            Destroy(this);
        }
        else
        {
            _buffController = this;
        }
        tplayerbulletSpeed = everSkillS.playerbulletSpeed;
        tPlayerShootspeed = everSkillS.playershootSpeed;

        // Every child SpriteRenderer, plus one on this object if present, serves as a spawn point
        // for shuaBUFFVoid.
        buffshuaPos = GetComponentsInChildren<SpriteRenderer>();
    }
    public void runBuff(int myID, Transform myTransform)
    {
        switch (myID)
        {
            case 1:
                // Collecting this buff again while it runs stops the pending stop timer and starts
                // a new one. The full duration restarts instead of the old timer ending the buff
                // early.
                if (onBuffnow01)
                {
                    StopCoroutine(buff01Coroutine);
                }
                onBuffnow01 = true;
                buff01Coroutine = StartCoroutine(stopBuff01());
                shoot.skillcanshoot = true;
                break;
            case 2:
                StartCoroutine(Skill01toFire());
                break;
            case 3:
                StartCoroutine(Skill03toHeiDong());

                break;
            case 4:
                StartCoroutine(Skill04toICE());


                break;
            case 5:
                // Only the first hero fires the tornado; with no hero there is no tornado.
                if (eventhings.heroTranS.Count > 0)
                {
                    eventhings.heroTranS[0].GetComponent<shoot>().ShootTornado();
                }
                break;
            case 6:
                // The charge message goes to the player and to every hero in heroTranS.
                eventhings.playercq.SendMessage("Nowcharge");
                if (eventhings.heroTranS.Count > 0)
                {
                    foreach (Transform iTrans in eventhings.heroTranS)
                    {
                        iTrans.SendMessage("Nowcharge");
                    }
                }
                break;
            default:
                break;
        }
    }

    IEnumerator Skill03toHeiDong()
    {
        // The size multiplier is the base value plus the skill value as a percent: a base of 1
        // with "20" gives 1.2, which scales the collider radius.
        float heidongsize = everSkillS.blackholeSize + float.Parse(SkillInfoManager.GetSkillData("1006002").number) / 100;
        thisheiGate = Instantiate(heiGatefab, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
        thisheiGate.GetComponent<CircleCollider2D>().radius *= heidongsize;
        yield return new WaitForSeconds(1);
        // The data reads as chance|count, e.g. "30|3". That gives three rolls, each spawning when
        // Range(0,101), which returns 0 to 100, is below 30. Only a successful spawn waits 1 s, so
        // failed rolls cost no time.
        string[] chanceAndCount = SkillInfoManager.GetSkillData("1006003").number.Split('|');
        int gailv = int.Parse(chanceAndCount[0]);
        int Count = int.Parse(chanceAndCount[1]);
        while (Count > 0)
        {
            if (UnityEngine.Random.Range(0, 101) < gailv)
            {
                GameObject moreHeiGate = Instantiate(heiGatefab, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
                moreHeiGate.GetComponent<CircleCollider2D>().radius *= heidongsize;
                yield return new WaitForSeconds(1);
            }
            Count--;
        }
    }
    IEnumerator Skill04toICE()
    {
        float Icesize = everSkillS.iceberg + float.Parse(SkillInfoManager.GetSkillData("1002002").number) / 100;
        GameObject ice = Instantiate(fireAndIce, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
        // ID is set before the new object's Start schedules toAnim, so that object plays the ice
        // animation and uses the ice hit rule.
        ice.GetComponent<skillfireAndICE>().ID = 4;
        ice.transform.localScale *= Icesize;
        yield return new WaitForSeconds(0.5f);
        string[] chanceAndCount = SkillInfoManager.GetSkillData("1002003").number.Split('|');
        int gailv = int.Parse(chanceAndCount[0]);
        int Count = int.Parse(chanceAndCount[1]);
        while (Count > 0)
        {
            if (UnityEngine.Random.Range(0, 101) < gailv)
            {
                GameObject moreIce = Instantiate(fireAndIce, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
                moreIce.GetComponent<skillfireAndICE>().ID = 4;
                moreIce.transform.localScale *= Icesize;
                yield return new WaitForSeconds(0.5f);
            }

            Count--;
        }

    }
    IEnumerator Skill01toFire()
    {
        // The first fire counts toward the total, so "3" gives one full-size fire and two
        // half-size ones. The loop waits a cooldown before each extra fire, so the first extra
        // comes two cooldowns after the first fire.
        int fireCount = int.Parse(SkillInfoManager.GetSkillData("1001003").number) - 1;
        float firesize = everSkillS.flameSize + float.Parse(SkillInfoManager.GetSkillData("1001002").number) / 100;
        GameObject fire1 = Instantiate(fireAndIce, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
        fire1.transform.localScale *= firesize;

        fire1.GetComponent<skillfireAndICE>().ID = 2;
        yield return new WaitForSeconds(everSkillS.flameCDtime);
        while (fireCount > 0)
        {
            yield return new WaitForSeconds(everSkillS.flameCDtime);
            GameObject fire2 = Instantiate(fireAndIce, GetTargetOrPlayer(), Quaternion.identity, eventhings.allbulletS_GameObject.transform);
            fire2.transform.localScale *= firesize / 2;
            fire2.GetComponent<skillfireAndICE>().ID = 2;
            fireCount--;
        }

    }

    /// <summary>
    /// Aims at SkillShot's current target when it has one, otherwise at the player's stored
    /// position.
    /// </summary>
    private Vector2 GetTargetOrPlayer()
    {

        if (eventhings.playercq.GetComponent<SkillShot>().traget != null)
        {
            return eventhings.playercq.GetComponent<SkillShot>().traget.position;
        }
        else
        {
            return eventhings.playerPos;
        }
    }

    IEnumerator stopBuff01()
    {
        // The buff lasts the base seconds plus the skill value in seconds. After that, skill
        // shooting is turned off and the running flag is cleared, so a later pickup starts
        // cleanly.
        yield return new WaitForSeconds(everSkillS.Skill01timeS + float.Parse(SkillInfoManager.GetSkillData("1004002").number));
        shoot.skillcanshoot = false;
        onBuffnow01 = false;

    }

    public void shuaBUFFVoid()
    {
        // Integer Range excludes the top, so any spawn point can be picked; it needs at least one
        // spawn point to exist.
        int index = UnityEngine.Random.Range(0, buffshuaPos.Length);
        Instantiate(buffPerfab, buffshuaPos[index].gameObject.transform.position, Quaternion.identity);
    }
}
