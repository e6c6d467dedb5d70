/*
 * Keeps the gold and diamond labels in step with the amounts stored by MoneyController.
 * ShowMoneyLIKE sets both labels at once, while GunGold and GunDiam play an animation and then
 * count the label up over 40 steps of 0.01 s each.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoldDiamondShowUI : MonoBehaviour
{
	public Text mygold;
	public Text mydiamond;

	public static GoldDiamondShowUI _me;
	public RectTransform star;
	public RectTransform zuanshi;

	//金币动画
	public Animation goldAnim;
	//钻石动画
	public Animation diamAnim;

    void Start()
    {
        // The first instance becomes _me; a later one removes only this component, not its
        // GameObject.
        if (_me == null)
        {
            _me = this;
        }
        else
        {
            Destroy(this);
        }
        ShowMoneyLIKE();

    }


    public void GunGold()
    {
        goldAnim.Play();
        StartCoroutine(GunGoldCoroutine());
    }

    IEnumerator GunGoldCoroutine()
    {
        // The step size is the gap split into 40 whole parts. From 100 to 510 gives 10 per step,
        // which reaches 500, and the line after the loop then sets 510. A gap under 40 gives 0 per
        // step, so only that final line moves the label.
        int difference = MoneyController.AllGold - int.Parse(mygold.text);
        int meici = difference / 40;
        for (int i = 40; i > 0; i--)
        {
            yield return new WaitForSeconds(0.01f);
            if (int.Parse(mygold.text) <= MoneyController.AllGold)
            {
                mygold.text = (int.Parse(mygold.text) + meici).ToString();
            }
            else
            {
                mygold.text = MoneyController.AllGold.ToString();
            }

        }
        mygold.text = MoneyController.AllGold.ToString();
    }
    public void GunDiam()
    {
        diamAnim.Play();
        StartCoroutine(GunDiamCoroutine());
    }

    IEnumerator GunDiamCoroutine()
    {
        int difference = MoneyController.AllDiamonds - int.Parse(mydiamond.text);
        int meici = difference / 40;
        for (int i = 40; i > 0; i--)
        {
            yield return new WaitForSeconds(0.01f);
            if (int.Parse(mydiamond.text) <= MoneyController.AllDiamonds)
            {
                mydiamond.text = (int.Parse(mydiamond.text) + meici).ToString();
            }
            else
            {
                mydiamond.text = MoneyController.AllDiamonds.ToString();
            }
        }
        mydiamond.text = MoneyController.AllDiamonds.ToString();
    }
    public void ShowMoneyLIKE()
    {
        mygold.text = MoneyController.AllGold.ToString();
        mydiamond.text = MoneyController.AllDiamonds.ToString();
    }
}
