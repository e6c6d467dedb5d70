/*
 * Button handler that closes this tip and opens the capacity purchase panel only while BugCapacity
 * is below MaxBugCapacity; at the cap it shows a banner instead.
 */
using UnityEngine;
using UnityEngine.UI;
using CoffeeBean;

public class BuyBugCapacityTipsController : MonoBehaviour
{
    public Button buyBtn;
    public GameObject buyBugCapacityObj;

    // Start is called before the first frame update
    void Start()
    {
        buyBtn.onClick.AddListener(OnClickBuyBtn);
    }

    void OnClickBuyBtn() {
        gameObject.SetActive(false);
        if (SnakeInfoManager.Instance.BugCapacity < SnakeInfoManager.Instance.MaxBugCapacity) {
            buyBugCapacityObj.SetActive(true);
        } else {
            BannerTips.Show("队列容量已达到上限");
        }
    }
}
