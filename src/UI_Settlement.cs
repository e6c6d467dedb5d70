/*
 * Drives the level-complete panel. Start works on the level just finished (Level minus 1, because
 * UiMainNormal.PassLevel increments Level before creating this panel) and credits its gold and
 * diamonds to MoneyController at once. It then finds the levels holding the previous and next
 * prizes to size a progress bar. A coroutine animates the bar, drops the finished level's prize if
 * it has one, and only afterwards wires the pass button. Pressing that button plays coin effects,
 * rolls the money counters and starts the next level before destroying the panel.
 */
using System.Collections;
using System.Collections.Generic;
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class UI_Settlement : MonoBehaviour
{
    public GameObject liziStar;
    public GameObject lizidiamond;
    public RectTransform midpos;
    public Button passLevel;
    public Text gold;
    public Text diamond;
    public GameObject goldGOB;
    public GameObject diamondGOB;
    public Text giftNameText;
    public Text percentageText;
    public RectTransform giftJinduTiao;
    public Image ShowImage;
    public GameObject boxSpine;
    int nowlevel;          //当前关卡
    Levelcheckpoint levelstate;
    bool imEnd;
    void Start()               //通关页面的奖励数字表现与奖品
    {
        nowlevel = NormalGameLevel._NormalGameLevel.Level - 1;
        levelstate = txt_controller.GetLevelcheckpoint(nowlevel);
        GetgoldAndDiamond();
        GetDifference();
    }
    void GoShowGift(int heroID)
    {
        ShowImage.gameObject.SetActive(true);
        RoleUnlockData roleUnlockData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(heroID);
        ShowImage.sprite = Resources.Load<Sprite>("textures/lucky/" + roleUnlockData.icon);
        ShowImage.SetNativeSize();
        ShowImage.rectTransform.localScale = new Vector2(1.6f, 1.6f);   //人物就是1.6倍

    }
    void GetDifference()                                                //获取奖品信息，进度条计算 或奖品宝箱动画处理
    {
        int nextGift = levelstate.jiangli;                            //目前奖品
        int nextPrizeLevel = nowlevel;                                    //当前关卡
        // The search starts from the finished level itself, so when that level carries a prize it
        // is the next prize and the bar fills to 100%.
        while (nextGift == 0)          //找下一个奖励
        {
            nextPrizeLevel++;
            nextGift = txt_controller.GetLevelcheckpoint(nextPrizeLevel).jiangli;
        }
        giftNameText.text = txt_controller.GetRewardputong(nextGift)[0].miaoshu;         //下个奖品名字
        // Reward ids below 2000 are characters and show the hero icon, and ids 2001 and 4001 show
        // the box animation. Any other id shows only the name.
        if (txt_controller.GetRewardputong(nextGift)[0].id < 2000)                        //下个奖品是小人
        {
            GoShowGift(txt_controller.GetRewardputong(nextGift)[0].heroID);
        }
        else if (txt_controller.GetRewardputong(nextGift)[0].id == 2001 | txt_controller.GetRewardputong(nextGift)[0].id == 4001)   //下个奖品是箱子
        {
            boxSpine.SetActive(true);
        }

        int lastGift = levelstate.jiangli;   //上一个奖品
        int lastPrizeLevel = nowlevel;         //这个的上一个关卡
        // Walks backward to the last level that gave a prize. Reaching 0 forces lastGift to 1,
        // which ends the loop, so level 0 counts as the start of the strip.
        do
        {
            if (lastPrizeLevel > 1)
            {
                lastPrizeLevel--;
                lastGift = txt_controller.GetLevelcheckpoint(lastPrizeLevel).jiangli;
            }
            else if (lastPrizeLevel == 1)
            {
                lastGift = txt_controller.GetLevelcheckpoint(lastPrizeLevel).jiangli;
                lastPrizeLevel--;
            }
            else if (lastPrizeLevel == 0)
            {
                lastGift = 1;
            }

        } while (lastGift == 0);

        float dangqianweizhi;
        if (nowlevel == lastPrizeLevel)   //当前关卡拿奖品了
        {
            dangqianweizhi = 0;
        }
        else
        {
            // Worked example: previous prize at level 5, finished level 7 and next prize at 10
            // give a start of (6-5)/5 = 0.2 and, below, a target of (7-5)/5 = 0.4. If level 10
            // itself was just finished, the bar goes from 0.8 to 1.0.
            dangqianweizhi = ((nowlevel - 1) - lastPrizeLevel) / ((nextPrizeLevel - lastPrizeLevel) + 0f);
        }

        // The + 0f and - 0f force float division; integer division would turn 0.4 into 0.
        float gotoweizhi = (nowlevel - 0f - lastPrizeLevel) / ((nextPrizeLevel - lastPrizeLevel) + 0f);

        giftJinduTiao.localScale = new Vector2(dangqianweizhi, 1f);

        StartCoroutine(JinduAnimADD(dangqianweizhi, gotoweizhi));
    }
    IEnumerator JinduAnimADD(float dangqianweizhi, float gotoweizhi)
    {
        // This is the step size for 50 equal increments. The loop runs 55 times, so the bar
        // reaches the target after about 50 steps and the clamp holds it there for the rest.
        float needTime = (gotoweizhi - dangqianweizhi) / 50f;         //需要时间,50次动画播放结束
        percentageText.text = ((int)(dangqianweizhi * 100)).ToString() + "%";
        // WaitForSeconds uses scaled time, so this delay and the steps halt while Time.timeScale
        // is 0.
        yield return new WaitForSeconds(1.5f);                       //等待开始播放
        for (int i = 55; i > 0; i--)
        {
            dangqianweizhi += needTime;
            if (dangqianweizhi >= gotoweizhi)                    //数据保护
            {
                dangqianweizhi = gotoweizhi;
            }
            giftJinduTiao.localScale = new Vector2(dangqianweizhi, 1f);
            yield return new WaitForSeconds(0.01f);
            // The percentage is truncated, not rounded: 0.399 shows as 39%.
            int percent = (int)(dangqianweizhi * 100);
            percentageText.text = percent.ToString() + "%";
        }

        // Uses the finished level's raw reward value. A value from 1 to 1999 spawns a character
        // drop, while 2001 or 4001 opens the box and spawns a reward 0.2 seconds later.
        if (levelstate.jiangli > 0 & levelstate.jiangli < 2000)            //掉小人
        {
            Instantiate(Resources.Load<GameObject>("Prefab/Snack/RewardBug"), UiMainNormal._uiMain.transform).GetComponent<RewardBugController>().Init(levelstate.jiangli);
        }
        else if (levelstate.jiangli == 2001 | levelstate.jiangli == 4001)  //掉箱子
        {
            boxSpine.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "open", false, 0);
            yield return new WaitForSeconds(0.2f);
            Instantiate(Resources.Load<GameObject>("Prefab/Snack/RewardMore"), UiMainNormal._uiMain.transform).GetComponent<RewardMoreController>().Init(levelstate.jiangli);
        }
        // Registered only after the animation and drop, so presses earlier in the sequence do
        // nothing.
        passLevel.onClick.AddListener(OnPassLevel);
    }
    void GetgoldAndDiamond()                                                 //表现金币与钻石数值
    {
        // With no diamonds, the gold readout moves to the centre slot and the diamond readout is
        // hidden.
        if (levelstate.diamond == 0)
        {
            goldGOB.GetComponent<RectTransform>().position = midpos.position;
            gold.text = levelstate.gold.ToString();
            diamondGOB.SetActive(false);
            // Totals are credited here during Start; the displayed counters only catch up when
            // Desme calls GunGold and GunDiam.
            MoneyController.AllGold += levelstate.gold;
        }
        else if (levelstate.diamond != 0)
        {
            gold.text = levelstate.gold.ToString();
            diamond.text = levelstate.diamond.ToString();
            MoneyController.AllGold += levelstate.gold;
            MoneyController.AllDiamonds += levelstate.diamond;
        }
        else
        {
            Debug.LogError("GetLevelcheckpoint,type类型错误");
        }
    }
    void OnPassLevel()
    {
        // imEnd stops a second press from replaying the effects and starting another Desme.
        if (imEnd)
        {
            return;
        }
        // These hierarchy paths depend on the instantiated panels keeping Unity's "(Clone)" suffix
        // in their names.
        string panelPath = "Canvas-UIMain/Settlement-image(Clone)/jiedian2_money/";
        VFXUtil.PlayStar(panelPath + "Gold_Image_txt", "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image", 1f, 6.3f);

        if (levelstate.diamond != 0)
        {
            VFXUtil.PlayJewel(panelPath + "Diamonds_Image_txt", "Canvas-UIMain/Gold&Diamonds(Clone)/Diamonds-Image/Image", 1f, 6.3f);
        }

        UiMainNormal._uiMain.UI_level_Image.GetComponent<Uistat_levelNormal>().ShowEndAnim();
        imEnd = true;
        GetComponent<Animator>().SetTrigger("EndButton");
        passLevel.gameObject.SetActive(false);
        StartCoroutine(Desme());
    }
    IEnumerator Desme()                                                // 更新收益数字
    {
        // The counters roll 0.5 seconds after the press, and the next level starts 1 second after
        // that.
        yield return new WaitForSeconds(0.5f);
        GoldDiamondShowUI._me.GunGold();
        if (levelstate.diamond != 0)
        {
            GoldDiamondShowUI._me.GunDiam();
        }
        yield return new WaitForSeconds(1f);
        UiMainNormal._uiMain.StartNextLevel();
        Destroy(gameObject);
    }
}
