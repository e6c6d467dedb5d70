/*
 * Slides a skill level-up panel up or down and counts down a shared skill-point total as its three
 * buttons are clicked. levelupUI raises the panel. Each click spends one point from
 * eventhings.Startskillpoint, and the click that leaves fewer than one point lowers the panel
 * again. Both moves run moveUpUI or moveDownUI every 0.05 s, and a one-second Invoke of stopbutton
 * ends the repeating, so each slide is roughly 20 steps of 9 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelupForSkill : MonoBehaviour {

    public GameObject uilevelupskill;
    public Button button1;
    public Button button2;
    public Button button3;

    /// <summary>
    /// Set by the first instance to run Start; a later instance destroys its own component.
    /// </summary>
    public static LevelupForSkill _LevelupForSkill;

    public Text text_skillpoint;

    private int skillpoint;

    // Use this for initialization
    void Start () {
        if (_LevelupForSkill == null)
        {
            _LevelupForSkill = this;
        }
        else
        {
            Destroy(this);
        }
        button1.onClick.AddListener(upUI);
        button2.onClick.AddListener(upUI);
        button3.onClick.AddListener(upUI);
        skillpoint = eventhings.Startskillpoint;
        text_skillpoint.text = "技能点：" + eventhings.Startskillpoint + " 点";
    }
    void upUI ()
    {
        // The text shows the points left after this click.
        text_skillpoint.text = "技能点：" + --eventhings.Startskillpoint + " 点";
        // Spending the last point slides the panel down.
        if (eventhings.Startskillpoint < 1)
        {
            text_skillpoint.text = "技能点：" + eventhings.Startskillpoint + " 点";
            InvokeRepeating("moveDownUI", 0, 0.05f);
            Invoke("stopbutton", 1);
        }
    }

    public void levelupUI()
    {
        InvokeRepeating("moveUpUI", 0, 0.05f);
        Invoke("stopbutton", 1);
    }
    void moveUpUI ()
    {
        RectTransform rectTransform = uilevelupskill.GetComponent<RectTransform>();
        rectTransform.position = rectTransform.position + new Vector3(0, 9f);
    }
    void moveDownUI()
    {
        RectTransform rectTransform = uilevelupskill.GetComponent<RectTransform>();
        rectTransform.position = rectTransform.position + new Vector3(0, -9f);
    }
    void stopbutton()
    {
        CancelInvoke();
    }
}
