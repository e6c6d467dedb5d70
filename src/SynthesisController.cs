/*
 * Merges three or more field heroes that share a heroID into one hero whose heroID is 10 higher.
 * Statistical counts the matches in eventhings.heroTranS. Synthesis removes and destroys every
 * match and spawns the merged hero. If the hero at index 0 was among the matches, the new hero
 * spawns at the player and goes to index 0. Otherwise it spawns at bb2Pos and goes to index 1.
 * PlaySpine adds a follow effect 0.3 seconds later if the hero still exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SynthesisController : MonoBehaviour
{
    public GameObject heroPerfab;
    public Transform bb2Pos;
    public GameObject spine10,spine10_02;

    public static SynthesisController _that;



    private void Awake()
    {
        if (_that == null)
        {
            _that = this;
        }
        else
        {
            Destroy(this);
        }
    }


    /// <summary>
    /// 读取场上的英雄进行合成
    /// </summary>
    internal void Statistical(int heroID)
    {
        
        // Caps merging: for example, ID 5 merges into 15, and 15 into 25, but 25 is above 19 and
        // is never merged again.
        if (heroID>19)
        {
            return;
        }

        int count = 0;
        foreach (var heroS in eventhings.heroTranS)
        {
            if (heroS.GetComponent<Hero_controller>().heroID == heroID)
            {
                count++;
            }
        }
        // Every match is consumed, not just three. With four matches, four heroes are removed and
        // one is created.
        if (count>=3)
        {
            Synthesis(heroID,count);
        }
    }

    /// <summary>
    /// 读取场上的英雄进行合成
    /// </summary>
    private void Synthesis(int heroID,int count)
    {
        bool isareplayer=false;
        List< Transform > tranS=new List<Transform>();
        foreach (var heroT in eventhings.heroTranS)
        {
            if (heroT.GetComponent<Hero_controller>().heroID == heroID)
            {
                // Index 0 of heroTranS is treated as the player's hero, so merging it makes the
                // new hero take over that slot.
                if (heroT==eventhings.heroTranS[0])
                {
                    isareplayer = true;
                }
                tranS.Add(heroT);
            }
        }

        // Walks the matches from last to first, removing each from heroTranS by reference before
        // destroying its object.
        for (int i = count; i > 0; i--)
        {
            GameObject spineClear = Instantiate(spine10_02, eventhings.AllotherS_GameObject.transform);
            spineClear.transform.position = tranS[i - 1].position;
            eventhings.heroTranS.Remove(tranS[i - 1]);
            Destroy(tranS[i - 1].gameObject);
        };

        if (isareplayer)
        {
            //替换玩家的英雄,实例化玩家的英雄头
            GameObject newHero = Instantiate(heroPerfab, eventhings.playercq.transform.position, Quaternion.identity, eventhings.AllHeroS_GameObject.transform);
            StartCoroutine(PlaySpine(newHero.transform));
            //实例化动画
            Instantiate(spine10, eventhings.AllotherS_GameObject.transform).GetComponent<Spine10>().baba = newHero.transform;

            newHero.GetComponent<Hero_controller>().heroID = heroID + 10;
            newHero.GetComponent<followPlayer>().imSynthesis = true;
            eventhings.heroTranS.Insert(0, newHero.transform);
        }
        else
        {
            GameObject newHero = Instantiate(heroPerfab, bb2Pos.position, Quaternion.identity, eventhings.AllHeroS_GameObject.transform);
            newHero.GetComponent<Hero_controller>().heroID = heroID + 10;
            newHero.GetComponent<followPlayer>().imSynthesis = true;
            StartCoroutine(PlaySpine(newHero.transform));
            // Insert at index 1 needs heroTranS to hold at least one entry after the removals.
            eventhings.heroTranS.Insert(1, newHero.transform);
        }
        eventhings.RemoveNull();
    }

    IEnumerator PlaySpine(Transform tranf)
    {
        yield return new WaitForSeconds(.3f);
        // A destroyed Unity object compares equal to null, so the delayed effect is skipped if the
        // hero is gone within 0.3 seconds.
        if (tranf!=null)
        {
            Instantiate(spine10, eventhings.AllotherS_GameObject.transform).GetComponent<Spine10>().baba=tranf.transform;
        }
    }


}
