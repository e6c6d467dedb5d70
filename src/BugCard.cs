/*
 * Shop-style card for one bug offer. BugCardData carries the bug id, the grade and the focus and
 * video flags, and GetPrice scales a base price by grade. BugCard shows a locked frame when it has
 * no data. Otherwise it shows the bug's animation or a grade icon, a colour frame, and either a
 * video icon or a gold price. It reports clicks only when data is set.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BugCardData
{
    public int id;
    public int grade;
    public bool focusFlag;
    public bool videoFlag;

    public static int GetPrice(int price, int grade)
    {
        if (grade > 1)
        {
            // The price triples per grade above 1 and is then halved, rounding up: a base of 100
            // gives 150 at grade 2 and 450 at grade 3, and grade 1 keeps the base.
            price = Mathf.CeilToInt(price * Mathf.Pow(3, grade - 1) * 0.5f);
        }
        return price;
    }
}
public class BugCard : MonoBehaviour
{
    public Image cardFrameImage;
    public Image iconImage;
    public Image iconGradeImage;
    public SkeletonGraphic bugSkeleton;
    public Text goldNumText;
    public Button cardBtn;
    public GameObject cardFocusObj;
    public GameObject goldFrameObj;
    public GameObject videoIconObj;
    public GameObject cardFrameObj;
    public GameObject cardFrameLockObj;
    public System.Action<BugCard> clickAction;

    public BugCardData data { get; private set; }

    private BugGradeController bugGradeController;

    void Awake()
    {
        bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
    }
    void Start()
    {
        cardBtn.onClick.AddListener(OnClickCard);
        UpdateView();
    }

    void OnClickCard()
    {
        if (data != null)
        {
            clickAction?.Invoke(this);
        }
    }

    public void SetData(BugCardData data)
    {
        this.data = data;
        UpdateView();
    }

    public void UpdateView()
    {
        // Null data shows the locked frame and nothing else.
        bool isLock = data == null;
        cardFrameLockObj.SetActive(isLock);
        cardFrameObj.SetActive(!isLock);
        if (isLock)
        {
            cardFocusObj.SetActive(false);
            return;
        }

        RoleUnlockData roleUnlockData = CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(data.id);
        LuckyDrawData luckyDrawData = CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetLuckyDrawData(data.id);

        // Above grade 1, a static icon with a grade overlay replaces the animated skeleton; grade
        // 2 loads baorht_01.
        if (data.grade > 1)
        {
            bugSkeleton.gameObject.SetActive(false);
            iconImage.gameObject.SetActive(true);
            iconImage.sprite = Resources.Load<Sprite>("textures/lucky/" + roleUnlockData.ronghe);
            iconGradeImage.sprite = Resources.Load<Sprite>($"textures/lucky/baorht_0{data.grade - 1}");
        }
        else
        {
            bugSkeleton.gameObject.SetActive(true);
            iconImage.gameObject.SetActive(false);
            bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);
            bugGradeController.SetGrade(data.grade);
        }
        cardFocusObj.SetActive(data.focusFlag);
        videoIconObj.SetActive(data.videoFlag);
        goldFrameObj.SetActive(!data.videoFlag);
        cardFrameImage.sprite = Resources.Load<Sprite>($"textures/lucky/framekp_0{roleUnlockData.colour}");
        // The price is computed only when the gold frame shows, which is whenever the video flag
        // is off.
        if (goldFrameObj.activeSelf)
        {
            goldNumText.text = BugCardData.GetPrice(luckyDrawData.gold, data.grade).ToString();
        }
    }
}
