/*
 * Runs a row of five tab buttons plus a back button. Two tabs only show a notice; the other three
 * first go through ButtonColorTeplace, which moves the back button onto the pressed tab's marker,
 * refreshes hero, money and battle state and destroys whatever panels were open, and then each
 * instantiates its own panel prefab. A 0.1 s poll parks the back button at outP once no panel
 * exists, so closing a panel from inside it also resets the marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button5_MainUI : MonoBehaviour
{
    public Button b1;
    public Button b2;
    public Button b3;
    public Button b4;
    public Button b5;
    public Button backBotton;

    public RectTransform p1;
    public RectTransform p2;
    public RectTransform p3;
    public RectTransform p4;
    public RectTransform p5;
    public RectTransform outP;
    private GameObject g1;
    private GameObject g2;
    private GameObject g3;
    private GameObject g4;
    private GameObject g5;
    public GameObject g3Spine;

    void Awake()
    {
        b1.onClick.AddListener(Meikaifang);
        b2.onClick.AddListener(B2);
        b3.onClick.AddListener(B3);
        b4.onClick.AddListener(Meikaifang);
        b5.onClick.AddListener(B5);
        backBotton.onClick.AddListener(BackBotton);
    }

    void Start()
    {
        // Shows g3Spine when stored gold is 100 or more: 100 shows it, while 99 leaves it as it
        // was set in the scene.
        if (MoneyController.AllGold >= 100)
        {
            g3Spine.SetActive(true);
        }

        InvokeRepeating("Update02", 0.1f, 0.1f);
    }

    void Update02()
    {
        // Unity's bool test on an object treats a destroyed one as false, so this holds once every
        // panel reference is null or destroyed.
        if (!g1 && !g2 && !g3 && !g4 && !g5)
        {
            backBotton.GetComponent<RectTransform>().position = outP.position;

        }
    }

    void Meikaifang()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        BannerTips.Show("暂时未开放");
    }

    void B2()
    {
        ButtonColorTeplace(p2);
        g2 = Instantiate(Resources.Load("Prefab/Ui/heCheng/bugMap")) as GameObject;
        g2.GetComponent<Canvas>().worldCamera = FightCamera._fightCamera.GetComponent<Camera>();
    }

    void B3()
    {
        ButtonColorTeplace(p3);
        g3 = Instantiate(Resources.Load("Prefab/Ui/heCheng/bugLucky")) as GameObject;
        g3.GetComponent<Canvas>().worldCamera = FightCamera._fightCamera.GetComponent<Camera>();
    }

    void B5()
    {
        ButtonColorTeplace(p5);
        g5 = Instantiate(Resources.Load("Prefab/ui/Pause_Panel"), UiMainNormal._uiMain.transform) as GameObject;
    }

    private void OnDestroy()
    {
        backBotton.GetComponent<RectTransform>().position = outP.position;
        Destroy(g1);
        Destroy(g2);
        Destroy(g3);
        Destroy(g4);
        Destroy(g5);
    }

    private void ButtonColorTeplace(RectTransform pX)
    {
        backBotton.GetComponent<RectTransform>().position = pX.position;
        HeroSystem._me.ToMakebugS(0f);
        GoldDiamondShowUI._me.ShowMoneyLIKE();
        MiniFightControl.CloseBattle();
        Audio_Controller._myAUD.ButtonMp3Play();
        // Clearing the old panels here keeps at most one tracked panel alive at a time.
        Destroy(g1);
        Destroy(g2);
        Destroy(g3);
        Destroy(g4);
        Destroy(g5);
    }

    private void BackBotton()
    {
        ButtonColorTeplace(outP);
    }
}
