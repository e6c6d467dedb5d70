/*
 * Runs the endless-mode loop, with a normal-mode variant, by spending a per-level monster HP
 * budget and advancing the level when the budget reaches zero. LevelmakeEndless seeds the budget
 * from the saved level and starts self-restarting coroutines that spawn monster waves, hero
 * pickups and buff pickups at SpriteRenderer children used as spawn points. HowMonsNow is the
 * feedback path: each HP amount it receives fills the progress bar, triggers extra spawn batches
 * at 10, 40, 60 and 90 percent, and calls Gamelevel once the budget is empty. Gamelevel saves
 * progress, reselects the active spawn group through MakeMonArray and restarts the staged batches.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static eventhings;
using static everEndless;
using Random = UnityEngine.Random;

public class GamepLevel : MonoBehaviour
{
    /// <summary>
    /// Singleton reference set by the first instance's Start; later instances remove their own
    /// component.
    /// </summary>
    public static GamepLevel _gamepLevel;
    public GameObject makeheroAndbuffPosS;
    public GameObject heroBuffprefab;
    public GameObject buffprefab;
    public int gamelevel = 1;
    public int gameEndlessLevel = 1;
    public bool isEndlessLevel;
    public int allMonster;
    public int allbuffS;
    public int councilDiamonds;
    public int nowMaxheroBuff;
    /// <summary>
    /// Sum of the HP amounts passed to HowMonsNow in the current endless level; divided by
    /// thislevelMonsterMaxHP it gives the progress bar fill.
    /// </summary>
    public long myEXP;

    SpriteRenderer[] posS;
    public GameObject spine10_02;
    public GameObject[] denS;
    public GameObject Mon01;
    public GameObject Mon02;
    public GameObject Mon03;
    public GameObject Mon04;
    public GameObject levelUPperfab;
    public GameObject levelSaveperfab;
    public GameObject expbang;
    internal static bool makeMonsterS;
    /// <summary>
    /// Budget for the current level: Max is the full total and Now is what remains. HowMonsNow
    /// subtracts from Now, and the level ends when Now reaches zero.
    /// </summary>
    internal long thislevelMonsterMaxHP;
    internal long thislevelMonsterNowHP;
    private int thisboMonster;
    private int thisboNowMonster;
    public GameObject guoguan;
    public Button guoguan1;

    private float elapsedTime;

    /// <summary>
    /// Per-instance copy of the shared schedule table, so marking rows as used here leaves
    /// eventhings.herobuffS unchanged.
    /// </summary>
    private int[,] thisherobuffS = (int[,])eventhings.herobuffS.Clone();

    public bool makeherobuff;
    public txt_controller mytxt_controller;

    public void Start()
    {
        if (_gamepLevel == null)
        {
            _gamepLevel = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the rest of this Start still runs
            // on the duplicate.
            Destroy(this);
        }
        guoguan.SetActive(false);
        guoguan1.onClick.AddListener(guoguanbutton);
    }

    /// <summary>
    /// Enters endless mode: the saved level sets the HP budget, and posS must be filled before the
    /// spawn coroutines start because each of them iterates it.
    /// </summary>
    public void LevelmakeEndless()
    {
        isEndlessLevel = true;
        allMonster = 0;
        mytxt_controller = GetComponent<txt_controller>();
        // 改为读取无尽关卡
        gameEndlessLevel = PlayerPrefs.GetInt("无尽等级");
        expbang.GetComponent<Expbang>().ShowLevelText(gameEndlessLevel);
        myEXP = 0;
        thislevelMonsterMaxHP = thislevelMonsterNowHP = everEndless.LevelMonsterHP(gameEndlessLevel);
        expbang.GetComponent<Image>().fillAmount = 0;

        // Only active children are returned, so posS holds the spawn points of whichever group is
        // currently enabled.
        posS = GetComponentsInChildren<SpriteRenderer>();
        StartCoroutine(toSHUAmonsterEndless());
        StartCoroutine(buguaiStart());
        StartCoroutine(FristMakeMonS());
        for (int i = 15; i > 0; i--)
        {
            StartCoroutine(FristMakeMonS());
        }
        StartCoroutine(RuntoMakeheroEndless());
        StartCoroutine(RuntoMakebuffEndless());
        StartCoroutine(chushibuffshuaxin());
    }

    IEnumerator FristMakeMonS()
    {
        int coun = 15;
        foreach (var item in posS)
        {
            int roll = Random.Range(0, 2);
            if (coun >= 15 || roll != 0)
            {
                break;
            }
            coun++;
            MakeAmonster(item);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Places one buff after a random 2 to 4 s, but only if allbuffS is still below 1, then after 7
    /// more seconds hands over to the second buff loop.
    /// </summary>
    IEnumerator chushibuffshuaxin()
    {
        float runtime = Random.Range(2f, 4f);
        yield return new WaitForSeconds(runtime);
        GotoMakebuffbuff(1);
        yield return new WaitForSeconds(7f);
        StartCoroutine(RuntoMakebuffEndless02());

    }



    private void FixedUpdate()
    {
        // Adds the default 0.02 s fixed step, so elapsedTime tracks seconds only while the fixed
        // timestep stays at its default.
        elapsedTime = elapsedTime + 0.02f;
        runtoMakehero1();

    }


    /// <summary>
    /// 普通英雄招募机制
    /// </summary>
    private void runtoMakehero1()
    {
        // Rows are processed only while makeherobuff is true.
        if (!makeherobuff & thisherobuffS != null)
        {
            return;
        }
        // Each row is one scheduled event: column 0 is the elapsed-time trigger in seconds, column
        // 1 the percent chance, and columns 2 and 3 the inclusive range of pickups to spawn.
        for (int i = 0; i < thisherobuffS.GetLength(0); i++)
        {
            if (elapsedTime > thisherobuffS[i, 0])
            {
                // Pushing the trigger out of reach makes each row fire at most once per instance,
                // whether or not the chance roll succeeds.
                thisherobuffS[i, 0] = 9999999;
                // Random.Range(1, 101) yields 1 to 100, so a value of 30 in column 1 succeeds on
                // 30 of the 100 outcomes.
                if (Random.Range(1, 101) <= thisherobuffS[i, 1])
                {
                    // The +1 makes the integer upper bound inclusive: columns 2 and 3 of 1 and 3
                    // give 1, 2 or 3 pickups.
                    int count = Random.Range(thisherobuffS[i, 2], thisherobuffS[i, 3] + 1);
                    // The cap is checked once before the batch, so a whole batch can be placed
                    // while nowMaxheroBuff is exactly at the limit.
                    if (nowMaxheroBuff <= eventhings.maxHerobuff)
                    {
                        for (int q = count; q > 0; q--)
                        {
                            GotoMakeherobuff();
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 查找复制英雄
    /// </summary>
    private IEnumerator RuntoMakeheroEndless()
    {
        // Each cycle waits 2 s, spawns if under the hero cap, waits the rest of makeHerobuffTime
        // and starts a fresh copy. With makeHerobuffTime 10, pickups appear at 2, 12, 22 s and so
        // on.
        yield return new WaitForSeconds(2);
        if (nowMaxheroBuff <= everEndless.maxHerobuff)
        {
            GotoMakeherobuff();
        }
        yield return new WaitForSeconds(everEndless.makeHerobuffTime - 2f);
        StartCoroutine(RuntoMakeheroEndless());
    }

    /// <summary>
    /// 查找复制弹片
    /// </summary>
    private IEnumerator RuntoMakebuffEndless()
    {
        // Same cycle shape with a 3 s offset: with makebufftime 8, attempts happen at 3, 11, 19 s,
        // each capped by makebuffMax01.
        yield return new WaitForSeconds(3);
        GotoMakebuffbuff(everEndless.makebuffMax01);
        yield return new WaitForSeconds(everEndless.makebufftime - 3f);
        StartCoroutine(RuntoMakebuffEndless());
    }

    private IEnumerator RuntoMakebuffEndless02()
    {
        // Unlike the first loop, the whole makebufftime02 interval comes before each attempt.
        yield return new WaitForSeconds(everEndless.makebufftime02);
        GotoMakebuffbuff(everEndless.makebuffMax02);
        StartCoroutine(RuntoMakebuffEndless02());
    }

    /// <summary>
    /// Has no cap of its own; callers check nowMaxheroBuff. makeheroAndbuffPosS needs at least one
    /// SpriteRenderer child, since the integer Random.Range returns 0 to Length - 1.
    /// </summary>
    private void GotoMakeherobuff()
    {
        SpriteRenderer[] spawnPoints = makeheroAndbuffPosS.GetComponentsInChildren<SpriteRenderer>();
        int index = Random.Range(0, spawnPoints.Length);//随机一个引用
        Instantiate(heroBuffprefab, spawnPoints[index].gameObject.transform.position, Quaternion.identity, eventhings.AllHeroS_GameObject.transform);
    }

    private void GotoMakebuffbuff(int max)
    {
        // Spawns nothing once allbuffS has reached the caller's cap.
        if (allbuffS >= max)
        {
            return;
        }
        SpriteRenderer[] spawnPoints = makeheroAndbuffPosS.GetComponentsInChildren<SpriteRenderer>();
        int index = Random.Range(0, spawnPoints.Length);//随机一个引用
        Instantiate(buffprefab, spawnPoints[index].gameObject.transform.position, Quaternion.identity, eventhings.AllHeroS_GameObject.transform);
    }


    /// <summary>
    /// Normal-mode wave: picks a wave size (the integer Range excludes meiboMaxCount), fills it,
    /// and reschedules itself only while budget remains and the monster cap is not reached.
    /// </summary>
    public IEnumerator toSHUAmonster()
    {
        thisboMonster = Random.Range(eventhings.meiboMinCount, eventhings.meiboMaxCount);
        ShuaMonsterForeach();
        yield return new WaitForSeconds(eventhings.makeMoninterval);
        if (thislevelMonsterNowHP > 0 && allMonster < eventhings.theMaxMonsters)
        {
            StartCoroutine(toSHUAmonster());
        }
    }

    public IEnumerator toSHUAmonsterEndless()
    {
        thisboMonster = UnityEngine.Random.Range(everEndless.meiboMinCount, everEndless.meiboMaxCount);
        // Integer division makes this a step bonus: with passEndlesslevelup 10 and
        // passEndlesslevelupMon 2, level 25 adds 25 / 10 * 2 = 4 monsters per wave.
        thisboMonster += gameEndlessLevel / everEndless.passEndlesslevelup * everEndless.passEndlesslevelupMon;

        ShuaMonsterEndlessForeach();
        yield return new WaitForSeconds(everEndless.makeMonintervalEndless);
        // No exit condition: waves keep coming every makeMonintervalEndless seconds for the life
        // of this component.
        StartCoroutine(toSHUAmonsterEndless());
    }

    /// <summary>
    /// Walks the spawn points, giving each a 1-in-randomMonRange chance, and stops at the wave
    /// size. If a pass falls short it recurses for another pass. The counter resets only when the
    /// wave is complete or spawning is blocked.
    /// </summary>
    private void ShuaMonsterForeach()
    {
        foreach (var item in posS)
        {
            if (thisboNowMonster >= thisboMonster)
            {
                break;
            }
            if (allMonster < eventhings.theMaxMonsters && thislevelMonsterNowHP > 0 && Random.Range(0, eventhings.randomMonRange) == 0)
            {
                // Each monster takes a slice of the level budget: with a max HP of 1000 and a
                // divisor of 8, the slice is 125. A slice of zero or less ends the pass.
                long hpShare = (long)Mathf.Round(thislevelMonsterMaxHP / Random.Range(eventhings.maxMonsterHP, eventhings.minMonsterHP));
                if (hpShare <= 0)
                {
                    break;
                }
                GameObject mon;
                // A 1-in-GetBigMonster chance picks Mon02 with id 2; otherwise Mon01 is used with
                // id 1.
                if (Random.Range(0, eventhings.GetBigMonster) == 0)
                {
                    mon = Instantiate(Mon02, item.gameObject.transform.position, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
                    mon.GetComponent<MonHP>().id = 2;
                    thisboNowMonster++;

                }
                else
                {
                    mon = Instantiate(Mon01, item.gameObject.transform.position, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
                    mon.GetComponent<MonHP>().id = 1;
                    thisboNowMonster++;
                }
                // When what remains is no more than MaxHP / maxMonsterHP, this monster absorbs the
                // whole remainder and the budget is emptied, which also stops the recursion below.
                if ((thislevelMonsterMaxHP / eventhings.maxMonsterHP) >= thislevelMonsterNowHP)
                {
                    mon.GetComponent<MonHP>().myHP = thislevelMonsterNowHP;
                    thislevelMonsterNowHP = 0;
                    break;
                }
                else
                {
                    if (thislevelMonsterMaxHP >= hpShare)
                    {
                        // Otherwise the slice is deducted and becomes both the current and the
                        // maximum HP of the monster.
                        thislevelMonsterNowHP -= hpShare;
                        mon.GetComponent<MonHP>().myHP = mon.GetComponent<MonHP>().MaxmyHP = hpShare;
                    }
                }
            }
        }
        if (thisboNowMonster < thisboMonster && allMonster < eventhings.theMaxMonsters && thislevelMonsterNowHP > 0)
        {
            ShuaMonsterForeach();
        }
        else
        {
            thisboNowMonster = 0;
        }
    }

    /// <summary>
    /// Endless variant with no HP budget. Monsters from MakeAmonster appear after their own delay,
    /// and the allMonster cap is checked only between passes.
    /// </summary>
    private void ShuaMonsterEndlessForeach()
    {
        foreach (var item in posS)
        {
            if (thisboNowMonster >= thisboMonster)
            {
                break;
            }
            if (Random.Range(0, eventhings.randomMonRange) == 0)
            {
                MakeAmonster(item);
                thisboNowMonster++;
            }
        }
        if (thisboNowMonster < thisboMonster && allMonster < everEndless.theMaxMonsters)
        {
            ShuaMonsterEndlessForeach();
        }
        else
        {
            thisboNowMonster = 0;
        }
    }

    /// <summary>
    /// Begins stage 1 of the staged extra batches 1.5 s after a level starts; HowMonsNow moves
    /// through stages 2 to 5.
    /// </summary>
    IEnumerator buguaiStart()
    {
        yield return new WaitForSeconds(1.5f);
        buguai = 1;
        ShuaMonsterEndlessForeach1060();
    }

    /// <summary>
    /// Draws the extra batch size for the current stage; a stage outside 1 to 5 keeps the previous
    /// buguaiMax.
    /// </summary>
    private void ShuaMonsterEndlessForeach1060()
    {
        switch (buguai)
        {
            case 1:
                buguaiMax = Random.Range(everEndless.meiboMinCount0, everEndless.meiboMaxCount0);
                break;
            case 2:
                buguaiMax = Random.Range(everEndless.meiboMinCount10, everEndless.meiboMaxCount10);
                break;
            case 3:
                buguaiMax = Random.Range(everEndless.meiboMinCount40, everEndless.meiboMaxCount40);
                break;
            case 4:
                buguaiMax = Random.Range(everEndless.meiboMinCount60, everEndless.meiboMaxCount60);
                break;
            case 5:
                buguaiMax = Random.Range(everEndless.meiboMinCount90, everEndless.meiboMaxCount90);
                break;
        }
        ShuaMonsterEndlessForeach1060_2();
    }

    /// <summary>
    /// Repeats passes over the spawn points until buguaiMax monsters are queued, with no monster
    /// cap check, then resets the counter for the next stage.
    /// </summary>
    private void ShuaMonsterEndlessForeach1060_2()
    {
        foreach (var item in posS)
        {
            if (buguaiNow >= buguaiMax)
            {
                break;
            }
            if (Random.Range(0, eventhings.randomMonRange) == 0)
            {
                MakeAmonster(item);
                buguaiNow++;
            }
        }
        if (buguaiNow < buguaiMax)
        {
            ShuaMonsterEndlessForeach1060_2();
        }
        else
        {
            buguaiNow = 0;
        }
    }


    /// <summary>
    /// Adds monHP to the running total and updates the fill ratio. Because the checks are else-if,
    /// it advances at most one stage per call. With MaxHP 1000, stage 2 and a total of 450,
    /// progress 0.45 starts stage 3, and stage 4 waits for a later call at 0.6 or more. The amount
    /// is then taken from the budget; an empty budget clears the stage and ends the level.
    /// </summary>
    public void HowMonsNow(long monHP)
    {
        myEXP = myEXP + monHP;
        // Multiplying by 1f forces float division, so the ratio is not truncated to 0.
        expbang.GetComponent<Image>().fillAmount = 1f * myEXP / (1f * thislevelMonsterMaxHP);
        float progress = expbang.GetComponent<Image>().fillAmount;
        if (buguai == 1 && progress >= 0.1f)
        {
            buguai = 2;
            ShuaMonsterEndlessForeach1060();
        }
        else if (buguai == 2 && progress >= 0.4f)
        {
            buguai = 3;
            ShuaMonsterEndlessForeach1060();
        }
        else if (buguai == 3 && progress >= 0.6f)
        {
            buguai = 4;
            ShuaMonsterEndlessForeach1060();
            
        }
        else if (buguai == 4 && progress >= 0.9f)
        {
            buguai = 5;
            ShuaMonsterEndlessForeach1060();
        }
        thislevelMonsterNowHP -= monHP;
        if (thislevelMonsterNowHP <= 0)
        {
            buguai = 0;
            thislevelMonsterNowHP = 0;
            Gamelevel();
        }
    }

    private void Gamelevel()
    {
        // Endless branch: advances and saves the level, then resets the budget and the bar for the
        // new level.
        if (isEndlessLevel)
        {
            // 无尽模式
            gameEndlessLevel++;
            expbang.GetComponent<Expbang>().ShowLevelText(gameEndlessLevel);
            SaveEndlessLevel(gameEndlessLevel);
            print("目前累计钻石" + councilDiamonds);
            myEXP = 0;
            thislevelMonsterMaxHP = thislevelMonsterNowHP = everEndless.LevelMonsterHP(gameEndlessLevel);
            expbang.GetComponent<Image>().fillAmount = 0;
            mytxt_controller = GetComponent<txt_controller>();


            // MonsterPosS must run before GetComponentsInChildren, which skips inactive objects,
            // so that posS holds only the newly enabled group.
            GetComponent<MakeMonArray>().MonsterPosS();
            posS = GetComponentsInChildren<SpriteRenderer>();
            StartCoroutine(buguaiStart());
        }
        else
        {
            // Normal branch acts only when no monsters are left.
            if (allMonster == 0)
            {
                gamelevel++;
                expbang.GetComponentInChildren<Text>().text = gamelevel + "";
                // The UI waits 0.12 s per hero, for example 0.6 s for five heroes, while each hero
                // is stopped and killed. The list is then cleared and every SpriteRenderer object
                // under AllotherS_GameObject is destroyed.
                Invoke("showlevelUI", 0.12f * eventhings.heroTranS.Count);
                for (int i = 0; i < eventhings.heroTranS.Count; i++)
                {
                    eventhings.heroTranS[i].gameObject.GetComponent<followPlayer>().stopmove = true;
                    eventhings.heroTranS[i].gameObject.GetComponent<Hero_controller>().heroDead();
                }
                eventhings.heroTranS.Clear();
                var renderers = eventhings.AllotherS_GameObject.GetComponentsInChildren<SpriteRenderer>();
                foreach (var item in renderers)
                {
                    Destroy(item.gameObject);
                }
                myEXP = 0;
                expbang.GetComponent<Image>().fillAmount = 0;
            }
        }
    }

    /// <summary>
    /// 保存无尽关卡
    /// </summary>
    /// <param name="EndLevel"></param>
    private void SaveEndlessLevel(int EndLevel)
    {
        // Progress is stored only at checkpoints of 10. With 20 saved, reaching 29 gives 2 vs 2
        // and shows only the level-up popup. Reaching 30 gives 3 > 2, stores 30 and shows the save
        // popup. LevelmakeEndless resumes from the stored checkpoint.
        int SaveLevel = PlayerPrefs.GetInt("无尽等级");
        if (EndLevel / 10 > SaveLevel / 10)
        {
            int roundedLevel = (EndLevel / 10) * 10;
            PlayerPrefs.SetInt("无尽等级", roundedLevel);
            Instantiate(levelSaveperfab, eventhings.UIshowGameobj.transform);
        }
        else
        {
            Instantiate(levelUPperfab, eventhings.UIshowGameobj.transform);
        }
    }

    /// <summary>
    /// Restores normal time speed, resets the fight camera zoom to 4.8 and hides the pass panel;
    /// Start registers this as the button listener.
    /// </summary>
    private void guoguanbutton()
    {
        Time.timeScale = 1;
        FightCamera._fightCamera.gameObject.GetComponent<Camera>().orthographicSize = 4.8f;
        guoguan.SetActive(false);
    }


    /// <summary>
    /// Stage of the extra batches: 0 means none, and 1 to 5 are set as progress crosses thresholds.
    /// buguaiNow counts queued monsters toward buguaiMax.
    /// </summary>
    private int buguai;
    private int buguaiNow;
    private int buguaiMax;

    /// <summary>
    /// Builds a pool in which each monster type appears once per unit of weight, then picks
    /// uniformly, so each type's odds are its weight over the total. Type 1 loses xiaolvless per
    /// level down to a floor, type 2 is clamped to a range, and types 3 and 4 are fixed. With
    /// xiaolv 60, xiaolvless 0.5 and level 20, type 1 gets 60 - 10 = 50 entries. At least one
    /// weight must be positive for the pick to find an entry.
    /// </summary>
    private void MakeAmonster(SpriteRenderer pos)
    {
        List<int> weightedPool = new List<int>();
        for (int i = 1; i < 5; i++)
        {
            switch (i)
            {
                case 1:
                    {
                        int weight = everEndless.xiaolv - (int)Math.Round(everEndless.xiaolvless * gameEndlessLevel);
                        if (weight < everEndless.xiaolvminimum)
                        {
                            weight = everEndless.xiaolvminimum;
                        }
                        while (weight > 0)
                        {
                            weightedPool.Add(i);
                            weight--;
                        }
                    }
                    break;
                case 2:
                    {
                        int weight = everEndless.xiaolan - (int)Math.Round(everEndless.xiaolanless * gameEndlessLevel);
                        if (weight < everEndless.xiaolanminimum)
                        {
                            weight = everEndless.xiaolanminimum;
                        }
                        else if (weight > everEndless.xiaolanmaxmum)
                        {
                            weight = everEndless.xiaolanmaxmum;
                        }
                        while (weight > 0)
                        {
                            weightedPool.Add(i);
                            weight--;
                        }
                    }
                    break;
                case 3:
                    {
                        int weight = everEndless.xiaozi;
                        while (weight > 0)
                        {
                            weightedPool.Add(i);
                            weight--;
                        }
                    }
                    break;
                case 4:
                    {
                        int weight = everEndless.daxishou;
                        while (weight > 0)
                        {
                            weightedPool.Add(i);
                            weight--;
                        }
                    }
                    break;
            }
        }
        int pick = UnityEngine.Random.Range(0, weightedPool.Count);
        int ID = 0;
        GameObject randommon = null;
        int randomMonster = weightedPool[pick];
        switch (randomMonster)
        {
            case 1:
                randommon = Mon01;
                ID = 2;
                break;
            case 2:
                randommon = Mon02;
                ID = 1;
                break;
            case 3:
                randommon = Mon03;
                ID = 3;
                break;
            case 4:
                randommon = Mon04;
                ID = 4;
                break;
            default:
                Debug.LogError(gameObject + "关卡刷怪出错了");
                ID = 1;
                break;
        }
        // Each monster appears after its own 0.01 to 2.01 s delay, so a batch is staggered.
        float delay = UnityEngine.Random.Range(0.01f, 2.01f);
        StartCoroutine(RandomMonTime(randommon, delay, ID, pos));
    }


    /// <summary>
    /// Spawns the chosen prefab. One that lands within 0.8 units of the player is removed at once
    /// and allMonster is decremented; otherwise a red-tinted marker is placed at the point.
    /// </summary>
    IEnumerator RandomMonTime(GameObject whtchMon, float delay, int iD, SpriteRenderer pos)
    {
        yield return new WaitForSeconds(delay);
        var monster = Instantiate(whtchMon, pos.gameObject.transform.position, Quaternion.identity, eventhings.AllmonsterS_GameObject.transform);
        monster.GetComponent<MonHP>().id = iD;
        if (Vector2.Distance(monster.transform.position, eventhings.playerPos) <= 0.8f)
        {
            allMonster--;
            Destroy(monster);
        }
        else
        {
            var tiShiTu = Instantiate(spine10_02, pos.gameObject.transform.position, Quaternion.identity, eventhings.AllotherS_GameObject.transform);
            tiShiTu.GetComponent<MeshRenderer>().material.color = Color.red;
        }
    }
}
