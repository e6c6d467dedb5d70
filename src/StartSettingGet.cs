/*
 * Applies saved control settings to the player 0.3 s after start and writes defaults for any
 * missing keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartSettingGet : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(StartSettingGet_Coroutine());
    }

    IEnumerator StartSettingGet_Coroutine()
    {
        // eventhings.playercq must be set by the time this delay ends.
        yield return new WaitForSeconds(0.3f);
        GetAndSetJoyMove();
    }

    void GetAndSetJoyMove()
    {
        // A missing first key is stored as 0 and turns zhongli off; stored values other than 0 or
        // 1 leave zhongli unchanged.
        if (!PlayerPrefs.HasKey("重力"))
        {
            PlayerPrefs.SetInt("重力", 0);
            eventhings.playercq.GetComponent<move>().zhongli = false;
        }
        else
        {
            if (PlayerPrefs.GetInt("重力") == 1)
            {
                eventhings.playercq.GetComponent<move>().zhongli = true;
            }
            else if (PlayerPrefs.GetInt("重力") == 0)
            {
                eventhings.playercq.GetComponent<move>().zhongli = false;
            }
        }
        if (!PlayerPrefs.HasKey("遥感"))
        {
            PlayerPrefs.SetInt("遥感", 0);
        }
        // A stored 1 selects joyMoveControl 0; any other value selects 1.
        if (PlayerPrefs.GetInt("遥感") == 1)
        {
            eventhings.joyMoveControl = 0;
        }
        else
        {
            eventhings.joyMoveControl = 1;
        }
        // The third key is only given its default of 1 here and is not applied.
        if (!PlayerPrefs.HasKey("震动"))
        {
            PlayerPrefs.SetInt("震动", 1);
        }
    }
}
