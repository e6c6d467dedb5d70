/*
 * Runs the weekly sign-in panel. It stays hidden until server time is ready, works out which slot
 * is today's, draws every slot from DailySignInfoManager's data, and pays out the focused slot. A
 * single take goes through DailySignInfoManager.PayReward, spawns a SignedReward popup next to
 * this panel, and redraws. The tripled take instead hands this controller and process code 7 to
 * the ad helper Example before showing an ad. Update keeps polling: it reveals and draws the panel
 * once server time arrives, and clears the week's data when a new week starts.
 */
using System;
using CoffeeBean;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日签到控制器
/// </summary>
public class DailySignController : MonoBehaviour
{
    public GameObject frameObj;
    public DailySignItem[] dailySignItems;
    public Button take3Btn;
    public Button take1Btn;
    public Button closeBtn;
    public Button bgBtn;
    /// <summary>
    /// Shown when no untaken slot remains up to today (focusDay past the last slot); it also hides
    /// both take buttons.
    /// </summary>
    public GameObject useUpTipsObj;

    /// <summary>
    /// 0开始第几个
    /// </summary>
    private int focusDay;

    void Start()
    {
        // The children stay hidden until server time has been fetched, because the day index comes
        // from server time; Update turns them on later.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(ServerTimeManager.Instance.InitServerFlag);
        }

        take3Btn.onClick.AddListener(OnClickTake3);
        take1Btn.onClick.AddListener(OnClickTake1);
        closeBtn.onClick.AddListener(OnClickClose);
        bgBtn.onClick.AddListener(OnClickClose);
        // Draws now only if the frame is already visible; otherwise Update draws once server time
        // is ready.
        if (frameObj.activeSelf)
        {
            UpdateView();
        }
    }

    private void OnClickTake3()
    {
        Example._example.LoadRewardAd();
        Example.ProcessControl = 7;
        Example.dailySignController = this;
        Example._example.ShowRewardAd();
    }

    private void OnClickTake1()
    {
        TakeReward(1);
    }

    /// <summary>
    /// Pays the focused slot times num, puts the reward popup under this panel's parent so
    /// destroying the panel leaves it alive, then redraws so the slot shows as taken and focus
    /// moves on. It relies on the take buttons being hidden when focusDay is past the last slot.
    /// </summary>
    public void TakeReward(int num)
    {
        DailySignInfoManager.Instance.PayReward(focusDay, num);
        var rewardController = Instantiate<DailySignRewardController>(Resources.Load<DailySignRewardController>("Prefab/Ui/DailySign/SignedReward"), transform.parent);
        rewardController.Init(focusDay, num);
        UpdateView();
    }

    private void OnClickClose()
    {
        Destroy(gameObject);
    }

    private void UpdateView()
    {
        // Maps DayOfWeek (Sunday 0) to a 1-based day of the sign week. With FirstDayOfWeek 0
        // (Monday) and Wednesday (3): (3+6-0)%7+1 = 3. With first day 2 (Wednesday) and Tuesday
        // (2): (2+6-2)%7+1 = 7.
        int today = Convert.ToInt32(ServerTimeManager.Instance.CurrentDateTime.DayOfWeek);
        today = ((today + 6 - DailySignInfoManager.Instance.FirstDayOfWeek) % 7) + 1;

        DailySignItemData[] dailySignItemDatas = DailySignInfoManager.Instance.GetDailySignItemDatas;
        int itemLen = dailySignItems.Length;
        // Starts past the last slot, so if every slot up to today is taken, focus stays out of
        // range and the used-up tip appears.
        focusDay = itemLen + 1;
        for (int i = 0; i < itemLen; i++)
        {
            // Future days can't take focus. An earlier missed day takes focus before today,
            // because the loop stops at the first untaken day.
            if (i + 1 > today)
            {
                break;
            }

            if (!dailySignItemDatas[i].take_flag)
            {
                focusDay = i + 1;
                break;
            }
        }

        for (int i = 0; i < itemLen; i++)
        {
            int day = i + 1;
            DailySignItemData itemData = dailySignItemDatas[i];
            DailySignItem itemObj = dailySignItems[i];

            // The frame sprite is chosen in this order: taken wins, untaken days up to today are
            // claimable, later days stay unreceived.
            string frameSprName = "notreceive";
            if (itemData.take_flag)
            {
                frameSprName = "Havetoreceive";
            }
            else if (day <= today)
            {
                frameSprName = "Toreceive";
            }

            string daySprName = "DAY ";
            if (day == focusDay)
            {
                daySprName += day;
                daySprName += day;
            }
            else
            {
                daySprName += day;
            }

            itemObj.frameImage.sprite = Resources.Load<Sprite>("textures/dailySign/" + frameSprName);
            itemObj.dayImage.sprite = Resources.Load<Sprite>("textures/dailySign/" + daySprName);
            // Icon by reward type: 1 gold, 2 gems, 3 bug. Any other type shows no icon.
            itemObj.goldIconObj.SetActive(itemData.dailySignData.type == 1);
            itemObj.gemIconObj.SetActive(itemData.dailySignData.type == 2);
            itemObj.bugSkeleton.gameObject.SetActive(itemData.dailySignData.type == 3);
            itemObj.rightObj.SetActive(itemData.take_flag);
            itemObj.focusObj.SetActive(day == focusDay);
            itemObj.tokenTitleObj.SetActive(itemData.take_flag);
            // Days after today are greyed out.
            itemObj.greyObj.SetActive(day > today);

            // The amount text shows only on untaken slots.
            itemObj.rewardNumText.gameObject.SetActive(!itemData.take_flag);
            if (itemObj.rewardNumText.gameObject.activeSelf)
            {
                itemObj.rewardNumText.text = itemData.dailySignData.num.ToString();
            }

            if (itemObj.focusObj.activeSelf)
            {
                // Moving the focused slot to the last sibling draws it on top of its neighbours.
                itemObj.transform.SetAsLastSibling();
            }

            if (itemObj.bugSkeleton.gameObject.activeSelf)
            {
                // Bug slots load the bug's idle animation at grade 1.
                itemObj.SetBugData(itemData.dailySignData.bugbao, 1);
            }
        }

        useUpTipsObj.SetActive(focusDay > itemLen);
        take3Btn.gameObject.SetActive(!useUpTipsObj.activeSelf);
        take1Btn.gameObject.SetActive(!useUpTipsObj.activeSelf);
    }

    void Update()
    {
        // Runs every frame, but does nothing until server time is known.
        if (ServerTimeManager.Instance.InitServerFlag)
        {
            // While the frame is inactive, every child is switched on and the panel is drawn.
            if (!frameObj.activeSelf)
            {
                for (int i = 0; i < transform.childCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(true);
                }

                UpdateView();
            }

            // A week rollover noticed while the panel is open clears all take flags and redraws.
            if (!DailySignInfoManager.Instance.IsSameWeek())
            {
                DailySignInfoManager.Instance.ResetData();
                UpdateView();
            }
        }
    }
}
