/*
 * Builds the hero chain from SnakeInfoManager's bug data. On start and on each ToMakebugS call it
 * clears the old heroes and waits. It then spawns one hero per entry in a column under
 * eventhings.AllHeroS_GameObject and slides the column upward. It also rebuilds movingTrack, a
 * straight list of points that other scripts index. Once the rise ends it tints
 * eventhings.playercq by the head's id, and the first instance to start becomes the static _me.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSystem : MonoBehaviour
{
    public GameObject heroPrefab;
    public static HeroSystem _me;
    public List<GameObject> bugsList = new List<GameObject>();
    public List<Vector2> movingTrack = new List<Vector2>();

    private void Start()
    {
        if(_me == null)
        {
            _me = this;
        }
        else
        {
            Destroy(this);
        }
        StartCoroutine(MakeHero01(0.3f));
    }
    public void ToMakebugS(float t)
    {
        // Stops a build that is still in its delay or rise before starting over, so two builds
        // never interleave their spawns and moves.
        StopAllCoroutines();
        StartCoroutine(MakeHero01(t));
    }
    IEnumerator MakeHero01(float t)
    {
        CleanBugS();
        yield return new WaitForSeconds(t);
        // Heroes stack downward from y = -6, and each gap is 0.45 + 0.068 × level: a level 1 hero
        // is followed 0.518 lower, a level 3 hero 0.654 lower.
        Vector2 raodao = new Vector2(0, -6);
        // The sorting order starts at 39 for the head and drops by one per hero until it holds at
        // 18, so the 22nd hero and every later one share 18.
        int paixu = 39;
        foreach (var bugData in CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetBugDatas())
        {
            var hero = Instantiate(heroPrefab, raodao, Quaternion.identity, eventhings.AllHeroS_GameObject.transform);
            hero.GetComponent<Hero_controller>().heroID = bugData.id;
            hero.GetComponent<Hero_controller>().heroLv = bugData.grade;
            hero.GetComponent<Hero_controller>().SpineRenderer.sortingOrder = paixu;
            // Only the head gets the extra 1.2 scale, and it multiplies with the level scale
            // below: a level 3 head ends at 1.2 × 1.38 ≈ 1.66.
            if (paixu == 39)
            {
                hero.transform.localScale *= 1.2f;
            }
            if (paixu > 18)
                paixu--;
            switch (hero.GetComponent<Hero_controller>().heroLv)
            {
                case 1:
                    {
                        hero.transform.localScale *= 1.0f;
                        break;
                    }
                case 2:
                    {
                        hero.transform.localScale *= 1.15f;
                        break;
                    }
                case 3:
                    {
                        hero.transform.localScale *= 1.38f;
                        break;
                    }
                default:
                    Debug.Log("bb等级超出,请修改");
                    break;
            }
            bugsList.Add(hero);
            raodao -= new Vector2(0, 0.45f + hero.GetComponent<Hero_controller>().heroLv * 0.068f);
        }
        Vector2 newTrackforBugs = new Vector2(0, 0);
        // Fifty points per hero, 0.05 apart, running down from the origin: four heroes give 200
        // points ending at y = -9.95.
        for (int i = bugsList.Count * 50; i > 0; i--)
        { 
            movingTrack.Add(newTrackforBugs);
            newTrackforBugs -= new Vector2(0, 0.05f);
        }
        // Forty steps 0.02 s apart. Each step moves every hero up 0.05 for i 40–31, then 0.12,
        // 0.18 and 0.25, so the rise totals 6 units and the head lands at y = 0.
        for (int i = 40; i > 0; i--)
        {
            foreach (GameObject bb in bugsList)
            {
                if (i <= 10)
                    bb.transform.position += new Vector3(0, 0.25f);
                else if (i <= 20)
                    bb.transform.position += new Vector3(0, 0.18f);
                else if (i <= 30)
                    bb.transform.position += new Vector3(0, 0.12f);
                else if (i <= 400)
                    bb.transform.position += new Vector3(0, 0.05f);
            }
            yield return new WaitForSeconds(0.02f);
        }
        ChangeSnakeColor();
    }
    public void CleanBugS()
    {
        if (bugsList.Count > 0)
        {
            // Every child under the shared parent is destroyed, not only bugsList entries. Unity
            // defers Destroy until after the current Update loop, so GetChild(i) still indexes the
            // full child list.
            int biangeng_heroing = eventhings.AllHeroS_GameObject.transform.childCount;
            for (int i = 0; i < biangeng_heroing; i++)
            {
                Destroy(eventhings.AllHeroS_GameObject.transform.GetChild(i).gameObject);
            }
            eventhings.heroTranS.Clear();
            bugsList = new List<GameObject>();
            movingTrack.Clear();
        }
        //禁用一代游戏的圆形
        eventhings.playercq.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
    }
    private void ChangeSnakeColor()//根据召唤物，圆形换色 
    {
        // Reads the first bug data entry, which is the one spawned as the head, so the list needs
        // at least one entry; ids outside 1–5 fall back to the id 1 color and log.
        int firstId = CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetBugDatas()[0].id;
        switch (firstId)
        {
            case 1:
                ColorUtility.TryParseHtmlString("#FFD100", out Color _color1);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color1;
                break;

            case 2:
                ColorUtility.TryParseHtmlString("#1DBDF3", out Color _color2);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color2;
                break;

            case 3:
                ColorUtility.TryParseHtmlString("#25D12B", out Color _color3);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color3;
                break;

            case 4:
                ColorUtility.TryParseHtmlString("#C05DF5", out Color _color4);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color4;
                break;

            case 5:
                ColorUtility.TryParseHtmlString("#FC2500", out Color _color5);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color5;
                break;

            default:
                ColorUtility.TryParseHtmlString("#FFD100", out Color _color);
                eventhings.playercq.GetComponent<SpriteRenderer>().color = _color;
                Debug.Log("id没有编辑颜色,默认黄色" + this);
                break;
        }
    }
}
