/*
 * Fills a five-slot level strip around level i. The middle shows i, the two slots ahead show i+1
 * and i+2, and the two slots behind show i-1 and i-2 only when those are at least 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Expbang : MonoBehaviour
{
    public Text Textmain;
    public Text Textmain_1;
    public Text Textmain_2;
    public Text Textmain1;
    public Text Textmain2;
    public GameObject image_1;
    public GameObject image_2;

    public static Expbang _expbang;

    // Use this for initialization
    void Awake()
    {
        if (_expbang == null)
            _expbang = this;
        else
            Destroy(this);
    }

    internal void ShowLevelText(int i)
    {
        Textmain.text = i.ToString();
        Textmain1.text = (i + 1).ToString();
        Textmain2.text = (i + 2).ToString();
        // For i = 2, image_1 shows "1" and image_2 stays hidden, because that slot would otherwise
        // show level 0.
        if (i < 2)
            image_1.SetActive(false);
        else
        {
            image_1.SetActive(true);
            Textmain_1.text = (i - 1).ToString();
        }
        if (i < 3)
            image_2.SetActive(false);
        else
        {
            image_2.SetActive(true);
            Textmain_2.text = (i - 2).ToString();
        }
    }
}
