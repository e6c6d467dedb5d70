/*
 * Collection card for one bug type: shows its frame, idle animation, name and lock state against
 * the player's current level. On click it either shows an unlock banner or opens the detail view
 * under the bugMap object. The unlock-level badge shows only on a locked bug whose previous id is
 * already unlocked.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BugCardItemController : MonoBehaviour
{
    public Image bgImage;
    public SkeletonGraphic bugSkeleton;
    public Text nameText;
    public GameObject lockObj;
    public Button cardBtn;
    public GameObject unlockObj;
    public Image unlockImage;
    private RoleUnlockData roleUnlockData;
    private BugGradeController bugGradeController;

    void Awake()
    {
        bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
    }
    void Start()
    {
        cardBtn.onClick.AddListener(OnClickCard);
    }

    public void SetData(RoleUnlockData data)
    {
        roleUnlockData = data;
        UpdateView();
    }

    void UpdateView()
    {
        bgImage.sprite = Resources.Load<Sprite>($"textures/lucky/framekp_0{roleUnlockData.colour}");
        // If setting the idle animation throws, the skeleton is hidden instead, and the rest of
        // the card still updates.
        try
        {
            bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);
            bugGradeController.SetGrade(1);
        }
        catch (System.Exception)
        {
            bugSkeleton.gameObject.SetActive(false);
        }
        nameText.text = roleUnlockData.name;
        bool isLock = roleUnlockData.unlock > CoffeeBean.CSingleton<SnakeInfoManager>.Instance.CurrentLv;
        lockObj.SetActive(isLock);
        Color color = Color.white;
        if (isLock)
        {
            // Locked bugs draw at half alpha.
            color = new Color(1, 1, 1, 0.5f);
        }
        bugSkeleton.color = color;


        // Example: at level 5, a locked bug with id 4 shows its LV badge only if bug 3 unlocks at
        // level 5 or below; a locked bug with id 1 always shows it.
        bool isUnlock = isLock;
        if (isUnlock && roleUnlockData.id > 1)
        {
            isUnlock = CoffeeBean.CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(roleUnlockData.id - 1).unlock <= CoffeeBean.CSingleton<SnakeInfoManager>.Instance.CurrentLv;
        }
        unlockObj.SetActive(isUnlock);
        if (unlockObj.activeSelf)
        {
            unlockImage.sprite = Resources.Load<Sprite>($"textures/lucky/LV_{roleUnlockData.unlock}");
        }
    }

    void OnClickCard()
    {
        if (lockObj.activeSelf)
        {
            BannerTips.Show($"第{roleUnlockData.unlock}关解锁", 0f, 0f);
        }
        else
        {
            BugDetailController bugDetailController = Instantiate(Resources.Load<BugDetailController>("Prefab/Snack/bugDetail"), GameObject.Find("bugMap").transform);
            bugDetailController.SetData(roleUnlockData.id);
        }
    }
}
