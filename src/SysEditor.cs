/*
 * Drives the level editor scene. Awake wires the buttons and finds the highest level number.
 * Reading a level loads its data through LevelJson or creates the next level. Reading a wave
 * spawns that wave's monsters into the static nowMonS list with edit handles. Saving replaces the
 * wave's stored monsters with those in nowMonS, and deleting drops the last wave. A level must be
 * read (selectLevel non-zero) before any wave action, and a wave must be selected before saving.
 * CleanMon, OnDes and ZhuRu change nowMonS directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SysEditor : MonoBehaviour
{
    //生成的怪
    public GameObject[] Mons;

    public static int nowMaxLevel;
    /// <summary>
    /// beijing is the background index; it is written into the level on save and replaced when a
    /// level is read.
    /// </summary>
    public static int level = 0, nowBoci = 0, maxBoci=0,beijing=1;
    //等待时间
    public static float waitTime = 10f;

    public ZalviniaLevelData getZalviniaLevelData;
    //功能类
    public Button readGuanka, readBO, saveBo, delBo, testThisLevel,BackGround0, BackGround1,BackGround2, BackGround3, BackGround4;
    public Text maxLevel, nowLevel, nowleve2, maxBO, nowBO,nowbo2, WarringBO, inputLevel, inputBo, inputTime,inputTxtTime,inputWarring;
    //所有当前关卡的所有怪
    public static List<GameObject> nowMonS = new List<GameObject>();
    /// <summary>
    /// Zero means nothing is selected. Waves are numbered from 1, so wave n's wait time is lv_bo[n
    /// - 1].
    /// </summary>
    private int selectLevel, selectBO;
    private WarringToSave toSaveClass;

    private void Awake()
    {       
        readGuanka.onClick.AddListener(ReadGuanka);
        readBO.onClick.AddListener(ReadBOButton);
        saveBo.onClick.AddListener(SaveBoButton);
        delBo.onClick.AddListener(DelBoButton);
        testThisLevel.onClick.AddListener(TestThisLevel);
        BackGround0.onClick.AddListener(OverloadBackground_0);
        BackGround1.onClick.AddListener(OverloadBackground_1);
        BackGround2.onClick.AddListener(OverloadBackground_2);
        // The save, read and test handlers call WarringEnd on this component first, hiding the
        // warning that edits raise.
        toSaveClass= GetComponent<WarringToSave>();
        
        ReadMaxLevel();
    }

    private void DelBoButton()
    {
        if (getZalviniaLevelData==null)
        {
            print("未加载关卡");return;
        }
        if (selectLevel==0)
        {
            print("未加载关卡"); return;
        }

        List<MonsterPos> monDelS = new List<MonsterPos>();

        // The last wave is wave lv_bo.Count. For example, with three wait times, monsters with
        // bo_ID 3 are removed and then lv_bo[2] is removed.
        foreach (var item in getZalviniaLevelData.Mons)
        {
            if (item.bo_ID==getZalviniaLevelData.lv_bo.Count)
            {
                monDelS.Add(item);
            }
        }
        foreach (var item in monDelS)
        {
            getZalviniaLevelData.Mons.Remove(item);
        }
        if (getZalviniaLevelData.lv_bo.Count>0)
        {
            getZalviniaLevelData.lv_bo.RemoveAt(getZalviniaLevelData.lv_bo.Count - 1);
            LevelJson.SaveLevelData(getZalviniaLevelData);
            selectBO = 0;
            // Reloading goes through ReadGuanka, which re-reads inputLevel.text rather than
            // selectLevel and clears the placed monsters.
            ReadGuanka();
        }
        else
        {
            print("没有了,删不动了");
        }

    }
    private void SaveBoButton()
    {
        toSaveClass.WarringEnd();
        if (getZalviniaLevelData==null)
        {
            print("未加载关卡");return;
        }
        if (selectBO==0)
        {
            print("未加载波次");return;
        }
        if (selectLevel==0)
        {
            print("未加载关卡"); return;
        }
        if (inputWarring.text!="")
        {
            // int.Parse throws on non-numeric text, which ends the handler before any data
            // changes.
            getZalviniaLevelData.WarringBO = int.Parse(inputWarring.text);
            print("警告波为: "+inputWarring.text);
            WarringBO.text = getZalviniaLevelData.WarringBO.ToString();
        }
        if (inputTxtTime.text != "")
        {
            getZalviniaLevelData.lv_bo[selectBO-1] = float.Parse(inputTxtTime.text);
        }
        else
        {
            // With no time entered, the wave keeps its stored wait time.
            print("检测你没有输入等待时间,自动设置为"+ getZalviniaLevelData.lv_bo[selectBO - 1]);
        }
        

        List<MonsterPos> monDelS = new List<MonsterPos>();

        // All stored entries of this wave are removed and AddmonsterToBO re-adds one per placed
        // monster, so saving replaces the wave rather than merging into it.
        foreach (var item in getZalviniaLevelData.Mons)
        {
            if (item.bo_ID==selectBO)
            {
                monDelS.Add(item);
            }
        }
        foreach (var item in monDelS)
        {
            getZalviniaLevelData.Mons.Remove(item);
        }

        AddmonsterToBO();
    }
    //保存怪物数据到当前波次
    private void AddmonsterToBO()
    {
        int monCount = 0;
        foreach (var item in nowMonS)
        {
            // Each placed monster becomes one MonsterPos holding its MonHP timing values and its
            // world x and y. The whole level, with the current background index, is then passed to
            // LevelJson.SaveLevelData.
            MonsterPos m = new MonsterPos();
            m.MonID = item.GetComponent<MonHP>().id;
            m.BirthTime = item.GetComponent<MonHP>().WaitTimeS;
            m.repeatCount = item.GetComponent<MonHP>().CountS;
            m.repeatCountTime = item.GetComponent<MonHP>().RepeatCountTime;
            m.bo_ID = selectBO;
            m.x = item.transform.position.x;
            m.y = item.transform.position.y;
            getZalviniaLevelData.Mons.Add(m);
            monCount++;
        }
        getZalviniaLevelData.beijing = beijing;
        LevelJson.SaveLevelData(getZalviniaLevelData);
        print("第 " + selectLevel + " 关,背景:"+beijing+", 第 " + selectBO + " 波,共加入 " + monCount + "  只怪");
    }
    //通过用户输入点击读取关卡
    private void ReadGuanka()
    {
        toSaveClass.WarringEnd();
        // The scene and data are cleared and the maximum is recomputed before parsing, so even
        // rejected input leaves nothing loaded.
        CleanLevel();
        ReadMaxLevel();
        if (inputLevel.text=="" || inputLevel.text == null)
        {
            print("关卡输入为空");return ;
        }
        
        int n=int.Parse(inputLevel.text);
        // One past the maximum creates a level. For example, with levels up to 12, entering 13
        // saves a new level 13, and GreateAnewLevel calls ReadGuanka again, which now finds 13 and
        // loads it through the last branch.
        if (nowMaxLevel+1==n)
        {
            print("执行新建关卡逻辑");
            selectLevel = n;
           
            GreateAnewLevel();
        }
        else if (nowMaxLevel < n)
        {
            print("超出最大关卡数"); return;
        }else if (n<=0)
        {
            // Zero or negative input only prints a message; no branch loads anything.
            print("别瞎几把填了????");
        }
        else
        {
            getZalviniaLevelData = LevelJson.GetLevelData(n);
            selectLevel = n;
            nowLevel.text = "当前关卡:" + selectLevel;
            nowleve2.text = selectLevel.ToString();
            maxBO.text = "总共波数:"+getZalviniaLevelData.lv_bo.Count.ToString();
            WarringBO.text = getZalviniaLevelData.WarringBO.ToString();
            if (nowBackGround!=null)
            {
                Destroy(nowBackGround);
            }
            // The background prefab is chosen by the level's stored index and parented under the
            // object named ===black===. beijing is updated so a later save keeps that background.
            nowBackGround=Instantiate(BackGroundS[getZalviniaLevelData.beijing],GameObject.Find("===black===").transform);
            beijing = getZalviniaLevelData.beijing;
        }

    }
    //通过用户输入读取波次
    private void ReadBO()
    {
        if (getZalviniaLevelData==null || inputBo.text=="")
        {
            print("关卡未输入,或波次未输入");return;
        }
        // Wave labels are reset to 0 first and stay that way if the input is rejected.
        nowBO.text = "当前波次:" + 0;
        nowbo2.text = "0";
        int n= int.Parse(inputBo.text);
        // One past the last wave appends a new wait time (999 if none is entered) and saves at
        // once. nowMonS is not cleared, so monsters already placed are written into the new wave
        // on the next save.
        if (getZalviniaLevelData.lv_bo.Count+1==n)
        {
            selectBO = n;
            nowBO.text = "当前波次:" + n;
            nowbo2.text = n.ToString();
            if (inputTxtTime.text=="" || inputTxtTime.text == null)
            {
                getZalviniaLevelData.lv_bo.Add(999);
                print("新建波次,等待时间默认999f");
            }
            else
            {
                getZalviniaLevelData.lv_bo.Add(float.Parse(inputTxtTime.text));
                print("新建波次,等待时间"+ inputTxtTime.text);
            }
           
            LevelJson.SaveLevelData(getZalviniaLevelData);
        }
        else if (getZalviniaLevelData.lv_bo.Count<n)
        {
            print("超出最大波数");
        }
        else if (n <= 0)
        {
            print("别瞎几把填了????");
        }
        else
        {
            nowBO.text = "当前波次:" + n;
            nowbo2.text = n.ToString();
            selectBO = n;
            inputTime.text= getZalviniaLevelData.lv_bo[n-1].ToString();
            LoadMonBo();
        }
        maxBO.text = "总共波数:" + getZalviniaLevelData.lv_bo.Count.ToString();
    }
    private void ReadBOButton()
    {
        toSaveClass.WarringEnd();
        if (selectLevel==0)
        {
            print("未加载关卡");return;
        }
        ReadBO();
    }

    //获取最大关卡
    private void ReadMaxLevel()
    {
        bool isLittleMax = false;
        // Counts down from 500 and stops at the first level LevelJson reports as existing. With
        // levels 1 to 12 it probes 500 down to 12. Levels above 500 are never found, and finding
        // none gives 0.
        int maxm = 500;
        while (!isLittleMax)
        {
            if (LevelJson.IsExistLevelData(maxm))
            {
                isLittleMax = true;
                maxLevel.text = "最大关卡:" + maxm;
                nowMaxLevel = maxm;
            }
            if (maxm == 0)
            {
                maxLevel.text = "最大关卡:" + maxm;
                nowMaxLevel = maxm;
                break;
            }
            maxm--;
        }

    }
    /// <summary>
    /// 加载波次
    /// </summary>
    private void LoadMonBo()
    {
        foreach (var item in nowMonS)
        {
            // Destroy is deferred to the end of the frame, so the list is cleared here; OnDes on
            // those objects later finds them absent.
            Destroy(item);
        }
        nowMonS.Clear();
        foreach (var item in getZalviniaLevelData.Mons)
        {
            if (item.bo_ID== selectBO)
            {
                GameObject g = Instantiate(Mons[item.MonID - 1], new Vector2(item.x, item.y), Quaternion.identity);
                g.AddComponent<OnDes>();
                g.AddComponent<FindSave>();
                g.GetComponent<MonHP>().id = item.MonID;
                g.GetComponent<MonHP>().CountS = item.repeatCount;
                // MonsterMove is disabled so spawned monsters stay where they are placed. OnDes
                // keeps nowMonS in sync when a monster is destroyed, and FindSave raises the
                // warning on timing edits.
                g.GetComponent<MonsterMove>().enabled = false;
                g.GetComponent<MonHP>().WaitTimeS = item.BirthTime;
                g.GetComponent<MonHP>().RepeatCountTime = item.repeatCountTime;

                nowMonS.Add(g);

                //生成编辑器用的UI
                GameObject editCanvas = GameObject.Instantiate(Resources.Load("Prefab/EditMap/EditMonCanvas"), g.transform) as GameObject;
                // The CleanMon handle goes on the first Image found in the canvas and moves or
                // deletes the monster it belongs to.
                editCanvas.GetComponentInChildren<Image>().gameObject.AddComponent<CleanMon>().myfather = g;
                
            }
        }
    }

    /// <summary>
    /// 当前关卡测试
    /// </summary>
    private void TestThisLevel()
    {
        toSaveClass.WarringEnd();
        if (selectLevel==0)
        {
            print("未加载关卡");return;
        }

        if (!PlayerPrefs.HasKey("普通过关"))
        {
            PlayerPrefs.SetInt("普通过关", selectLevel);
        }
        PlayerPrefs.SetInt("普通过关",selectLevel);
        SceneManager.LoadSceneAsync("FightNormal");

    }
    //当前背景
    private GameObject nowBackGround;
    //背景prefab
    public GameObject[] BackGroundS;
    private void OverloadBackground_0()
    {
        // Each background button sets the index saved with the level and swaps the shown instance
        // for BackGroundS[beijing].
        beijing = 0;
        if (nowBackGround != null)
        {
            Destroy(nowBackGround);
        }
        nowBackGround = Instantiate(BackGroundS[beijing], GameObject.Find("===black===").transform);
    }
    private void OverloadBackground_1()
    {
        beijing = 1;
        if (nowBackGround != null)
        {
            Destroy(nowBackGround);
        }
        nowBackGround = Instantiate(BackGroundS[beijing], GameObject.Find("===black===").transform);
    }
    private void OverloadBackground_2()
    {
        beijing = 2;
        if (nowBackGround != null)
        {
            Destroy(nowBackGround);
        }
        nowBackGround = Instantiate(BackGroundS[beijing], GameObject.Find("===black===").transform);
    }

    //清空关卡
    private void CleanLevel()
    {
        // Dropping the data reference makes wave reads, saves and deletes refuse until a level is
        // read again; selectLevel and selectBO keep their values.
        getZalviniaLevelData = null;
        foreach (var item in nowMonS)
        {
            Destroy(item);
        }
        nowMonS.Clear();
        nowLevel.text = "当前关卡:" + 0;
        nowleve2.text = "0";

        maxBO.text = "总共波数:" + 0;
        nowBO.text = "当前波数:" + 0;
        nowbo2.text = "0";

        WarringBO.text = "";
    }

    //新建一个关卡
    private void GreateAnewLevel()
    {
        ZalviniaLevelData newLevel = new ZalviniaLevelData();
        newLevel.lv = selectLevel;
        newLevel.beijing = 1;
        newLevel.WarringBO = 0;
        // A new level starts with two waves, with wait times 0.1 and 999, and one monster of MonID
        // 2 in wave 1 at (0.54, 0.54).
        newLevel.lv_bo.Add(0.1f);
        newLevel.lv_bo.Add(999);

        MonsterPos m = new MonsterPos();
        m.bo_ID = 1;
        m.MonID = 2;
        m.BirthTime = 0;
        m.repeatCount = 0;
        m.repeatCountTime = 0;
        m.MonAI = 1;
        m.x = 0.54f;
        m.y = 0.54f;
        newLevel.Mons.Add(m);
        LevelJson.SaveLevelData(newLevel);
        // ReadGuanka reloads the level from inputLevel.text, which still holds the new level
        // number.
        ReadGuanka();
    }
}
