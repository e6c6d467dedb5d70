/*
 * Sets up per-install game state at startup. It turns off multi-touch, checks the running app
 * version against a downloaded version list, starts analytics on Android with this build's
 * channel, seeds missing PlayerPrefs keys, counts launches, clamps stored stamina and sends a
 * one-time next-day-return event. Stamina regeneration shares waitTimeToVitality between the
 * ONlineTime saving coroutine and the TimeOnline catch-up calculation, and both use the same
 * PlayerPrefs entries. It also holds static helpers for abbreviating large numbers and for turning
 * decimal hours into clock text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ZalviniaSystem : MonoBehaviour
{
    public Text myVitalityText;
    /// <summary>
    /// Stamina cap: a fresh install starts with this much, and any loaded value above it is cut
    /// down to it in Awake.
    /// </summary>
    public int maxVitality = 5;
    internal static double offineTime;
    /// <summary>
    /// Countdown toward the next stamina point, in the same units as getVitalityTime. Awake
    /// restores it from PlayerPrefs when stamina is below max, ONlineTime saves it and TimeOnline
    /// recomputes it.
    /// </summary>
    internal static double waitTimeToVitality;
    /// <summary>
    /// Minutes per regenerated stamina point; TimeOnline divides the elapsed minutes by this value.
    /// </summary>
    public static float getVitalityTime = 10f;

    public static int deadTimeToTesurrection = 6;

    public static int playerStartID = 1;

    private readonly string url = "http://version.example/BzzzVersion.txt";

    //tap
    public static readonly string taptapURL = "https://www.taptap.com/app/201970";
    public static readonly string kuaibaoURL = "https://www.3839.com/a/127638.htm";
    public static readonly string leleURL = "https://www.3839.com/a/127638.htm";
    //不同渠道,请修改此渠道号.已工其他渠道  1为taptap 2为Kuaibao 3为乐乐
    public static readonly int Channel = 1;

    void Awake()
    {
        //防止多点触控闪退
        Input.multiTouchEnabled = false;
        // StartCoroutine runs GetRequest up to its first yield straight away, so IsUpdateUser
        // executes here, before analytics start. If the stored version differs, it needs
        // UiMainNormal._uiMain to be assigned by this point.
        StartCoroutine(GetRequest(Application.version));
        // 初始化友盟统计,需要配置好参数
        if (Application.platform == RuntimePlatform.Android)
        {
            // Channel only selects the channel label reported to analytics; any value other than 1
            // to 3 registers under an error label.
            switch (Channel)
            {
                case 1:
                    Umeng.Analytics.StartWithAppKeyAndChannelId(@"YOUR_UMENG_APPKEY", "TapTap"); break;
                case 2:
                    Umeng.Analytics.StartWithAppKeyAndChannelId(@"YOUR_UMENG_APPKEY", "好游快爆"); break;
                case 3:
                    Umeng.Analytics.StartWithAppKeyAndChannelId(@"YOUR_UMENG_APPKEY", "乐乐盒子"); break;
                default:
                    Umeng.Analytics.StartWithAppKeyAndChannelId(@"YOUR_UMENG_APPKEY", "代码错误"); break;
            }






            Umeng.GA.ProfileSignIn("Hello YouMeng");
        }

        // A missing play-count key marks a fresh install. Only then is stamina seeded at
        // maxVitality, both revive counters cleared and the first-launch time stamped for GetCIliu
        // to compare against.
        if (!PlayerPrefs.HasKey("游戏次数"))
        {
            PlayerPrefs.SetInt("游戏次数", 0);
            PlayerPrefs.SetInt("体力", maxVitality);
            PlayerPrefs.SetInt("单局复活", 0);
            PlayerPrefs.SetInt("最大复活", 0);
            // 空值时记居上一次游戏进入时间
            PlayerPrefs.SetString("次留时间", System.DateTime.Now.ToString());
            print(PlayerPrefs.GetString("次留时间"));
        }
        // Incremented on every launch, so a fresh install reads 1 after this line.
        PlayerPrefs.SetInt("游戏次数", PlayerPrefs.GetInt("游戏次数") + 1);

        if (!PlayerPrefs.HasKey("无尽等级"))
        {
            PlayerPrefs.SetInt("无尽等级", 1);
        }
        if (!PlayerPrefs.HasKey("普通过关"))
        {
            PlayerPrefs.SetInt("普通过关", 1);
        }
        if (!PlayerPrefs.HasKey("新金币"))
        {
            PlayerPrefs.SetInt("新金币", 0);
        }
        if (!PlayerPrefs.HasKey("新钻石"))
        {
            PlayerPrefs.SetInt("新钻石", 0);
        }

        // Stamina is clamped to the range 0 to maxVitality. The saved countdown is reloaded into
        // waitTimeToVitality only when stamina is below max.
        if (PlayerPrefs.GetInt("体力") < 0)
        {
            PlayerPrefs.SetInt("体力", 0);
        }
        if (PlayerPrefs.GetInt("体力") < maxVitality)
        {
            waitTimeToVitality = PlayerPrefs.GetFloat("退出时倒计时");
        }
        else
        {
            PlayerPrefs.SetInt("体力", maxVitality);

        }
        GetCIliu();
    }
    /// <summary>
    /// Suffix thresholds for ShortFormat: trillion, billion, million and thousand.
    /// </summary>
    const long t = 1000000000000;
    const long b = 1000000000;
    const long m = 1000000;
    const long k = 1000;

    //次留更新次数 当成Int读写  0保存默认值 1更新为1  其他情况则为次留
    public int CiLi_UPDATE
    {
        // Writes 0 first when the key is missing, so a fresh install reads 0 and later comparisons
        // never see an absent key.
        get
        {
            if (!PlayerPrefs.HasKey("次留上传次数"))
            {
                PlayerPrefs.SetInt("次留上传次数", 0);
            }

            return (PlayerPrefs.GetInt("次留上传次数"));
        }
        set
        {
            if (!PlayerPrefs.HasKey("次留上传次数"))
            {
                PlayerPrefs.SetInt("次留上传次数", 0);

            }
            PlayerPrefs.SetInt("次留上传次数", value);

        }
    }
    private void GetCIliu()
    {
        // Only the first-launch stamp is compared, because nothing else in the shown code rewrites
        // that key. The event fires when the app opens on the calendar day after that stamp within
        // the same month, e.g. stamp on the 14th and today the 15th.
        if (PlayerPrefs.HasKey("次留时间"))
        {
            System.DateTime today = System.DateTime.Now;

            System.DateTime quitToday = System.DateTime.Parse(PlayerPrefs.GetString("次留时间"));
            if (quitToday.Month != today.Month)
            {
                return;
            }
            if (today.Day - quitToday.Day != 1)
            {
                return;
            }
            else
            {
                // The non-short-circuit & evaluates CiLi_UPDATE on every platform, so its getter
                // creates the key even off Android. Once the count reaches 1, the event is not
                // sent again.
                if (Application.platform == RuntimePlatform.Android & CiLi_UPDATE < 1)
                {
                    // 反馈到后台管理
                    Umeng.Analytics.Event(@"ciliu_001", "我次留了");
                    CiLi_UPDATE = 1 + CiLi_UPDATE;
                }

            }
        }
    }
    /// <summary>
    /// Every second saves the current time and the countdown, so TimeOnline can later measure the
    /// time away. Each pass starts a fresh copy of itself, which keeps the loop running while the
    /// object stays active.
    /// </summary>
    IEnumerator ONlineTime()
    {
        yield return new WaitForSeconds(1);
        string now = System.DateTime.Now.ToString();
        //记录运行时间
        PlayerPrefs.SetString("lastTime", now);
        //记录退出秒数
        PlayerPrefs.SetFloat("退出时倒计时", (float)waitTimeToVitality);
        StartCoroutine(ONlineTime());
    }


    /// <summary>
    /// Returns the minutes since the saved lastTime, or 0 when none is saved. When stamina is below
    /// max, it also credits stamina for that time and resets the countdown.
    /// </summary>
    private double TimeOnline()
    {
        System.DateTime now = System.DateTime.Now;

        string lastTime = PlayerPrefs.GetString("lastTime");
        double minuts = 0;
        if (lastTime != "")
        {
            DateTime startTime = Convert.ToDateTime(lastTime);
            DateTime endTime = now;


            TimeSpan startMinuteTimeSpan = new TimeSpan(startTime.Ticks);
            TimeSpan endMinuteTimeSpan = new TimeSpan(endTime.Ticks);
            minuts = endMinuteTimeSpan.Subtract(startMinuteTimeSpan).TotalMinutes;//获取总分钟数
        }
        double countdown = 0;
        if (PlayerPrefs.GetInt("体力") < maxVitality)
        {
            // One point is already partly counted down by the saved countdown, so intervalsLeft is the number
            // of full intervals left. Example: stamina 2 of 5, countdown 4, interval 10 gives
            // nextH 4 + 2×10 = 24 minutes to a full refill.
            int intervalsLeft = maxVitality - PlayerPrefs.GetInt("体力") - 1;
            float nextH = PlayerPrefs.GetFloat("退出时倒计时") + intervalsLeft * getVitalityTime;
            // With interval 10, stamina 2 of 5 and nextH 24: 30 minutes away refills stamina to 5.
            // 15 minutes adds 15/10 = 1 point for 3 and keeps 5 as the countdown. 7 minutes adds
            // nothing and keeps 7 as the countdown.
            if (minuts >= nextH)
            {
                PlayerPrefs.SetInt("体力", maxVitality);
            }
            else if (minuts < nextH && minuts > getVitalityTime)
            {
                int newVitality = (int)(minuts / getVitalityTime) + PlayerPrefs.GetInt("体力");
                PlayerPrefs.SetInt("体力", newVitality);

                countdown = minuts % getVitalityTime;
            }
            else
            {
                countdown = minuts;
            }
            waitTimeToVitality = countdown;
        }





        return minuts;
    }

    /// <summary>
    /// 转换为简写格式
    /// </summary>
    /// <param name="num">数字</param>
    /// <returns>简写结果</returns>
    public static string ShortFormat(long num)
    {
        string str = "";
        // Picks the largest suffix the value reaches and floors to one decimal. For 1,234,567 the
        // scaled value is 12.34567, floored to 12, then divided to 1.2, giving "1.2M". Values
        // under 1000, negatives included, print as whole numbers.
        if (num >= t)
        {
            str = (Mathf.Floor((float)num / t * 10) / 10) + "T"; //保留一位小数
        }
        else if (num >= b)
        {
            str = (Mathf.Floor((float)num / b * 10) / 10) + "B"; //保留一位小数
        }
        else if (num >= m)
        {
            str = (Mathf.Floor((float)num / m * 10) / 10) + "M"; //保留一位小数
        }
        else if (num >= k)
        {
            str = (Mathf.Floor((float)num / k * 10) / 10) + "K"; //保留一位小数
        }
        else
        {
            str = Mathf.Floor(num) + "";
        }

        return str;
    }
    /// <summary>
    /// A string with no dot, such as "3", becomes "3:00". A trailing dot, as in "2.", splits into
    /// an empty fraction that becomes "00". Only the text before the first and second dots is used.
    /// </summary>
    public static string ChangeStrToTime(string decimaTime)
    {
        string time;
        //时间为带小数的
        if (decimaTime.Contains("."))
        {
            string[] parts = decimaTime.Split('.');
            string wholePart = parts[0];
            string fractionPart = parts[1];
            //未读秒数 小数位截取
            if (string.IsNullOrWhiteSpace(fractionPart))
            {
                fractionPart = "00";
            }
            else
            {
                // The fraction is read as hours-to-minutes: "2.5" becomes 0.5×60/100 = 0.3, and
                // the padding then slices out "30", giving "2:30"; a zero fraction pads to "00".
                fractionPart = (double.Parse("0." + fractionPart) * 60 / 100 + "000").Substring(2, 2);
            }
            time = wholePart + ":" + fractionPart;
        }
        //正常的
        else
        {
            time = decimaTime + ":00";
        }

        return time;
    }
    public IEnumerator GetRequest(string version)
    {
        IsUpdateUser();

        // The using block disposes the request after the response has been handled.
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            yield return webRequest.SendWebRequest();
            // 查看是否有网络错误
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.Log("网络连接失败");
                Debug.LogError(webRequest.error + "\n" + webRequest.downloadHandler.text);
            }
            else
            {
                Debug.Log("网络连接正常");
                // The downloaded text is loaded into txt_controller before the lookup. A running
                // version missing from it yields null, which leaves isUpdate at 0, so no panel or
                // log appears.
                txt_controller.ReadVersion(webRequest.downloadHandler.text);
                int isUpdate = 0;
                if (txt_controller.GetVersion(version) != null)
                {
                    isUpdate = txt_controller.GetVersion(version).type;
                }

                // Type 2 opens the update panel under UI4button50C and switches it to its
                // mandatory mode. Type 1 opens the same panel under the main UI root. Any other
                // non-zero type only logs.
                if (isUpdate == 2)
                {
                    var UpdatePanel = Resources.Load("UIupdate/Ui_Upate_Panel") as GameObject;
                    GameObject iUpdatePanel = Instantiate(UpdatePanel, UiMainNormal._uiMain.UI4button50C.transform);
                    iUpdatePanel.GetComponent<UIupate>().MustUpate();
                }
                else if (isUpdate == 1)
                {
                    var UpdatePanel = Resources.Load("UIupdate/Ui_Upate_Panel") as GameObject;
                    Instantiate(UpdatePanel, UiMainNormal._uiMain.transform);
                }
                else if (isUpdate != 0)
                {
                    Debug.Log("当前版本不在数据库中!!");
                }
            }
        }
    }

    /// <summary>
    /// Shows the Ui_500z panel once per version change. The first run only records the version. A
    /// later run with a different version shows the panel and stores the new version, so the panel
    /// does not appear again until the next change.
    /// </summary>
    private void IsUpdateUser()
    {
        //判断保存的版本号
        if (!PlayerPrefs.HasKey("版本号"))
        {
            PlayerPrefs.SetString("版本号", Application.version);
        }
        else
        {
            if (PlayerPrefs.GetString("版本号") != Application.version)//判断版本
            {
                var UpdatePanel = Resources.Load("UIupdate/Ui_500z");
                Instantiate(UpdatePanel, UiMainNormal._uiMain.UI4button50C.transform);
                PlayerPrefs.SetString("版本号", Application.version);
            }
        }
    }
}
