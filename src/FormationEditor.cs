/*
 * Selects the formation shape: five buttons, or the keys U, I, O, P and [, set the static xuanzeID
 * to a value from 1 to 5. BackColor turns all five buttons white, then the chosen one is painted
 * red. The static _formationEditor exposes the Text fields that ClickBackground parses for count,
 * spacing, grid size, angle and radius.
 */
using UnityEngine;
using UnityEngine.UI;

public class FormationEditor : MonoBehaviour
{
    public Button Dange, Hang, lie, Zhenlie, Quan;

    /// <summary>
    /// These are read as text on every click, and an empty field means ClickBackground's default
    /// value.
    /// </summary>
    public Text count, interval, heng, shu,jiaodu,banjin;

    public static FormationEditor _formationEditor;
    /// <summary>
    /// Static, so it outlives any one instance; Awake sets it back to 1 with the matching
    /// highlight.
    /// </summary>
    public static int xuanzeID = 1;

    private void Awake()
    {
        _formationEditor = this;
        Dange.onClick.AddListener(OnDange);
        Hang.onClick.AddListener(OnHang);
        lie.onClick.AddListener(OnLie);
        Zhenlie.onClick.AddListener(OnZhenlie);
        Quan.onClick.AddListener(OnQuan);

        BackColor();
        Dange.GetComponent<Image>().color = Color.red;
        xuanzeID = 1;
    }

    private void Update()
    {
        // GetKeyDown fires once per press, unlike ClickBackground's held-key check.
        if (Input.GetKeyDown(KeyCode.U))
        {
            OnDange();
        }

        
        
        if (Input.GetKeyDown(KeyCode.I))
        {
            OnHang();
        }
        
        
        if (Input.GetKeyDown(KeyCode.O))
        {
            OnLie();
        }
       
        if (Input.GetKeyDown(KeyCode.P))
        {
            OnZhenlie();
        }

        if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            OnQuan();
        }
    }

    private void OnQuan()
    {
        BackColor();
        Quan.GetComponent<Image>().color = Color.red;
        xuanzeID = 5;
    }

    private void OnZhenlie()
    {
        BackColor();
        Zhenlie.GetComponent<Image>().color = Color.red;
        xuanzeID = 4;
    }

    private void OnLie()
    {
        BackColor();
        lie.GetComponent<Image>().color = Color.red;
        xuanzeID = 3;
    }

    private void OnHang()
    {
        BackColor();
        Hang.GetComponent<Image>().color = Color.red;
        xuanzeID = 2;
    }

    private void OnDange()
    {
        BackColor();
        Dange.GetComponent<Image>().color = Color.red;
        xuanzeID = 1;
    }

    void BackColor()
    {
        lie.GetComponent<Image>().color = Color.white;
        Dange.GetComponent<Image>().color = Color.white;
        Hang.GetComponent<Image>().color = Color.white;
        Zhenlie.GetComponent<Image>().color = Color.white;
        Quan.GetComponent<Image>().color = Color.white;
    }
}
