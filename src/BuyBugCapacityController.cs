/*
 * Panel that sells one more bug capacity slot for diamonds. The price of the next level,
 * BugCapacity + 1, is looked up each time the panel is enabled. A click shows a banner when gems
 * fall short, or else deducts the gems and raises BugCapacity; either way the panel then hides
 * itself.
 */
using UnityEngine;
using CoffeeBean;
using UnityEngine.UI;

public class BuyBugCapacityController : MonoBehaviour
{
    public Button buyBtn;
    public Text costText;
    private int costNum;

    // Start is called before the first frame update
    void Start()
    {
        buyBtn.onClick.AddListener(OnClickBuyBtn);
    }

    void OnEnable() {
        UpdateView();
    }

    void UpdateView() {
        BugCapacityData bugCapacityData = SnakeInfoManager.Instance.GetBugCapacityData(SnakeInfoManager.Instance.BugCapacity + 1);
        costNum = bugCapacityData.diamonds;
        costText.text = costNum.ToString();
    }

    void OnClickBuyBtn() {
        int myGemNum = SnakeInfoManager.Instance.GemNum;
        if (myGemNum < costNum) {
            BannerTips.Show("钻石不足");
        } else {
            SnakeInfoManager.Instance.GemNum -= costNum;
            SnakeInfoManager.Instance.BugCapacity += 1;
        }
        gameObject.SetActive(false);
    }
}
