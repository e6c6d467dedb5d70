/*
 * Fills a strip of level numbers from NormalGameLevel's current level, on Start and on every
 * enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class Uistat_level : MonoBehaviour
{

    public Text Textmain;
    public Text Textmain_1;
    public Text Textmain1;
    public Text Textmain2;
    public GameObject image_1;

    private void Start()
    {
        // Skipped when no NormalGameLevel instance exists.
        if (NormalGameLevel._NormalGameLevel != null)
        {
            ShowLevelText(NormalGameLevel._NormalGameLevel.Level);

        }
    }

    internal void ShowLevelText(int i)
    {

        Textmain.text = i.ToString();
        Textmain1.text = (i + 1).ToString();
        Textmain2.text = (i + 2).ToString();
        // Level 1 shows 1, 2 and 3 and hides the previous slot; level 5 also shows 4 in that slot.
        if (i < 2)
        {
            image_1.SetActive(false);
        }
        else
        {
            image_1.SetActive(true);
            Textmain_1.text = (i - 1).ToString();
        }
    }
    private void OnEnable()
    {
        if (NormalGameLevel._NormalGameLevel != null)
        {
            ShowLevelText(NormalGameLevel._NormalGameLevel.Level);

        }
    }
}
