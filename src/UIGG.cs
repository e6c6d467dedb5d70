/*
 * Runs the failure panel shown when the player dies. On Start it hides the joystick, picks which
 * retry and revive buttons to show from the remaining revive count, and freezes the game with a
 * time scale of 0. A retry resets player and level state, sets the revive count back to 1 and
 * restarts through UiMainNormal.StartGame. The revive button stores this panel on Example and
 * shows a reward ad; JieshouGG then spends one revive, restores HP, makes the player and heroes
 * invincible and resumes time. Both exits destroy the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Umeng;

public class UIGG : MonoBehaviour
{
    public Button guanggo_fuhuo;
    public Button again_gameMid;
    public Button again_DI;

    void Start()
    {
        if (UiMainNormal._uiMain.UI_Joy != null)
        {
            UiMainNormal._uiMain.UI_Joy.SetActive(false);
        }
        // With no revives left, the revive and bottom retry buttons are hidden and the middle
        // retry is used. A positive count shows the bottom retry instead, and a negative count
        // changes neither.
        if (NormalGameLevel._NormalGameLevel.maximumResurrectionCount == 0)
        {
            guanggo_fuhuo.gameObject.SetActive(false);
            again_DI.gameObject.SetActive(false);
            GetComponent<Animator>().SetBool("zhongjian", true);
        }
        else if (NormalGameLevel._NormalGameLevel.maximumResurrectionCount > 0)
        {
            again_gameMid.gameObject.SetActive(false);
            again_DI.gameObject.SetActive(true);
            GetComponent<Animator>().SetBool("xiamian", true);
        }

        guanggo_fuhuo.onClick.AddListener(Guanggo_fuhuoButton);
        again_gameMid.onClick.AddListener(Again_gameButton);
        again_DI.onClick.AddListener(Again_gameButton);
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            GA.FailLevel(NormalGameLevel._NormalGameLevel.Level.ToString());

        }
        // Set last so the whole game stays paused while the panel waits for a choice; both button
        // handlers set it back to 1.
        Time.timeScale = 0;
    }

    void Again_gameButton()
    {
        eventhings.playercq.GetComponent<move>().CancelCharge();
        NormalGameLevel._NormalGameLevel.StopXIECHENG();
        StopAllCoroutines();
        NormalGameLevel._NormalGameLevel.InTheLevel = false;
        PlayerHP._playerHP.ImDead = false;
        PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
        eventhings.PlayerAllSpeed = 1;
        UiMainNormal._uiMain.DestroyAllCloneS();
        // A retry gives the new run an allowance of 1 revive.
        NormalGameLevel._NormalGameLevel.maximumResurrectionCount = 1;
        Time.timeScale = 1;
        UiMainNormal._uiMain.StartGame();
        StartCoroutine(DoMore());
        Destroy(gameObject);
    }

    IEnumerator DoMore()
    {
        yield return new WaitForSeconds(0.3f);
        NormalGameLevel._NormalGameLevel.StopXIECHENG();
        StopAllCoroutines();
        NormalGameLevel._NormalGameLevel.InTheLevel = false;
        UiMainNormal._uiMain.DestroyAllCloneS();
    }
    void Guanggo_fuhuoButton()
    {
        Example._example.LoadRewardAd();
        Example.ProcessControl = 3;
        Example.nowUIGG = gameObject;
        Example._example.ShowRewardAd();
    }
    public void JieshouGG()
    {
        // Consumes one revive, so the next failure panel sees one fewer and, at 0, shows no revive
        // button.
        NormalGameLevel._NormalGameLevel.maximumResurrectionCount--;
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            Analytics.Event("HF_dj_001", NormalGameLevel._NormalGameLevel.Level.ToString());
        }
        if (UiMainNormal._uiMain.UI_Joy != null)
        {
            UiMainNormal._uiMain.UI_Joy.SetActive(true);
        }


        PlayerHP._playerHP.ImDead = false;
        PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
        eventhings.playercq.SendMessage("NowInvincible");
        if (eventhings.heroTranS.Count > 0)
        {
            foreach (var item in eventhings.heroTranS)
            {
                item.SendMessage("NowInvincible");
            }
        }
        Time.timeScale = 1;
        Destroy(gameObject);
    }
}
