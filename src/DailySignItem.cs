/*
 * Holds the widget references of one sign-in slot, which DailySignController switches and fills.
 * Its only logic attaches a grade controller to the bug skeleton and plays a bug's idle loop.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 每日签到的项
/// </summary>
public class DailySignItem : MonoBehaviour
{
    public Image frameImage;
    public Image dayImage;
    public GameObject goldIconObj;
    public GameObject gemIconObj;
    public GameObject rightObj;
    public GameObject focusObj;
    public GameObject tokenTitleObj;
    public GameObject greyObj;
    public Text rewardNumText;
    public SkeletonGraphic bugSkeleton;

    private BugGradeController bugGradeController;

    private void Awake()
    {
        // SetBugData uses this controller, so it must have run first.
        bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
    }

    public void SetBugData(int id, int grade)
    {
        RoleUnlockData roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(id);
        // Loops the role's idle animation on track 0, named from the unlock row's anim_name plus
        // "_idle".
        bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);
        bugGradeController.SetGrade(grade);
    }
}
