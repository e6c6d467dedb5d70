/*
 * Picks which monster type to place: each of the eight buttons moves the highlight frame xuankuang
 * onto itself and stores its number, 1 to 8, in nowXuanZhe for ClickBackground to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditMonSpos : MonoBehaviour
{
    /// <summary>
    /// ClickBackground indexes this with nowXuanZhe - 1, so all eight buttons need at least eight
    /// entries.
    /// </summary>
    public GameObject[] Mons;
    public Button b1, b2, b3, b4, b5, b6, b7, b8;
    /// <summary>
    /// Starts at 1 to match b1, but xuankuang does not move until a button is clicked.
    /// </summary>
    public int nowXuanZhe = 1;
    public Image xuankuang;

    private void Awake()
    {
        b1.onClick.AddListener(B1);
        b2.onClick.AddListener(B2);
        b3.onClick.AddListener(B3);
        b4.onClick.AddListener(B4);
        b5.onClick.AddListener(B5);
        b6.onClick.AddListener(B6);
        b7.onClick.AddListener(B7);
        b8.onClick.AddListener(B8);
    }

    private void B8()
    {
        xuankuang.rectTransform.position = b8.GetComponent<RectTransform>().position;
        nowXuanZhe = 8;
    }

    private void B7()
    {
        xuankuang.rectTransform.position = b7.GetComponent<RectTransform>().position;
        nowXuanZhe = 7;
    }

    private void B6()
    {
        xuankuang.rectTransform.position = b6.GetComponent<RectTransform>().position;
        nowXuanZhe = 6;
    }

    private void B5()
    {
        xuankuang.rectTransform.position = b5.GetComponent<RectTransform>().position;
        nowXuanZhe = 5;
    }

    private void B4()
    {
        xuankuang.rectTransform.position = b4.GetComponent<RectTransform>().position;
        nowXuanZhe = 4;
    }

    private void B3()
    {
        xuankuang.rectTransform.position = b3.GetComponent<RectTransform>().position;
        nowXuanZhe = 3;
    }

    private void B2()
    {
        xuankuang.rectTransform.position = b2.GetComponent<RectTransform>().position;
        nowXuanZhe = 2;
    }

    private void B1()
    {
        xuankuang.rectTransform.position = b1.GetComponent<RectTransform>().position;
        nowXuanZhe = 1;
    }
}
