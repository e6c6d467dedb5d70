/*
 * Drives two timed gifts and a daily sign-in streak, all kept in PlayerPrefs. An integer stage key
 * moves from 0 to 4: 0 is a ten-minute countdown, 1 means the gold gift can be claimed, 2 is a
 * 24-hour countdown, 3 means the hero gift can be claimed, and 4 means both are taken. Awake wires
 * the buttons. Start seeds the default timer values before TestTimeToGetGift rebuilds the panels
 * for the saved stage. The countdown coroutines restart themselves once per second until they move
 * the stage on. The sign-in part compares the saved sign date with today and clears the streak
 * when it lapses.
 */
using CoffeeBean;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewGift : MonoBehaviour {

    public Text mytimeText;
    public GameObject linGold;
    public Button getGoldbutton;
    public Text mytimeHeroText;
    public GameObject linHeroT;
    public Button getHeroTbutton;

    public static NewGift _newGift;
    public GameObject getSpine;
    public GameObject getSpineCoin;

    public Button notime01;
    public Button notime02;

    private void Awake()
    {
        if (_newGift == null)
            _newGift = this;
        else
            Destroy(this);
        getGoldbutton.onClick.AddListener(GetGold_button);
        getHeroTbutton.onClick.AddListener(GetHeroT_button);
        // Both "no time" buttons share one handler, and it only flashes the NoCoin popup.
        notime01.onClick.AddListener(NotimeButton);
        notime02.onClick.AddListener(NotimeButton);
    }

    private void NotimeButton()
    {
        NoCoin._noCoin.ShowMeNoTime();
    }

    private void GetHeroT_button()
    {
        // Stage 4 means both gifts are taken, so on later starts TestTimeToGetGift just hides both
        // panels.
        PlayerPrefs.SetInt("测试礼物", 4);
        UIstat._uIstat.buttonAll();
        PlayerPrefs.SetInt("红有", 1);
        getHeroTbutton.gameObject.SetActive(false);
        StartCoroutine(ToSpine());
    }

    private IEnumerator ToSpine()
    {
        getSpine.GetComponent<Spine.Unity.SkeletonGraphic>().enabled = true;
        yield return new WaitForSeconds(1f);
        linGold.SetActive(false);
        linHeroT.SetActive(false);

    }
    private IEnumerator ToSpineCoin()
    {
        getSpineCoin.GetComponent<Spine.Unity.SkeletonGraphic>().enabled = true;
        yield return new WaitForSeconds(1f);
        linGold.SetActive(false);
        linHeroT.SetActive(true);
        // The 24-hour countdown starts from whatever minute value is stored, which Start seeds at
        // 1440 on a first run.
        StartCoroutine(daojishi24());

    }

    private void GetGold_button()
    {
        // A missing coin key reads as 0, so the first claim stores 3000.
        PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") + 3000);

        UIstat._uIstat.ShowCoinVitalityTxtvitality();


        PlayerPrefs.SetInt("测试礼物", 2);
        StartCoroutine(ToSpineCoin());
    }

    private int signNum;
    private DateTime today;

    //获得当前签到天数
    public int GetSignNum()
    {
        if (PlayerPrefs.HasKey("signNum"))
            return PlayerPrefs.GetInt("signNum");
        else
            return 0;
    }

    private DateTime signData;
    public Text text_Getcoin;
    void Start () {
        // Timers are kept as minutes in floats: 10 for the first gift and 1440 for the second.
        // They are seeded before TestTimeToGetGift so a countdown never starts from an unset key.
        if (!PlayerPrefs.HasKey("十分钟")) PlayerPrefs.SetFloat("十分钟", 10);
        if (!PlayerPrefs.HasKey("24小时")) PlayerPrefs.SetFloat("24小时", 1440);
        if (!PlayerPrefs.HasKey("测试礼物")) PlayerPrefs.SetInt("测试礼物", 0);
        TestTimeToGetGift();
        today = System.DateTime.Now;
        signNum = GetSignNum();
        // With no saved date this parses DateTime.MinValue, which is never the same day as today,
        // so the streak check below runs.
        signData = System.DateTime.Parse(GetSignData());
        if (IsOneDay(signData, today))
        {
            return;
        }
        else
        {
            if(NeedClean())
            {
                PlayerPrefs.DeleteKey("signNum");
                PlayerPrefs.DeleteKey("signData");
            }
        }
        // Read again because NeedClean may have deleted the key, which makes the count 0.
        signNum = GetSignNum();
    }

    public void TestTimeToGetGift()
    {
        if (PlayerPrefs.GetInt("测试礼物") == 0)
        {
            linGold.SetActive(true);
            linHeroT.SetActive(false);
            mytimeText.gameObject.SetActive(true);
            getGoldbutton.gameObject.SetActive(false);
            // Offline time is subtracted as is from the remaining minutes. If that brings the
            // value to 0 or below, the first coroutine pass clamps it to 0 and moves the stage to
            // 1.
            PlayerPrefs.SetFloat("十分钟", PlayerPrefs.GetFloat("十分钟") - (float)ZalviniaSystem.offineTime);
            StartCoroutine(daojishi1000());

        }
        else if (PlayerPrefs.GetInt("测试礼物") == 1)
        {
            getGoldbutton.gameObject.SetActive(true);
            mytimeText.gameObject.SetActive(false);

        }
        else if (PlayerPrefs.GetInt("测试礼物") == 2)
        {
            linGold.SetActive(false);
            linHeroT.SetActive(true);
            PlayerPrefs.SetFloat("24小时", PlayerPrefs.GetFloat("24小时") - (float)ZalviniaSystem.offineTime);
            StartCoroutine(daojishi24());


        }
        else if (PlayerPrefs.GetInt("测试礼物") == 3)
        {
            linGold.SetActive(false);
            linHeroT.SetActive(true);
            getHeroTbutton.gameObject.SetActive(true);
            mytimeHeroText.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("测试礼物") == 4)
        {
            linGold.SetActive(false);
            linHeroT.SetActive(false);
        }
    }

    


    /// <summary>
    /// Each pass waits 0.5 s twice and takes 1/60 of a minute off the stored value, so the value
    /// drops by one second per real second. The coroutine restarts itself until the value reaches
    /// 0.
    /// </summary>
    private IEnumerator daojishi24()
    {
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetFloat("24小时", PlayerPrefs.GetFloat("24小时") - 1.0f / 60);
        if (PlayerPrefs.GetFloat("24小时") <= 0)
        {
            PlayerPrefs.SetFloat("24小时", 0);
            getHeroTbutton.gameObject.SetActive(true);
        }
        string secondsText;
        // Seconds come from the fractional minute times 60, with a leading 0 added when they are
        // under 10. For 90.5 stored minutes the label reads 1:30:30.
        if ((PlayerPrefs.GetFloat("24小时") - (int)PlayerPrefs.GetFloat("24小时")) * 60 < 10)
        {
            secondsText = "0" + ((PlayerPrefs.GetFloat("24小时") - (int)PlayerPrefs.GetFloat("24小时")) * 60).ToString().Substring(0, 1);
        }
        else
        {
            secondsText = ((PlayerPrefs.GetFloat("24小时") - (int)PlayerPrefs.GetFloat("24小时")) * 60).ToString().Substring(0, 2);
        }
        mytimeHeroText.text = ((int)PlayerPrefs.GetFloat("24小时") / 60) + ":" + ((int)PlayerPrefs.GetFloat("24小时")) % 60 + ":" + secondsText;
        yield return new WaitForSeconds(0.5f);
        if (PlayerPrefs.GetFloat("24小时") > 0)
        {
            StartCoroutine(daojishi24());
        }
        else
        {
            // Reaching zero moves the stage to 3, so the hero claim button also shows after a
            // restart.
            PlayerPrefs.SetInt("测试礼物", 3);
            getHeroTbutton.gameObject.SetActive(true);
            mytimeHeroText.gameObject.SetActive(false);
        }
    }
    private IEnumerator daojishi1000()
    {
        yield return new WaitForSeconds(0.5f);
        PlayerPrefs.SetFloat("十分钟", PlayerPrefs.GetFloat("十分钟") - 1.0f / 60);
        if (PlayerPrefs.GetFloat("十分钟") <= 0)
        {
            PlayerPrefs.SetFloat("十分钟", 0);
            getGoldbutton.gameObject.SetActive(true);
        }
        // The minute value is handed to ZalviniaSystem as a string for formatting.
        mytimeText.text = ZalviniaSystem.ChangeStrToTime(PlayerPrefs.GetFloat("十分钟").ToString());
        yield return new WaitForSeconds(0.5f);
        if (PlayerPrefs.GetFloat("十分钟") > 0)
        {
            StartCoroutine(daojishi1000());
        }
        else
        {
            PlayerPrefs.SetInt("测试礼物", 1);
            getGoldbutton.gameObject.SetActive(true);
            mytimeText.gameObject.SetActive(false);
        }
    }

    #region 按钮调用方法

    public void OnBtnGetRewordClick()
    {
            // Each claim adds one to the streak and records today as the last sign date. The label
            // shows three coins per streak day, so a third claim reads "Get 9 coins".
            signNum++;
            signData = today;
            SetSignData(signData);
            SetSignNum(signNum);
        text_Getcoin.transform.GetChild(0).GetComponent<Text>().text = "Get " + (signNum * 3).ToString() + " coins";
        text_Getcoin.gameObject.SetActive(true);
        text_Getcoin.transform.GetChild(0).transform.localScale = new Vector3(1, 1, 1);
        // The label hides itself after one second.
        StartCoroutine(BugDisplay.DelayTime(1f, () => text_Getcoin.gameObject.SetActive(false)));
    }
    #endregion

    #region 检查是否跨天方法

    //检查相邻签到是否是同一天
    private bool IsOneDay(DateTime t1, DateTime t2)
    {
        // Only the calendar date is compared, so any two times on the same day match.
        return t1.Year == t2.Year && t1.Month == t2.Month && t1.Day == t2.Day;
    }

    //检查当前是否需要清空数据（连续签到会中断时）
    private bool NeedClean()
    {
        //计算相差天数
        TimeSpan currentSpan = new TimeSpan(today.Date.Ticks);
        TimeSpan signSpan = new TimeSpan(signData.Date.Ticks);
        // Duration makes the gap absolute, and Days counts whole days between the two midnights. A
        // sign on Monday checked on Tuesday gives 1 and keeps the streak, while Wednesday gives 2
        // and clears it.
        TimeSpan duration = currentSpan.Subtract(signSpan).Duration();
        //更新签到数据
        signNum = GetSignNum();
        //当前签到数>=7时重启签到 或 间隔时间大于1天时重启
        if (signNum >= 7 || duration.Days > 1)
            return true;
        else
            return false;
    }

    #endregion

    #region 签到数据更新方法

    //保存签到次数更新
    public void SetSignNum(int num)
    {
        PlayerPrefs.SetInt("signNum", num);
    }

    //签到时间存取

    //获取签到时间
    public string GetSignData()
    {
        if (PlayerPrefs.HasKey("signData"))
            return PlayerPrefs.GetString("signData");
        else
            return DateTime.MinValue.ToString();
    }

    //保存签到时间
    public void SetSignData(DateTime data)
    {
        // Stored as DateTime.ToString text, which Start turns back into a date with
        // DateTime.Parse.
        PlayerPrefs.SetString("signData", data.ToString());
    }
    #endregion
}
