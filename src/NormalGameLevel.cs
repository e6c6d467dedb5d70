/*
 * Plays normal levels from level data: the saved level number selects the data and the background.
 * Waves advance either after the per-wave timer or once the field is clear. Each wave starts
 * monsters per entry and counts them in thisBOmaxCount, which Xiayibo lowers. A repeating 0.1 s
 * poll starts a delayed confirm that moves on to the next wave, and after the last wave the UI is
 * told the level is passed.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static eventhings;

public class NormalGameLevel : MonoBehaviour
{
    public int maximumResurrectionCount = 1;
    public static NormalGameLevel _NormalGameLevel;
    public GameObject cameraCinemachine;
    /// <summary>
    /// Reading the level creates the saved value as 1 when it is absent.
    /// </summary>
    public int Level
    {
        get
        {
            if (PlayerPrefs.HasKey("普通过关"))
            {
                return PlayerPrefs.GetInt("普通过关");
            }
            PlayerPrefs.SetInt("普通过关", 1);
            return 1;
        }

        set
        {
            PlayerPrefs.SetInt("普通过关", value);
        }
    }
    public GameObject spine10_02;
    public GameObject[] MonS;
    public GameObject[] bgS;
    public bool InTheLevel = false;

    /// <summary>
    /// boci is the current wave, 1-based after StartNextWave increments it.
    /// </summary>
    int boci = 0;
    int bociMax = 1;
    int thisBOmaxCount = 0;
    GameObject nowBG;

    ZalviniaLevelData thisLevel;
    private void Start()
    {
        
        if (_NormalGameLevel == null)
        {
            _NormalGameLevel = this;
        }
        else
        {
            Destroy(this);
        }
        // Player speed stays 0 until the first wave starts; Update2 polls every 0.1 s for the life
        // of the component.
        eventhings.PlayerAllSpeed = 0;
        LoadLevel();
        InvokeRepeating("Update2", 0.1f, 0.1f);
    }





    /// <summary>
    /// Writes the flag only the first time, recording whether the level was 101 at that moment.
    /// </summary>
    private void Ceshicenghao()
    {
        if (!PlayerPrefs.HasKey("测试100关"))
        {
            if (Level == 101)
            {
                PlayerPrefs.SetInt("测试100关", 1);
            }
            else
            {
                PlayerPrefs.SetInt("测试100关", 0);
            }
        }
    }


    Transform GameBackground;
    /// <summary>
    /// bgS is indexed by the level's beijing value. The camera confiner is bound to the new
    /// background's polygon so the view stays inside it.
    /// </summary>
    public void LoadLevel()
    {
        thisLevel = LevelJson.GetLevelData(Level);
        GameBackground = GameObject.Find("===GameBackground===").transform;
        if (nowBG != null)
        {
            Destroy(nowBG);

        }
        nowBG = Instantiate(bgS[thisLevel.beijing], GameBackground);

        cameraCinemachine.GetComponent<CinemachineConfiner>().m_BoundingShape2D
            = nowBG.GetComponent<Get2DtoCamera>().myPolygonCollider2D;


    }

    /// <summary>
    /// Resets the revive count to 1 and starts the first wave after 3 s.
    /// </summary>
    public void NormalLevelStart() {
        if (Application.platform == RuntimePlatform.Android) {
            Umeng.GA.StartLevel(Level.ToString());
        }

        maximumResurrectionCount = 1;
        InTheLevel = true;
        thisLevel = LevelJson.GetLevelData(Level);
        LoadLevel();
        boci = 0;
        StartCoroutine(MakeMonsCor());
    }

    IEnumerator MakeMonsCor()
    {
        yield return new WaitForSeconds(3);
        eventhings.PlayerAllSpeed = 1;
        StartNextWave();
    }

    /// <summary>
    /// lv_bo holds one entry per wave: with 3 entries, waves 1 to 3 run and the fourth call reports
    /// the pass.
    /// </summary>
    void StartNextWave()
    {
        eventhings.PlayerAllSpeed = 1;
        bociMax = thisLevel.lv_bo.Count;
        if (boci < bociMax)
        {
            boci++;
            StartCoroutine(WaveCoroutine());
        }
        else
        {
            InTheLevel = false;
            UiMainNormal._uiMain.PassLevel();
        }
    }

    bool isClear;
    bool boClear;
    IEnumerator WaveCoroutine()
    {
        thisBOmaxCount = 0;
        boClear = false;
        foreach (var item in thisLevel.Mons)
        {
            if (item.bo_ID == boci)
            {
                StartCoroutine(ShuaMon(item));
            }
        }
        if (boci < bociMax)
        {
            // After the increment, boci indexes the next entry, so wave 1 waits lv_bo[1] before
            // advancing. The last wave has no timer and ends only through the clear check.
            yield return new WaitForSeconds(thisLevel.lv_bo[boci]);
            StartNextWave();
        }

    }

    /// <summary>
    /// Copies are spaced repeatCountTime apart: 3 copies with 2 s land at 4, 2 and 0 s. Every
    /// scheduled monster adds to thisBOmaxCount.
    /// </summary>
    IEnumerator ShuaMon(MonsterPos mon)
    {
        yield return new WaitForSeconds(mon.BirthTime);

        if (mon.repeatCount > 1)
        {
            for (int o = mon.repeatCount; o > 0; o--)
            {
                thisBOmaxCount++;
                StartCoroutine(SHuafushuMon((o - 1) * mon.repeatCountTime, mon));
            }
        }
        else
        {
            thisBOmaxCount++;
            Vector3 pos = new Vector3(mon.x, mon.y);
            Instantiate(spine10_02, pos, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
            StartCoroutine(SpawnMonster(mon));
        }
    }

    IEnumerator SHuafushuMon(float time,MonsterPos mon)
    {
        yield return new WaitForSeconds(time);
        Vector3 pos = new Vector3(mon.x, mon.y);
        Instantiate(spine10_02, pos, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
        StartCoroutine(SpawnMonster(mon));
    }


    IEnumerator SpawnMonster(MonsterPos mon)
    {
        Vector3 spawnPos = new Vector3(mon.x, mon.y);
        yield return new WaitForSeconds(eventhings.makeMonWaitTime);
        // MonID is a 1-based index into MonS.
        var monster = Instantiate(MonS[mon.MonID - 1], spawnPos, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
        monster.GetComponent<MonHP>().id = mon.MonID;
        // boClear stays false from a wave's start until one of its monsters has spawned, so an empty
        // field before that does not count as cleared.
        boClear = true;
    }


    /// <summary>
    /// Callers lower this once per monster; it never goes below 0.
    /// </summary>
    public void Xiayibo()
    {
        if (thisBOmaxCount>0)
        {
            thisBOmaxCount--;
        }
        
    }

    /// <summary>
    /// The &amp; operator evaluates all four operands, and a new Update3 starts on each tick while
    /// they all hold.
    /// </summary>
    private void Update2()
    {
        isClear = eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>().Length == 0 ? true : false;
        if (thisBOmaxCount<=0 & isClear & boClear & InTheLevel)
        {
            StartCoroutine(Update3());
        }

    }


    /// <summary>
    /// Re-checks after 0.8 s. If the field is still clear, StopAllCoroutines cancels the pending
    /// wave timer and other checks before the next wave starts; otherwise the check retries every
    /// 0.8 s.
    /// </summary>
    IEnumerator Update3()
    {
        yield return new WaitForSeconds(0.8f);
         isClear = eventhings.AllmonsterS_GameObject.GetComponentsInChildren<MonHP>().Length == 0 ? true : false;
        if (thisBOmaxCount<=0 & isClear & boClear)
        {
            thisBOmaxCount=0;
            boClear = false;
            StopAllCoroutines();
            StartNextWave();
        }
        else
        {
            StartCoroutine(Update3());
        }
    }

    /// <summary>
    /// Stops coroutines only; the Update2 poll from InvokeRepeating keeps running.
    /// </summary>
    public void StopXIECHENG()
    {
        StopAllCoroutines();
    }

}
