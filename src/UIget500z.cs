/*
 * Grants 500 diamonds once when lin500 is pressed, refreshes the diamond counter and removes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIget500z : MonoBehaviour
{
    public Button lin500;
    bool linle500;
    // Start is called before the first frame update
    void Start()
    {
        lin500.onClick.AddListener(Lin500);
    }


    void Lin500()
    {
        // Blocks a second press before the deferred Destroy takes effect.
        if (linle500)
        {
            return;
        }
        linle500 = true;
        MoneyController.AllDiamonds += 500;
        GoldDiamondShowUI._me.GunDiam();
        Destroy(gameObject);
    }
}
