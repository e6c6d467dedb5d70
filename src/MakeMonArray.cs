/*
 * Switches monster spawning between four groups of spawn objects and flashes the two edge arrows
 * that belong to the chosen group. MonsterPosS picks a group different from the previous one,
 * activates only that group's objects and runs the warning animation. The animation clears all
 * four arrows when it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MakeMonArray : MonoBehaviour
{
    public GameObject[] shua1;
    public GameObject[] shua2;
    public GameObject[] shua3;
    public GameObject[] shua4;
    public GameObject[] shuaAll;
    public Image top;
    public Image down;
    public Image left;
    public Image right;
    int lastGroup;
    internal void MonsterPosS()
    {
        int group;
        // Random.Range(1, 5) gives 1 to 4. The loop never repeats the previous group, while the
        // first call can pick any group because lastGroup starts at 0.
        do
        {
            group = UnityEngine.Random.Range(1, 5);
        } while (group == lastGroup);
        lastGroup = group;
        switch (group)
        {
            case 1:
                ShowPos(shua1);
                StartCoroutine(ShowWaring(top, right));
                break;
            case 2:
                ShowPos(shua2);
                StartCoroutine(ShowWaring(down, right));
                break;
            case 3:
                ShowPos(shua3);
                StartCoroutine(ShowWaring(down, left));
                break;
            case 4:
                ShowPos(shua4);
                StartCoroutine(ShowWaring(top, left));
                break;
        }
    }

    /// <summary>
    /// Hides every object in shuaAll first and then shows the group, so objects listed in both end
    /// up visible.
    /// </summary>
    private void ShowPos(GameObject[] shuaS)
    {
        foreach (var item in shuaAll)
        {
            item.SetActive(false);
        }
        foreach (var item in shuaS)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Runs three cycles of a fade from full alpha to 0.1 and back, in 0.15 s steps with five waits
    /// each, for about 2.25 s in all.
    /// </summary>
    IEnumerator ShowWaring(Image g1, Image g2)
    {
        for (int i = 3; i > 0; i--)
        {
            g1.color = g2.color = Color.white;
            yield return new WaitForSeconds(0.15f);
            g1.color = g2.color = new Color(1, 1, 1, 0.7f);
            yield return new WaitForSeconds(0.15f);
            g1.color = g2.color = new Color(1, 1, 1, 0.3f);
            yield return new WaitForSeconds(0.15f);
            g1.color = g2.color = new Color(1, 1, 1, 0.1f);
            yield return new WaitForSeconds(0.15f);
            g1.color = g2.color = new Color(1, 1, 1, 0.3f);
            yield return new WaitForSeconds(0.15f);
            g1.color = g2.color = new Color(1, 1, 1, 0.7f);
        }
        top.color = down.color = left.color = right.color = Color.clear;
    }
}
