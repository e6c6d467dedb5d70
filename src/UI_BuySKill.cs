/*
 * Shop panel that unlocks five skills with coins stored in PlayerPrefs. Awake seeds each skill
 * flag to 0 if it is missing and wires the five buttons. Each purchase plays the click sound and
 * checks the coin balance. If the balance is enough, it subtracts the price, refreshes the UIstat
 * coin text, sets the skill flag to 1, shows the unlock object and enables the button's
 * SkeletonGraphic. Otherwise it calls NoCoin.ShowMeNoMoney. Prices are 1000 for ice, 2000 for
 * wind, 3000 each for shot and speed-up, and 6000 for black hole.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class UI_BuySKill : MonoBehaviour
{
    public Button buyIce_Button;
    public SkeletonGraphic buyIce_ButtonP,buyWind_ButtonP,buyShot_ButtonP,buySpeedUP_ButtonP,buyBlack_hole_ButtonP;
    public GameObject buyIce_ButtonUnlock;
    public GameObject buyWind_ButtonUnlock;
    public GameObject buyShot_ButtonUnlock;
    public GameObject buySpeedUP_ButtonUnlock;
    public GameObject buyBlack_hole_ButtonUnlock;

    public Button buyWind_Button;
    public Button buyShot_Button;
    public Button buySpeedUP_Button;
    public Button buyBlack_hole_Button;
    /// <summary>
    /// Seeding runs before the listeners are added, so every flag key exists before any purchase or
    /// OnEnable check reads it.
    /// </summary>
    private void Awake()
    {
        InitializeSkillSave();
        buyIce_Button.onClick.AddListener(BuyIce_Button);
        buyWind_Button.onClick.AddListener(BuyWind_Button);
        buyShot_Button.onClick.AddListener(BuyShot_Button);
        buySpeedUP_Button.onClick.AddListener(BuySpeedUP_Button);
        buyBlack_hole_Button.onClick.AddListener(BuyBlack_hole_Button);
    }

    private void BuyBlack_hole_Button()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        // GetInt returns 0 for a missing key, and the coin key is not seeded here. With a balance
        // of 6500, this purchase leaves 500.
        if (PlayerPrefs.GetInt("金币") >= 6000)
        {
            PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - 6000);
            // The balance is re-read after the write, so the label shows the stored value.
            UIstat._uIstat.coinTxt.text = PlayerPrefs.GetInt("金币").ToString();
            PlayerPrefs.SetInt("黑洞", 1);
            buyBlack_hole_ButtonUnlock.SetActive(true);
            buyBlack_hole_ButtonP.enabled = true;
        }
        else
        {
            NoCoin._noCoin.ShowMeNoMoney();
        }
    }

    private void BuySpeedUP_Button()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        if (PlayerPrefs.GetInt("金币") >= 3000)
        {
            PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - 3000);
            UIstat._uIstat.coinTxt.text = PlayerPrefs.GetInt("金币").ToString();
            PlayerPrefs.SetInt("冲锋", 1);
            buySpeedUP_ButtonUnlock.SetActive(true);
            buySpeedUP_ButtonP.enabled = true;
        }
        else
        {
            NoCoin._noCoin.ShowMeNoMoney();
        }
    }

    private void BuyShot_Button()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        if (PlayerPrefs.GetInt("金币") >= 3000)
        {
            PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - 3000);
            UIstat._uIstat.coinTxt.text = PlayerPrefs.GetInt("金币").ToString();
            PlayerPrefs.SetInt("射击", 1);
            buyShot_ButtonUnlock.SetActive(true);
            buyShot_ButtonP.enabled = true;
        }
        else
        {
            NoCoin._noCoin.ShowMeNoMoney();
        }
    }

    private void BuyWind_Button()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        if (PlayerPrefs.GetInt("金币") >= 2000)
        {
            PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - 2000);
            UIstat._uIstat.coinTxt.text = PlayerPrefs.GetInt("金币").ToString();
            PlayerPrefs.SetInt("风球", 1);
            buyWind_ButtonUnlock.SetActive(true);
            buyWind_ButtonP.enabled = true;
        }
        else
        {
            NoCoin._noCoin.ShowMeNoMoney();
        }
    }

    private void BuyIce_Button()
    {
        Audio_Controller._myAUD.ButtonMp3Play();
        if (PlayerPrefs.GetInt("金币") >= 1000)
        {
            PlayerPrefs.SetInt("金币", PlayerPrefs.GetInt("金币") - 1000);
            UIstat._uIstat.coinTxt.text = PlayerPrefs.GetInt("金币").ToString();
            PlayerPrefs.SetInt("冰冻", 1);
            buyIce_ButtonUnlock.SetActive(true);
            buyIce_ButtonP.enabled =true;

        }
        else
        {
            NoCoin._noCoin.ShowMeNoMoney();
        }
    }

    /// <summary>
    /// Restores the unlock overlays from saved flags each time the panel opens. Unlike a purchase,
    /// it does not enable the SkeletonGraphic.
    /// </summary>
    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("冰冻") == 1)
        {
            buyIce_ButtonUnlock.SetActive(true);
        }
        if (PlayerPrefs.GetInt("风球") == 1)
        {
            buyWind_ButtonUnlock.SetActive(true);
        }
        if (PlayerPrefs.GetInt("射击") == 1)
        {
            buyShot_ButtonUnlock.SetActive(true);
        }
        if (PlayerPrefs.GetInt("冲锋") == 1)
        {
            buySpeedUP_ButtonUnlock.SetActive(true);
        }
        if (PlayerPrefs.GetInt("黑洞") == 1)
        {
            buyBlack_hole_ButtonUnlock.SetActive(true);
        }
    }
    /// <summary>
    /// 初始化技能购买记录
    /// </summary>
    void InitializeSkillSave()
    {
        // Writes 0 only when the key is absent, so an owned skill (1) is never reset.
        if (!PlayerPrefs.HasKey("冰冻"))
        {
            PlayerPrefs.SetInt("冰冻", 0);
        }
        if (!PlayerPrefs.HasKey("风球"))
        {
            PlayerPrefs.SetInt("风球", 0);
        }
        if (!PlayerPrefs.HasKey("射击"))
        {
            PlayerPrefs.SetInt("射击", 0);
        }
        if (!PlayerPrefs.HasKey("冲锋"))
        {
            PlayerPrefs.SetInt("冲锋", 0);
        }
        if (!PlayerPrefs.HasKey("黑洞"))
        {
            PlayerPrefs.SetInt("黑洞", 0);
        }
    }
}
