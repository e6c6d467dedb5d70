/*
 * Animates the level strip. Four slots show the previous level, the current one and the next two,
 * each with a boss marker when that level's checkpoint type is 2. ShowLevelText fills the slots
 * and fires the appear trigger, while ShowPassAnim and ShowEndAnim fire the pass and end triggers.
 * UiMainNormal and UI_Settlement call these as levels start, pass and end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡数字的界面表现
/// </summary>
public class Uistat_levelNormal : MonoBehaviour
{
    public Text Textmain;
    public Text Textmain_1;
    public Text Textmain1;
    public Text Textmain2;
    public GameObject boss;
    public GameObject boss_1;
    public GameObject boss1;
    public GameObject boss2;
    public GameObject image_1;
    public GameObject gang3;
    public GameObject gang2;

    private Animator Myanimator;
    // Start is called before the first frame update
    void Start()
    {
        // Myanimator is cached here, so the Show methods must not run before Start.
        Myanimator = GetComponent<Animator>();
        boss.SetActive(false);
        boss1.SetActive(false);
        boss2.SetActive(false);
        boss_1.SetActive(false);
        if (NormalGameLevel._NormalGameLevel != null)
            ShowLevelText(NormalGameLevel._NormalGameLevel.Level);
    }

    public void ShowPassAnim()
    {
        // Level already holds the next level at this point, so this matches passing level 1. After
        // 0.7 seconds it switches from gang3 to gang2, the connector that ShowLevelText uses from
        // level 2 on.
        if (NormalGameLevel._NormalGameLevel.Level == 2)
        {
            StartCoroutine(YanchiShow02());
        }

        Myanimator.SetTrigger("PassLevel");

    }
    public void ShowEndAnim()
    {
        Myanimator.SetTrigger("EndLevel");
        Myanimator.SetBool("chuxian", false);
    }
    internal void ShowLevelText(int i)   //控制动画
    {

        Myanimator.SetTrigger("chuxian");

        // Example: i = 5 labels the slots 4, 5, 6 and 7, while i = 1 leaves the previous slot
        // hidden.
        if (i > 1)                    //当前是不是1关
        {
            Textmain_1.text = i.ToString();
            if (txt_controller.GetLevelcheckpoint(i - 1).type == 2)       //显示类型BOSS2关卡
            {
                boss_1.SetActive(true);
            }
            else                                                         //普通关卡
            {
                boss_1.SetActive(false);
            }
        }
        Textmain.text = i.ToString();
        if (txt_controller.GetLevelcheckpoint(i).type == 2)       //显示类型BOSS2关卡
        {
            boss.SetActive(true);
        }
        else                                                         //普通关卡
        {
            boss.SetActive(false);
        }
        Textmain1.text = (i + 1).ToString();
        if (txt_controller.GetLevelcheckpoint(i + 1).type == 2)       //显示类型BOSS2关卡
        {
            boss1.SetActive(true);
        }
        else                                                         //普通关卡
        {
            boss1.SetActive(false);
        }
        Textmain2.text = (i + 2).ToString();
        if (txt_controller.GetLevelcheckpoint(i + 2).type == 2)       //显示类型BOSS2关卡
        {
            boss2.SetActive(true);
        }
        else                                                         //普通关卡
        {
            boss2.SetActive(false);
        }
        // Below level 2 there is no previous level, so its slot is hidden and gang3 is used
        // instead of gang2.
        if (i < 2)
        {
            image_1.SetActive(false);
            gang2.SetActive(false);
            gang3.SetActive(true);
            return;
        }
        gang2.SetActive(true);
        gang3.SetActive(false);
        image_1.SetActive(true);
        Textmain_1.text = (i - 1).ToString();
        if (txt_controller.GetLevelcheckpoint(i - 1).type == 2)       //显示类型BOSS2关卡
        {
            boss_1.SetActive(true);
        }
    }
    IEnumerator YanchiShow02()
    {
        yield return new WaitForSeconds(0.7f);
        gang2.SetActive(true);
        gang3.SetActive(false);
    }
    IEnumerator YanchiShow()
    {
        yield return new WaitForSeconds(0.3f);
        ShowLevelText(NormalGameLevel._NormalGameLevel.Level);
    }
}
