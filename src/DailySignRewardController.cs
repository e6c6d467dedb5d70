/*
 * Popup that shows what a sign-in take just granted; on close it flies coins or gems toward the
 * currency bar, then destroys itself. DailySignController creates it and calls Init with the slot
 * and multiplier. Init looks up the table row and fills in the icon, name, description and amount.
 * A flag guards closing, so repeated taps start the effect and the delayed coroutine only once.
 */
using System.Collections;
using CoffeeBean;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日签到获得的道具
/// </summary>
public class DailySignRewardController : MonoBehaviour
{
    public SkeletonGraphic bugSkeleton;
    public Text numText;
    public Text nameText;
    public Text detailText;
    public Button bgBtn;
    public GameObject goldIconObj;
    public GameObject gemIconObj;

    private const string GoldDetail = "孢子世界的通用货币";
    private const string GemDetail = "稀有的珍稀物品";

    private DailySignData dailySignData;
    private int rewardNum;
    private BugGradeController bugGradeController;

    void Awake()
    {
        // Set up in Awake because Init runs right after Instantiate and may need it before Start.
        bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
    }

    private void Start()
    {
        bgBtn.onClick.AddListener(OnClickClose);
        // The ribbon effect is placed under frame/title, found by path, so that child must exist.
        VFXUtil.PlayOnceVFX("Prefab/VFX/ribbon", transform.Find("frame/title"), 3f, new Vector2(0f,-0.5f));
    }

    public void Init(int day, int num)
    {
        // day must be a 1-based slot within the table.
        dailySignData = DailySignInfoManager.Instance.GetDailySignData(day);
        rewardNum = num;
        UpdateView();
    }

    private void UpdateView()
    {
        // For types 1 to 3, exactly one icon group is active. The branches below read these active
        // flags, so they must be set first.
        bugSkeleton.gameObject.SetActive(dailySignData.type == 3);
        goldIconObj.SetActive(dailySignData.type == 1);
        gemIconObj.SetActive(dailySignData.type == 2);

        int totalNum = 0;
        string nameStr = "";
        string detailStr = "";
        if (bugSkeleton.gameObject.activeSelf)
        {
            RoleUnlockData roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(dailySignData.bugbao);
            bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);
            bugGradeController.SetGrade(1);
            nameStr = roleUnlockData.name;
            detailStr = roleUnlockData.miaoshu;
            // A bug reward shows the multiplier itself as the count. Currencies show row amount
            // times multiplier, so 50 gems ×3 shows 150.
            totalNum = rewardNum;
        }

        if (goldIconObj.activeSelf)
        {
            nameStr = "金币";
            detailStr = GoldDetail;
            totalNum =dailySignData.num * rewardNum;
        }

        if (gemIconObj.activeSelf)
        {
            nameStr = "钻石";
            detailStr = GemDetail;
            totalNum = dailySignData.num * rewardNum;
        }

        numText.text = totalNum.ToString();
        nameText.text = nameStr;
        detailText.text = detailStr;
    }

    /// <summary>
    /// Set on the first close tap so later taps return early.
    /// </summary>
    bool lingle;

    private void OnClickClose()
    {
        if (lingle)
            return;

        lingle = true;
        if (goldIconObj.activeSelf)
        {
            // The effect's start and end points are full hierarchy paths, so they depend on the
            // popup's clone name and the currency bar's layout.
            VFXUtil.PlayStar("Canvas-UIMain/SignedReward(Clone)/frame/content/goldIcon",
            "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image",0.8f,4.3f);

        }
        else if(gemIconObj.activeSelf)
        {
            VFXUtil.PlayJewel("Canvas-UIMain/SignedReward(Clone)/frame/content/gemIcon",
            "Canvas-UIMain/Gold&Diamonds(Clone)/Diamonds-Image/Image",0.8f,4.3f);
        }
        StartCoroutine(GunGoldzhuan());
    }

    IEnumerator GunGoldzhuan()
    {
        // The one-second wait lets the flying effect play before the bar counters roll and the
        // popup is destroyed.
        yield return new WaitForSeconds(1);
        GoldDiamondShowUI._me.GunGold();
        GoldDiamondShowUI._me.GunDiam();
        Destroy(gameObject);
    }
}
