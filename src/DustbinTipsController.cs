/*
 * Confirmation popup for recycling a bug: SetData shows the bug's idle animation, grade-based
 * scale, grade badge and gold price. Closing reports false through dustbinAction. Confirming adds
 * the price to GoldNum, plays a star effect from the popup to the gold bar, and reports true. Both
 * paths destroy the popup before invoking the callback.
 */
using System;
using Spine.Unity;
using UnityEngine;
using CoffeeBean;
using UnityEngine.UI;
using DG.Tweening;

public class DustbinTipsController : MonoBehaviour
{
    public SkeletonGraphic bugSkeleton;
    public Text goldNumText;
    public Button sureBtn;
    public Button bgBtn;

    public Action<bool> dustbinAction;

    private BugData bugData;
    private BugGradeController bugGradeController;

    void Awake()
    {
        // The fixed name replaces Unity's "(Clone)" suffix and matches the dustbinTip segment of
        // the path passed to VFXUtil.PlayStar in OnClickSure.
        gameObject.name = "dustbinTip";
        // Created in Awake, which runs during Instantiate, so SetData can already use it when
        // called right after instantiation.
        bugGradeController = Bug.CreateBugGradeController(bugSkeleton.transform);
    }

    private void Start()
    {
        bgBtn.onClick.AddListener(OnClickClose);
        sureBtn.onClick.AddListener(OnClickSure);
    }

    public void SetData(BugData bugData) {
        this.bugData = bugData;
        UpdateView();
    }

    void UpdateView() {
        RoleUnlockData roleUnlockData = SnakeInfoManager.Instance.GetRoleUnlockData(bugData.id);
        bugSkeleton.AnimationState.SetAnimation(0, roleUnlockData.anim_name + "_idle", true);

        // ScaleArr is indexed from grade 1, so grade 1 reads element 0.
        float scaleVal = Bug.ScaleArr[bugData.grade - 1];
        bugSkeleton.transform.localScale = new Vector3(scaleVal, scaleVal, 1);

        bugGradeController.SetGrade(bugData.grade);

        int price = SnakeInfoManager.Instance.GetDustbinPrice(bugData.id, bugData.grade);
        goldNumText.text = string.Format("x{0}", price);
    }

    void OnClickClose() {
        Destroy(gameObject);
        dustbinAction?.Invoke(false);
    }

    void OnClickSure() {
        // Disabled first so the button cannot pay out again before the popup is gone.
        sureBtn.interactable = false;
        // 回收并飞行飘黑，Bar上金币文字上增加金额
        // 获取金币，并更新金币
        int income = SnakeInfoManager.Instance.GetDustbinPrice(bugData.id, bugData.grade);
        SnakeInfoManager.Instance.GoldNum += income;
        VFXUtil.PlayStar("bugLucky/dustbinTip/frame/gold", "bugLucky/goldBar/gold", 0.5f, 6, () => {
            GameObject.Find("bugLucky/goldBar/gold").GetComponent<Animation>().Play();
        });
        Destroy(gameObject);
        dustbinAction?.Invoke(true);
    }
}
