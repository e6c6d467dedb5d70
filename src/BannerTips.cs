/*
 * Shows a text banner through one lazily created instance that survives scene loads; each call
 * sets the text and replays the banner's animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerTips : MonoBehaviour
{
    public Transform tipsTf;
    public Text tipsText;
    public Animation anim;
    static BannerTips instance;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public static void ShowCCED(string text)
    {
        // Integer arithmetic: a 1920-pixel-high screen gives 1920/4*4/5 = 384 here and 1920/2*2/3
        // = 640 in the overload below.
        Show(text, Screen.height / 4 * 4 / 5, 0);
    }

    public static void Show(string text)
    {
        Show(text, Screen.height / 2 * 2 / 3, 0);
    }

    public static void Show(string text, float y, float x = 0)
    {
        if (instance == null)
        {
            instance = Instantiate(Resources.Load<GameObject>("Prefab/Ui/bannerTips")).GetComponent<BannerTips>();
            instance.ShowText(text);
            return;
        }

        instance.ShowText(text);
    }

    public void ShowText(string text)
    {
        instance.tipsText.text = text;
        // Stopping first makes a repeated call restart the animation from its beginning.
        instance.anim.Stop();
        instance.anim.Play();
    }
}
