/*
 * Acts as the single main UI controller, reached through _uiMain, that creates and destroys panels
 * under its own transform as the game moves between title, play, settlement and failure. Awake and
 * LoadOrderUI build the title screen, and StartGame switches to play UI and starts the level.
 * PassLevel advances the level and opens the settlement panel, and OutLevel aborts a level.
 * StartNextLevel, reached from the settlement panel or OutLevel, clears the field and rebuilds the
 * title screen for the current level. Other panels such as UIGG use its fields and methods through
 * the static reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using CoffeeBean;


public class UiMainNormal : MonoBehaviour
{
    [HideInInspector] public GameObject Start_Image;
    [HideInInspector] public GameObject UI_Gold_Diamonds;
    [HideInInspector] public GameObject UI_level_Image;
    [HideInInspector] public GameObject UI_logo_Image;
    [HideInInspector] public GameObject UI_5buttonS;
    [HideInInspector] public GameObject UI_Joy;
    [HideInInspector] public GameObject UI_HP;
    [HideInInspector] public GameObject UISettlement;
    [HideInInspector] public GameObject UIGameOver;
    [HideInInspector] public GameObject UIPause_Panel;
    public GameObject CMvcam1;
    public GameObject UI4button50C;
    public static UiMainNormal _uiMain;
    public static bool GetSevenDay = false;
    void Awake()
    {
        if (_uiMain == null)
        {
            _uiMain = this;
        }
        else
        {
            // Only this component is removed; the duplicate GameObject remains.
            Destroy(this);
            return;
        }
        // Created before the deferred panels so LoadOrderUI can move it in front of them.
        Start_Image = Instantiate(Resources.Load("Prefab/ui/Start_Image"), transform) as GameObject;
        StartCoroutine(LoadOrderUI());
        CMvcam1.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 5.2f;
    }
    IEnumerator LoadOrderUI()
    {
        // The title panels are built one frame after Awake. Sibling order sets draw order, so the
        // logo goes behind its siblings and the start image is moved in front of the panels
        // created here.
        yield return null;
        UI_level_Image = Instantiate(Resources.Load("Prefab/ui/LevelImage"), transform) as GameObject;
        UI_logo_Image = Instantiate(Resources.Load("Prefab/ui/logo-Image"), transform) as GameObject;
        UI_logo_Image.transform.SetAsFirstSibling();
        UI_Gold_Diamonds = Instantiate(Resources.Load("Prefab/ui/Gold&Diamonds"), transform) as GameObject;
        if (Start_Image != null)
        {
            Start_Image.transform.SetAsLastSibling();
        }
        yield return new WaitForSeconds(1f);
        // Level 1 gets no 5button panel, both here and in StartNextLevel.
        if (NormalGameLevel._NormalGameLevel.Level != 1)
        {
            UI_5buttonS = Instantiate(Resources.Load("Prefab/ui/5button"), UI4button50C.transform) as GameObject;
        }
    }

    public void StartGame()
    {
        // The joystick canvas is created once without a parent and afterwards only reactivated.
        if (UI_Joy == null)
        {
            UI_Joy = Instantiate(Resources.Load("Prefab/ui/UIJoy/Canvas-UIJoy")) as GameObject;
        }
        else
        {
            UI_Joy.SetActive(true);
        }
        Destroy(UI_logo_Image);
        Destroy(UI_5buttonS);
        if (UI_HP == null)
        {
            UI_HP = Instantiate(Resources.Load("Prefab/ui/HPImage"), transform) as GameObject;
        }
        // Zooms the camera out from 5.2 to 10 as the level starts.
        StartCoroutine(EnlargeCamera());
        eventhings.playercq.SendMessage("NowInvincible");
        PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
        NormalGameLevel._NormalGameLevel.NormalLevelStart();
    }

    public void PassLevel()                             //通关
    {
        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            Umeng.GA.FinishLevel(NormalGameLevel._NormalGameLevel.Level.ToString());
        }
        // Incremented before the settlement panel is created, which is why UI_Settlement reads
        // Level minus 1.
        NormalGameLevel._NormalGameLevel.Level++;
        eventhings.PlayerAllSpeed = 0;
        eventhings.playercq.transform.parent.position = Vector2.zero;
        eventhings.playercq.transform.localPosition = Vector2.zero;
        UI_Joy.SetActive(false);
        UISettlement = (Instantiate(Resources.Load("Prefab/ui/Settlement-image"), transform)) as GameObject;
        // Moving the level strip and the money display to the end of the sibling list draws them
        // over the new settlement panel.
        UI_level_Image.transform.SetAsLastSibling();
        UI_level_Image.GetComponent<Uistat_levelNormal>().ShowPassAnim();
        UI_Gold_Diamonds.transform.SetAsLastSibling();
    }
    void PauseButton()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        Time.timeScale = 0;
        UIPause_Panel = (Instantiate(Resources.Load("Prefab/ui/Pause_Panel"), transform)) as GameObject;
    }

    /// <summary>
    /// Abandons the current level. It stops the level's coroutines and the player's charge, clears
    /// all spawned objects, hides the player sprite, unpauses, and rebuilds the title screen
    /// through StartNextLevel.
    /// </summary>
    public void OutLevel()
    {
        Destroy(UI_HP);
        eventhings.playercq.GetComponent<move>().CancelCharge();
        NormalGameLevel._NormalGameLevel.StopXIECHENG();
        NormalGameLevel._NormalGameLevel.StopAllCoroutines();
        NormalGameLevel._NormalGameLevel.InTheLevel = false;
        eventhings.PlayerAllSpeed = 0;
        eventhings.playercq.transform.parent.position = Vector2.zero;
        eventhings.playercq.transform.localPosition = Vector2.zero;
        UI_Joy.SetActive(false);
        DestroyAllCloneS();
        eventhings.playercq.GetComponent<SpriteRenderer>().color = Color.clear;
        Time.timeScale = 1;
        StartNextLevel();
    }
    public void StartNextLevel()
    {
        DestroyAllCloneS();
        Destroy(UI_HP);
        GoldDiamondShowUI._me.ShowMoneyLIKE();
        HeroSystem._me.ToMakebugS(0);
        UI_logo_Image = (Instantiate(Resources.Load("Prefab/ui/logo-Image"), transform)) as GameObject;
        UI_logo_Image.transform.SetAsFirstSibling();
        // On any level but 1, the 5button panel is recreated and the daily sign-in check repeats,
        // still limited to once per session by GetSevenDay.
        if (NormalGameLevel._NormalGameLevel.Level != 1)
        {
            UI_5buttonS = Instantiate(Resources.Load("Prefab/ui/5button"), UI4button50C.transform) as GameObject;
            CSingleton<DailySignInfoManager>.Instance.IsTakeFinish((finish) =>
            {
                Debug.Log("finish==>" + finish);
                if (!finish & !GetSevenDay)
                {
                    GetSevenDay = true;
                    Instantiate(Resources.Load("Prefab/ui/DailySign/dailySign"), transform);
                }
            });
        }
        NormalGameLevel._NormalGameLevel.LoadLevel();
        CMvcam1.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 5.2f;
        // The level text is refreshed after 0.5 seconds through ShowLevelText.
        StartCoroutine(YanchiShowLevel());
    }
    IEnumerator YanchiShowLevel()
    {
        yield return new WaitForSeconds(0.5f);
        UI_level_Image.GetComponent<Uistat_levelNormal>().ShowLevelText(NormalGameLevel._NormalGameLevel.Level);
    }
    IEnumerator EnlargeCamera()
    {
        // Each pass adds 0.07 and starts a new copy of itself after 0.03 seconds. From 5.2 this
        // takes 69 steps, about 2.1 seconds of scaled time, reaching 10.03 before the next pass
        // snaps the size to 10.
        if (CMvcam1.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize < 10)
        {
            CMvcam1.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize += 0.07f;
            yield return new WaitForSeconds(0.03f);
            StartCoroutine(EnlargeCamera());
        }
        else
        {
            CMvcam1.GetComponent<CinemachineVirtualCamera>().m_Lens.OrthographicSize = 10f;
        }

    }

    public void DestroyAllCloneS()
    {
        // childCount is read once and children are destroyed by index. Destroy only removes
        // objects at the end of the frame, so the indices do not shift during the loop.
        int count = eventhings.allbulletS_GameObject.transform.childCount;   //删除所有遗留子弹
        for (int i = 0; i < count; i++)
        {
            Destroy(eventhings.allbulletS_GameObject.transform.GetChild(i).gameObject);
        }
        count = eventhings.AllmonsterS_GameObject.transform.childCount;      //删除所有遗留敌人
        for (int i = 0; i < count; i++)
        {
            Destroy(eventhings.AllmonsterS_GameObject.transform.GetChild(i).gameObject);
        }
        count = eventhings.AllotherS_GameObject.transform.childCount;        //删除所有遗留CLonE
        for (int i = 0; i < count; i++)
        {
            Destroy(eventhings.AllotherS_GameObject.transform.GetChild(i).gameObject);
        }
    }
}
