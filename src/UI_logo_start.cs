/*
 * Runs the title screen. Its start button and any drag across it start the game, while the other
 * buttons toggle the Ui_qq panel or open the ceshi100Image panel. Past level 14, Start may also
 * open the daily sign-in panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoffeeBean;

public class UI_logo_start : MonoBehaviour, IDragHandler

{
    public Button startButton;
    public Button qqButton;
    public Button achievementbutton;
    public GameObject mySpine;

    GameObject qqun;
    GameObject ceshi100;
    private void Awake()
    {

        startButton.onClick.AddListener(Startgame);                                        //logobutton
        qqButton.onClick.AddListener(QQButton);
        achievementbutton.onClick.AddListener(Achievementbutton);
        // The achievement button is shown only when the PlayerPrefs key exists and holds 1.
        if (PlayerPrefs.HasKey("测试100关") & PlayerPrefs.GetInt("测试100关") == 1)
        {
            achievementbutton.gameObject.SetActive(true);
        }
    }
    private void Start()
    {
        UiMainNormal ui = UiMainNormal._uiMain;
        if (NormalGameLevel._NormalGameLevel.Level > 14)
        {
            CSingleton<DailySignInfoManager>.Instance.IsTakeFinish((finish) =>
              {
                  // The sign-in panel opens at most once per session through the static
                  // GetSevenDay flag, and never while a level is in progress.
                  if (!finish & !UiMainNormal.GetSevenDay & !NormalGameLevel._NormalGameLevel.InTheLevel)
                  {
                      UiMainNormal.GetSevenDay = true;
                      Instantiate(Resources.Load("Prefab/ui/DailySign/dailySign"), ui.transform);
                  }
              });
        }
    }

    private void Achievementbutton()
    {
        if (ceshi100 == null)
        {
            ceshi100 = Instantiate(Resources.Load("Prefab/Ui/ceshi100Image"), transform) as GameObject;
        }
    }

    void QQButton()
    {
        if (qqun == null)
        {
            qqun = Instantiate(Resources.Load("UIupdate/Ui_qq"), transform) as GameObject;
        }
        else if (qqun != null)
        {
            Destroy(qqun);
        }
    }

    /// <summary>
    /// Any drag on this object starts the game, the same as the start button.
    /// </summary>
    public void OnDrag(PointerEventData eventData)  //滑动就开始游戏
    {
        Startgame();
    }

    void Startgame()                           //开始游戏
    {
        UiMainNormal._uiMain.StartGame();
    }

}
