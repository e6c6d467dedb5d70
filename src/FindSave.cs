/*
 * Polls the monster's MonHP every 0.2 s and compares WaitTimeS, RepeatCountTime and CountS with
 * the last values seen. When any of them differs, it shows the save warning, so timing edits mark
 * the wave as unsaved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FindSave : MonoBehaviour
{
    private MonHP monHP;
    private float waitTime,repeatCountTime;
    private int countS;
    void Start()
    {
        monHP = GetComponent<MonHP>();
        StartCoroutine(GetParameters());
    }

    private IEnumerator GetParameters()
    {
        // The first snapshot is taken after 0.2 s, so values set before then raise no warning.
        yield return new WaitForSeconds(0.2f);
        waitTime = monHP.WaitTimeS;
        repeatCountTime = monHP.RepeatCountTime;
        countS = monHP.CountS;
        StartCoroutine(CircularJudgment());
    }

    private IEnumerator CircularJudgment()
    {
        if (waitTime != monHP.WaitTimeS)
        {
            waitTime = monHP.WaitTimeS;
            WarringToSave._WarringToSave.WarringStart();
        }
        if (repeatCountTime != monHP.RepeatCountTime)
        {
            repeatCountTime = monHP.RepeatCountTime;
            WarringToSave._WarringToSave.WarringStart();
        }
        if (countS!= monHP.CountS)
        {
            countS = monHP.CountS;
            WarringToSave._WarringToSave.WarringStart();
        }
        yield return new WaitForSeconds(0.2f);
        // Each pass schedules the next one by starting a new coroutine, so polling continues for
        // the object's lifetime.
        StartCoroutine(CircularJudgment());
    }
}
