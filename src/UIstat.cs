/*
 * Runs the start screen. Four tab buttons open upgrade boards, and two badges light when enough
 * coins are stored for the next upgrade. The start button launches a run: it resets the run's HP,
 * coins and kills, spawns the hero, and for 0.8 s slides the button bar down and fades the logo.
 * stopbutton then starts the endless or normal level by scene name and hides this object.
 * UIreduction puts the bar and logo back and refreshes the top texts.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class UIstat : MonoBehaviour
{
    public GameObject heroPrefab;

    public GameObject fightUI;

    //UI最下面按钮部分
    public GameObject allbutton;
    public GameObject logoimage;
    public Sprite PlayerSpriteA;
    public Sprite PlayerSpriteB;
    public Sprite SkillSpriteA;
    public Sprite SkillSpriteB;
    public GameObject SkillSpineUP;
    public Sprite HeroSpriteA;
    public Sprite HeroSpriteB;
    public GameObject HeroSpineUP;
    public Sprite MoneySpriteA;
    public Sprite MoneySpriteB;
    public Button buttonStrat;
    public Button Playerbutton1;
    public Button Skillbutton2;
    public Button HeroSbutton3;
    public Button Moneybutton4;
    public GameObject playerUPbroad_Image;
    public GameObject moneyUPbroad_Image;
    public GameObject heroUPbroad_Image;
    public GameObject skillUPbroad_Image;

    //UI最上面显示货币
    public static UIstat _uIstat;
    public Text coinTxt;
    public Text vitalityTxt;
    public Text DiamondsTxt;
    public RectTransform uiPosition;
    public Text topKill;

    Scene scene;

    private int bbNeedCoin;
    
    private int skillNeedCoin;

    private void Awake()
    {
        // The first instance becomes _uIstat; a later one removes only this component.
        if (_uIstat == null)
        {
            _uIstat = this;
        }
        else
        {
            Destroy(this);
        }

        scene = SceneManager.GetActiveScene();

        buttonStrat.onClick.AddListener(ButtonStrat);
        Playerbutton1.onClick.AddListener(Playonbutt1);
        Skillbutton2.onClick.AddListener(Skillonbutt2);
        HeroSbutton3.onClick.AddListener(Heroonbutt3);
        Moneybutton4.onClick.AddListener(Moneyonbutt4);

        // PlayerAllSpeed stays 0 until stopbutton sets it to 1 when the intro slide ends.
        eventhings.PlayerAllSpeed = 0;
    }

    // Start is called before the first frame update
    void Start()
    {
        ShowCoinVitalityTxtvitality();
    }

    void Update()
    {
        CheckCanUpCoin();
    }

    private void CheckCanUpCoin()
    {
        // 海贼王转珠数据情况
        {
            // The first key still at 0 picks the cost, checked in this order. For example, 蓝有 at 1
            // and 绿有 at 0 gives green05bb. With all of them set, 9999999 keeps the badge off
            // unless that many coins are stored.
            if (PlayerPrefs.GetInt("蓝有") == 0)
            {
                bbNeedCoin = eventhings.blue02bb;
            }
            else if (PlayerPrefs.GetInt("绿有") == 0)
            {
                bbNeedCoin = eventhings.green05bb;
            }
            else if (PlayerPrefs.GetInt("紫有") == 0)
            {
                bbNeedCoin = eventhings.purple03bb;
            }
            else if (PlayerPrefs.GetInt("红有") == 0)
            {
                bbNeedCoin = eventhings.red04bb;
            }
            else
            {
                bbNeedCoin = 9999999;
            }
        }

        // 技能情况
        {
            // Skills use the same priority scheme: the first key still at 0 sets the cost, so 冰冻
            // at 1 and 风球 at 0 gives 2000.
            if (PlayerPrefs.GetInt("冰冻") == 0)
            {
                skillNeedCoin = 1000;
            }
            else if (PlayerPrefs.GetInt("风球") == 0)
            {
                skillNeedCoin = 2000;
            }
            else if (PlayerPrefs.GetInt("射击") == 0)
            {
                skillNeedCoin = 3000;
            }
            else if (PlayerPrefs.GetInt("冲锋") == 0)
            {
                skillNeedCoin = 3000;
            }
            else if (PlayerPrefs.GetInt("黑洞") == 0)
            {
                skillNeedCoin = 6000;
            }
            else
            {
                skillNeedCoin = 9999999;
            }
        }

        // Both badges compare against the 金币 key, which Update re-reads every frame.
        if (PlayerPrefs.GetInt("金币") >= bbNeedCoin)
        {
            HeroSpineUP.SetActive(true);
        }
        else
        {
            HeroSpineUP.SetActive(false);
        }

        if (PlayerPrefs.GetInt("金币") >= skillNeedCoin)
        {
            SkillSpineUP.SetActive(true);
        }
        else
        {
            SkillSpineUP.SetActive(false);
        }
    }

    public void theEixtbutton()
    {
        // Resets the logo's Image color and the bar position; UIreduction does the same through
        // the SkeletonGraphic.
        logoimage.GetComponent<Image>().color = Color.white;
        allbutton.GetComponent<RectTransform>().position = uiPosition.position;

    }

    private void ButtonStrat()
    {
        // movebutton runs at once and then every 0.05 s until stopbutton cancels it at 0.8 s. That
        // gives about 16 ticks, each dropping the bar 10 units and the logo alpha 0.06, close to
        // 0.96 in all.
        InvokeRepeating("movebutton", 0, 0.05f);
        Invoke("stopbutton", 0.8f);

        Time.timeScale = 1;
        fightUI.SetActive(true);
        FightCamera._fightCamera.CanmerDA();
        PlayerHP._playerHP.myNowMeHP = eventhings.playerhp;
        PlayerHP._playerHP.ImDead = false;
        eventhings.playerCoins = 0;
        UIshowCoinKill._uIshow.monsterKills = 0;
        eventhings.playerkill = 0;
        UIshowCoinKill._uIshow.VoidCoinText();
        UIshowCoinKill._uIshow.killText.text = eventhings.playerkill.ToString();


        // The hero is spawned under AllHeroS_GameObject and tinted from playerStartID before its
        // ID is offset.
        var go = Instantiate(heroPrefab, eventhings.AllHeroS_GameObject.transform);
        go.GetComponent<Hero_controller>().SetHeadColor(ZalviniaSystem.playerStartID);
        go.GetComponent<Hero_controller>().heroID = ZalviniaSystem.playerStartID + 10; //不让玩家变成0 否则自动归为0 进而不能随机到其他角色

        // SendMessage calls NowInvincible by name on the player object's components.
        eventhings.playercq.SendMessage("NowInvincible");
    }

    private void stopbutton()
    {
        eventhings.PlayerAllSpeed = 1;
        // With no arguments this cancels every Invoke on this component, which ends the movebutton
        // repeat.
        CancelInvoke();
        // 这里判断是无限关还是主线关卡 调用对应的管理脚本方法
        if (scene.name == "FightEndless")
        {   //无限模式

            // The endless level is started and its experience bar is reset to level 1 with an
            // empty fill.
            GamepLevel._gamepLevel.LevelmakeEndless();

            GamepLevel._gamepLevel.expbang.GetComponent<Expbang>().ShowLevelText(1);
            GamepLevel._gamepLevel.expbang.GetComponent<Image>().fillAmount = 0;
        }
        else if (scene.name == "FightNormal")
        {//普通模式
            NormalGameLevel._NormalGameLevel.NormalLevelStart();

        }
        // Deactivating the start screen also stops its Update badge checks until it is enabled
        // again.
        this.gameObject.SetActive(false);

    }

    private void movebutton()
    {

        allbutton.GetComponent<RectTransform>().position += Vector3.down * 10;
        // Clearing the tabs on every tick closes any open upgrade board while the bar slides away.
        buttonAll();
        SkeletonGraphic logoSkeleton = logoimage.GetComponent<SkeletonGraphic>();
        logoSkeleton.color -= new Color(0, 0, 0, 1 / 4f * 0.24f);

    }

    private void Playonbutt1()
    {
        // Each tab first resets all four tabs to their A sprite and hides every board, so only one
        // board is open at a time.
        buttonAll();
        Playerbutton1.GetComponent<Image>().sprite = PlayerSpriteB;
        playerUPbroad_Image.SetActive(true);
        Audio_Controller._myAUD.ButtonMp3Play();

    }
    private void Skillonbutt2()
    {
        buttonAll();

        Skillbutton2.GetComponent<Image>().sprite = SkillSpriteB;
        skillUPbroad_Image.SetActive(true);
        Audio_Controller._myAUD.ButtonMp3Play();

    }
    private void Heroonbutt3()
    {
        buttonAll();

        HeroSbutton3.GetComponent<Image>().sprite = HeroSpriteB;
        heroUPbroad_Image.SetActive(true);
        Audio_Controller._myAUD.ButtonMp3Play();

    }

    private void Moneyonbutt4()
    {
        buttonAll();

        Moneybutton4.GetComponent<Image>().sprite = MoneySpriteB;
        moneyUPbroad_Image.SetActive(true);
        Audio_Controller._myAUD.ButtonMp3Play();
    }

    public void buttonAll()
    {
        Playerbutton1.GetComponent<Image>().sprite = PlayerSpriteA;
        Skillbutton2.GetComponent<Image>().sprite = SkillSpriteA;
        HeroSbutton3.GetComponent<Image>().sprite = HeroSpriteA;
        Moneybutton4.GetComponent<Image>().sprite = MoneySpriteA;

        playerUPbroad_Image.SetActive(false);
        skillUPbroad_Image.SetActive(false);
        heroUPbroad_Image.SetActive(false);
        moneyUPbroad_Image.SetActive(false);
    }

    public void ShowCoinVitalityTxtvitality()
    {
        // 修改为 单位万 用 短格式方法
        coinTxt.text = ZalviniaSystem.ShortFormat(PlayerPrefs.GetInt("金币"));
        DiamondsTxt.text = ZalviniaSystem.ShortFormat(PlayerPrefs.GetInt("钻石"));


        topKill.text = PlayerPrefs.GetInt("击杀").ToString();
        vitalityTxt.text = PlayerPrefs.GetInt("体力").ToString();
    }

    internal void UIreduction()
    {
        // Undoes the slide and fade from movebutton.
        allbutton.GetComponent<RectTransform>().position = uiPosition.position;

        logoimage.GetComponent<SkeletonGraphic>().color = Color.white;
        ShowCoinVitalityTxtvitality();
    }
}
