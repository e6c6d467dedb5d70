/*
 * Imports one wave of a stored level into the editor. It reads the level and wave numbers from two
 * texts, instantiates a jiedian group node, and spawns that wave's monsters under it, set up as in
 * SysEditor.LoadMonBo. They are added to SysEditor.nowMonS, so the next save includes them, and
 * monsters already placed are kept. The Mons prefab array comes from the SysEditor on this
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZhuRu : MonoBehaviour
{
    public GameObject jiedian;
    public Text level, bo;
    public Button zhuru;
    private void Awake()
    {
        zhuru.onClick.AddListener(ZhuRuButton);
    }

    private void ZhuRuButton()
    {
        if (level.text==""||bo.text=="")
        {
            print("输入正确的关卡和波次"); return;
        }
        // int.Parse throws on non-numeric text, before anything is spawned.
        ZalviniaLevelData levelData = LevelJson.GetLevelData(int.Parse(level.text));
        Transform jiedianTf= Instantiate(jiedian).transform;
        
        GameObject[] allEtty = GetComponent<SysEditor>().Mons;
        foreach (var item in levelData.Mons)
        {
            if (item.bo_ID==int.Parse(bo.text))
            {
                GameObject g = Instantiate(allEtty[item.MonID - 1], new Vector2(item.x, item.y), Quaternion.identity, jiedianTf);
                g.AddComponent <OnDes>();
                g.AddComponent<FindSave>();
                g.GetComponent<MonHP>().id = item.MonID;
                g.GetComponent<MonHP>().CountS = item.repeatCount;
                g.GetComponent<MonsterMove>().enabled = false;
                g.GetComponent<MonHP>().WaitTimeS = item.BirthTime;
                g.GetComponent<MonHP>().RepeatCountTime = item.repeatCountTime;

                SysEditor.nowMonS.Add(g);

                //生成编辑器用的UI
                GameObject editCanvas = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), g.transform) as GameObject;
                editCanvas.GetComponentInChildren<Image>().gameObject.AddComponent<CleanMon>().myfather = g;
               
            }
        }
        
    }
}
