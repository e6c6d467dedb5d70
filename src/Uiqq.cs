/*
 * Redeem-code dialog that compares the typed text with four fixed codes, each of which grants a
 * one-time gold or diamond reward. Awake gives every code a zero use count in PlayerPrefs. A code
 * pays only while its count is below 1; after that it just shows an already-claimed banner. Each
 * grant adds currency, rolls the counter in the top bar and flies an effect from a marker in this
 * dialog to that counter.
 */
using UnityEngine;
using Spine.Unity;
using CoffeeBean;
using UnityEngine.UI;

public class Uiqq : MonoBehaviour
{
    public Button closebutton;
    public Text shurutext;
    public Button queren;

    void Awake()
    {
        // Seeding leaves existing counts alone, so codes claimed in earlier sessions stay claimed.
        if (!PlayerPrefs.HasKey("yuandankuaile624"))
        {
            PlayerPrefs.SetInt("yuandankuaile624" , 0);
        }
        if (!PlayerPrefs.HasKey("yuhuagong624"))
        {
            PlayerPrefs.SetInt("yuhuagong624" , 0);
        }
        if (!PlayerPrefs.HasKey("cc666"))
        {
            PlayerPrefs.SetInt("cc666" , 0);
        }
        if (!PlayerPrefs.HasKey("cc725"))
        {
            PlayerPrefs.SetInt("cc725" , 0);
        }
    }
    
    void Start()
    {
        closebutton.onClick.AddListener(Closebutton);
        queren.onClick.AddListener(QuerenButton);
    }

    void QuerenButton()
    {
        // Matching is exact and case-sensitive on the Text contents. Input that matches no code
        // does nothing and shows no banner.
        if (shurutext.text == "yuandankuaile624")
        {
            if (PlayerPrefs.GetInt("yuandankuaile624") < 1)
            {
                BannerTips.Show("恭喜您获得奖励");
                // Raising the count to 1 blocks any further claim of this code.
                PlayerPrefs.SetInt("yuandankuaile624" , PlayerPrefs.GetInt("yuandankuaile624") + 1);
                MoneyController.AllDiamonds += 1000;
                GoldDiamondShowUI._me.GunDiam();
                // The effect starts at ccedpos, found by a full path that expects this dialog to
                // be a clone under the logo image.
                VFXUtil.PlayJewel("Canvas-UIMain/logo-Image(Clone)/Ui_qq(Clone)/ccedpos" , "Canvas-UIMain/Gold&Diamonds(Clone)/Diamonds-Image/Image", 0.5f, 5f);
            }
            else
            {
                BannerTips.Show("您已经领取过了");
            }
        }
        else if (shurutext.text == "yuhuagong624")
        {
            if (PlayerPrefs.GetInt("yuhuagong624") < 1)
            {
                BannerTips.Show("恭喜您获得奖励");
                PlayerPrefs.SetInt("yuhuagong624" , PlayerPrefs.GetInt("yuhuagong624") + 1);
                // This code gives 3000 gold, the last two give 10000 gold each, and the first
                // gives 1000 diamonds.
                MoneyController.AllGold += 3000;
                GoldDiamondShowUI._me.GunGold();
                VFXUtil.PlayStar("Canvas-UIMain/logo-Image(Clone)/Ui_qq(Clone)/ccedpos" , "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image", 0.5f, 5f);
            }
            else
            {
                BannerTips.Show("您已经领取过了");
            }
        }
        else if (shurutext.text == "cc666")
        {
            if (PlayerPrefs.GetInt("cc666") < 1)
            {
                BannerTips.Show("恭喜您获得奖励");
                PlayerPrefs.SetInt("cc666" , PlayerPrefs.GetInt("cc666") + 1);
                MoneyController.AllGold += 10000;
                GoldDiamondShowUI._me.GunGold();
                VFXUtil.PlayStar("Canvas-UIMain/logo-Image(Clone)/Ui_qq(Clone)/ccedpos" , "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image", 0.5f, 5f);
            }
            else
            {
                BannerTips.Show("您已经领取过了");
            }
        }
        else if (shurutext.text == "cc725")
        {
            if (PlayerPrefs.GetInt("cc725") < 1)
            {
                BannerTips.Show("恭喜您获得奖励");
                PlayerPrefs.SetInt("cc725" , PlayerPrefs.GetInt("cc725") + 1);
                MoneyController.AllGold += 10000;
                GoldDiamondShowUI._me.GunGold();
                VFXUtil.PlayStar("Canvas-UIMain/logo-Image(Clone)/Ui_qq(Clone)/ccedpos" , "Canvas-UIMain/Gold&Diamonds(Clone)/Gold-Image/Image", 0.5f, 5f);
            }
            else
            {
                BannerTips.Show("您已经领取过了");
            }
        }
    }

    void Closebutton()
    {
        // Closing destroys the dialog; claims already made stay recorded in PlayerPrefs.
        Destroy(gameObject);
    }
}
