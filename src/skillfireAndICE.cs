/*
 * Drives one skill effect object whose ID, set by the spawner, picks its animation, lifetime and
 * hit behaviour. Start schedules toAnim 0.04 s later, so the ID is already in place when it is
 * read. ID 1 flies along its local right axis. Hits apply damage by ID from SkillInfoManager or
 * txt_controller data. A bullet hit spawns an ID 11 blast from _Myprefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class skillfireAndICE : MonoBehaviour
{
    public int ID;
    /// <summary>
    /// The level index passed to txt_controller.GetBBAttack for fire and ice damage.
    /// </summary>
    public int level;
    private Animator myanim;
    public GameObject _Myprefab;
    void Start()
    {
        myanim = GetComponent<Animator>();
        Invoke("toAnim", 0.04f);
    }
    private void Update()
    {
        if (ID == 1)
        {
            transform.Translate(Vector2.right * Time.deltaTime * everSkillS.playerbulletSpeed);
        }
    }
    public void toAnim()
    {
        switch (ID)
        {
            //子弹01 击飞
            case 1:
                myanim.SetTrigger("IMskill01");
                Destroy(gameObject, everSkillS.bulletdeadTime);
                // Layer 10 and this tag mark it as a player bullet; the 0.2 radius sets its hit
                // size.
                gameObject.layer = 10;
                gameObject.tag = "playerbullet01";
                GetComponent<CircleCollider2D>().enabled = true;
                GetComponent<CircleCollider2D>().radius = 0.2f;
                break;
            case 11:
                transform.localScale = new Vector2(1.5f, 1.5f);
                myanim.SetTrigger("bullet_blast");
                Destroy(gameObject, 0.34f);
                break;
            //子弹02 火焰
            case 2:
                myanim.SetTrigger("flame");
                GetComponent<CircleCollider2D>().enabled = true;
                StartCoroutine(desME(0.8f));
                break;
            //子弹04 冰霜 // 冻结
            case 4:
                myanim.SetTrigger("iceberg");
                GetComponent<CircleCollider2D>().enabled = true;
                StartCoroutine(desME04());
                break;
            case 41:
                myanim.SetBool("freeze", true);
                // Sorting order 10 draws the frozen effect above renderers with lower orders in
                // the same sorting layer.
                gameObject.AddComponent<SortingGroup>().GetComponent<SortingGroup>().sortingOrder = 10;
                Destroy(gameObject, everSkillS.icebergTime);
                break;
            //子弹05 小飓风
            case 5:
                myanim.SetTrigger("tornado_blast");
                StartCoroutine(desME(0.75f));
                break;
            default:
                Debug.LogError("生命周期异常" + this.gameObject);
                break;
        }

    }

    /// <summary>
    /// The ice collider stays on for 0.8 s. The object then lingers another 0.8 s without hitting
    /// anything.
    /// </summary>
    IEnumerator desME04()
    {
        yield return new WaitForSeconds(0.8f);
        GetComponent<CircleCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.8f);
        Destroy(this.gameObject);
    }

    IEnumerator desME(float delay)
    {

        yield return new WaitForSeconds(delay);
        Destroy(this.gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        switch (ID)
        {
            //子弹01
            case 1:
                collision.gameObject.GetComponent<MonHP>().Hpless(int.Parse(SkillInfoManager.GetSkillData("1004001").number));
                // The bullet stops after one hit: its collider goes off, a short blast object
                // replaces it and it is destroyed.
                GetComponent<CircleCollider2D>().enabled = false;

                GameObject blast = Instantiate(_Myprefab, transform.position, Quaternion.identity, eventhings.allbulletS_GameObject.transform);
                blast.GetComponent<skillfireAndICE>().ID = 11;
                Destroy(this.gameObject);
                break;
            case 2:
                collision.gameObject.GetComponent<MonHP>().Hpless(txt_controller.GetBBAttack(6, level).attPoint);
                break;

            case 4:
                // Ice sends its attack value to the hit object's OnSkill04IceBlock handler instead
                // of dealing damage directly.
                collision.SendMessage("OnSkill04IceBlock", txt_controller.GetBBAttack(7, level).attPoint);
                break;
            case 3:
                break;
            case 5:
                break;
            // IDs with no case here, such as 11 and 41, log an error if their trigger fires.
            default:
                Debug.LogError("脚本出错" + this.gameObject);
                break;
        }



    }

}
