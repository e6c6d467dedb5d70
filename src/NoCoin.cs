/*
 * Shows one of two popups, "no money" or "no time", for half a second. Both coroutines share the
 * imshow flag, so while either popup is up, every further request of either kind is dropped rather
 * than queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoCoin : MonoBehaviour {
    public GameObject gobShow;
    public GameObject noTimeShow;

    private bool imshow = false;
    public static NoCoin _noCoin;

    // Use this for initialization
    void Awake()
    {
        // Only the first instance becomes the static accessor, and any later one removes its own
        // component.
        if (_noCoin == null)
            _noCoin = this;
        else
            Destroy(this);
    }

    public void ShowMeNoMoney()
    {
        
        StartCoroutine(ShowMeNoMoney02());
    }
    public void ShowMeNoTime()
    {

        StartCoroutine(ShowMeNoTime02());
    }

    IEnumerator ShowMeNoTime02()
    {
        if (!imshow)
        {
            imshow = true;
            noTimeShow.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            noTimeShow.SetActive(false);
            imshow = false;
        }

    }
    IEnumerator ShowMeNoMoney02()
    {
        if (!imshow)
        {
            imshow = true;
            gobShow.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            gobShow.SetActive(false);
            imshow = false;
        }
    }
}
