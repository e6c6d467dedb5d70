/*
 * Shows the update prompt, with the newest version taken from the last ReadVersionDictionary entry
 * and the running Application.version. Yes opens the channel's download page and no closes the
 * prompt.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CoffeeBean;

public class UIupate : MonoBehaviour
{
    public RectTransform midPos;
    public Text newVersion;
    public Text nowVersion;
    public Button yes;
    public Button no;

    void Start()
    {
        no.onClick.AddListener(DesMe);
        yes.onClick.AddListener(YesToUpate);
        string value =txt_controller.ReadVersionDictionary.Last().Value.version;
        newVersion.text = "最新版本号:<color=yellow>" + value + "</color>";
        nowVersion.text = "当前版本号:<color=yellow>" + Application.version + "</color>";
    }

    /// <summary>
    /// Forces the update by removing the close button and centring the yes button.
    /// </summary>
    public void MustUpate()
    {
        no.gameObject.SetActive(false);
        yes.GetComponent<RectTransform>().position = midPos.position;
    }
    void YesToUpate()
    {
        // Channels other than 1, 2 and 3 open nothing.
        switch (ZalviniaSystem.Channel)
        {
            case 1:
                Application.OpenURL(ZalviniaSystem.taptapURL);
                break;
            case 2:
                Application.OpenURL(ZalviniaSystem.kuaibaoURL);
                break;
            case 3:
                Application.OpenURL(ZalviniaSystem.leleURL);
                break;
        }
    }

    void DesMe() => Destroy(gameObject);
}
