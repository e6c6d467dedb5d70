/*
 * Drives the pause panel: resume, ending the level with a confirmation, and toggles for joystick
 * layout, gravity, vibration, background music and sound effects. Each toggle flips an int in
 * PlayerPrefs and then re-runs a refresh method. That method swaps the button sprites and pushes
 * the value to eventhings, the player's move component or the audio controller. Awake wires every
 * button and runs each refresh once, so the panel opens showing the stored settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseGameUINormal : MonoBehaviour
{
	public Button backToGameButton;
    public Button backToGameButton2;
    public Button endGameButton;

    public Button joyMove1;
    public Button joyMove2;
    public Image ImagejoyMove1;
    public Image ImagejoyMove2;
    /// <summary>
    /// Mirrors the stored 遥感 key: true means 1.
    /// </summary>
    bool joyMove = true;
    public RectTransform pos1;
    public RectTransform pos2;



    public Button zhongli;        //重力按钮
    public Image zhongliImage;    // 重力图片

    public Button zhendong;        //震动按钮
    public Image zhendongImage;    //震动图片

    public Button musicBack;        //背景音乐按钮
    public Button musicAtts;          //音效按钮
    public Image musicBackImage;    //背景音乐图片
    public Image musicAttsImage;      //音效图片

    public Sprite buttonOn01;   //按钮开
    public Sprite buttonOn02;   //按钮开
    public Sprite buttonOff01;     //按钮关
    public Sprite buttonOff02;     //按钮关


    void Awake()
    {
        backToGameButton.onClick.AddListener(BackToGame);
        backToGameButton2.onClick.AddListener(BackToGame);
        endGameButton.onClick.AddListener(EndGame01);
        joyMove1.onClick.AddListener(JoySwitchMove);
        joyMove2.onClick.AddListener(JoySwitchMove);
        zhendong.onClick.AddListener(Zhendong);
        musicBack.onClick.AddListener(MusicBack);
        musicAtts.onClick.AddListener(MusicAtts);
        zhongli.onClick.AddListener(Zhongli);
		yes_button.onClick.AddListener(EndGame02);
        no_button.onClick.AddListener(No_button);
        // Outside a level the end-game button is hidden. Inside one, the joystick UI, if present,
        // is hidden while the panel is open and is shown again by BackToGame or No_button.
        if (!NormalGameLevel._NormalGameLevel.InTheLevel)
        {
            endGameButton.gameObject.SetActive(false);
        }
        else if (UiMainNormal._uiMain.UI_Joy != null)
        {
            UiMainNormal._uiMain.UI_Joy.SetActive(false);
        }


        InitializationJoy();
        InitializationMusic();
        GetZhongli();
        GetZhendong();
    }

    private void Zhongli()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        // GetInt yields 0 for a missing key, so a first toggle stores 1.
        if (PlayerPrefs.GetInt("重力") == 1)
        {
            PlayerPrefs.SetInt("重力", 0);
        }
        else
        {
            PlayerPrefs.SetInt("重力", 1);
        }
        InitializationZhongli();
    }
	private void No_button()
	{
        Audio_Controller._myAUD.Button02Mp3Play();
        // Restores time, shows the joystick again inside a level and closes the whole panel.
        // B5 creates the panel with no timeScale change, so time is presumably paused elsewhere.
        Time.timeScale = 1;
        if (NormalGameLevel._NormalGameLevel.InTheLevel)
        {
            UiMainNormal._uiMain.UI_Joy.SetActive(true);
        }
		Destroy(this.gameObject);
    }
	private void EndGame01()
	{
        Audio_Controller._myAUD.Button02Mp3Play();
        // Only opens the confirmation; yes_button leads to EndGame02 and no_button to No_button,
        // both wired in Awake.
        querenUI.SetActive(true);
    }
    private void Zhendong()
    {
        // Unlike the other toggles, this one plays no click sound.
        if (PlayerPrefs.GetInt("震动") == 1)
        {
            PlayerPrefs.SetInt("震动", 0);
        }
        else
        {
            PlayerPrefs.SetInt("震动", 1);
        }
        SetZhendong();
    }

    private void InitializationMusic()
    {
        if (PlayerPrefs.GetInt("音乐") == 1)
        {
            musicBack.GetComponent<Image>().sprite = buttonOn01;
            musicBackImage.sprite = buttonOn02;
        }
        else
        {
            musicBack.GetComponent<Image>().sprite = buttonOff01;
            musicBackImage.sprite = buttonOff02;
        }
        // BackMp3 runs on every refresh, so it is called again right after each 音乐 or 音效 change.
        Audio_Controller._myAUD.BackMp3();
        if (PlayerPrefs.GetInt("音效") == 1)
        {
            musicAtts.GetComponent<Image>().sprite = buttonOn01;
            musicAttsImage.sprite = buttonOn02;
        }
        else
        {
            musicAtts.GetComponent<Image>().sprite = buttonOff01;
            musicAttsImage.sprite = buttonOff02;
        }
    }
    private void MusicBack()
    {
        if (PlayerPrefs.GetInt("音乐") == 1)
        {
            PlayerPrefs.SetInt("音乐", 0);
        }
        else
        {
            PlayerPrefs.SetInt("音乐", 1);
        }
        InitializationMusic();
        Audio_Controller._myAUD.Button02Mp3Play();
    }
    private void MusicAtts()
    {
        if (PlayerPrefs.GetInt("音效") == 1)
        {
            PlayerPrefs.SetInt("音效", 0);
        }
        else
        {
            PlayerPrefs.SetInt("音效", 1);
        }
        InitializationMusic();
        Audio_Controller._myAUD.Button02Mp3Play();
    }

    private void JoySwitchMove()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        if (joyMove)
        {
            joyMove = false;
            PlayerPrefs.SetInt("遥感", 0);
        }
        else
        {
            joyMove = true;
            PlayerPrefs.SetInt("遥感", 1);
        }
        MoveJoy();
        // Changing the joystick layout always writes 0 to the gravity key and refreshes its
        // button, so a layout change leaves gravity off whatever it was before.
        PlayerPrefs.SetInt("重力", 0);
        InitializationZhongli();
    }
    void MoveJoy()
    {
        // When joyMove is true, joyMove1 goes to pos1 and joyMove2 to pos2 with joyMoveControl 0;
        // when it is false the two positions swap and joyMoveControl becomes 1.
        if (joyMove)
        {
            joyMove1.GetComponent<RectTransform>().position = pos1.position;
            joyMove2.GetComponent<RectTransform>().position = pos2.position;
            eventhings.joyMoveControl = 0;
        }
        else
        {
            joyMove1.GetComponent<RectTransform>().position = pos2.position;
            joyMove2.GetComponent<RectTransform>().position = pos1.position;
            eventhings.joyMoveControl = 1;
        }
    }

    public GameObject querenUI;
    public Button yes_button;
    public Button no_button;
	private void EndGame02()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        // Leaves the level through UiMainNormal, then destroys this panel.
        UiMainNormal._uiMain.OutLevel();
        Destroy(this.gameObject);
    }

    private void BackToGame()
    {
        Audio_Controller._myAUD.Button02Mp3Play();
        // Resumes normal time, restores the joystick UI inside a level and closes the panel, the
        // same steps as No_button.
        Time.timeScale = 1;
        if (NormalGameLevel._NormalGameLevel.InTheLevel)
        {
            UiMainNormal._uiMain.UI_Joy.SetActive(true);
        }
        Destroy(this.gameObject);
    }

    void InitializationJoy()
    {
        // With no stored choice the key defaults to 0, so a fresh install starts with joyMove
        // false and joyMoveControl 1.
        if (!PlayerPrefs.HasKey("遥感"))
        {
            PlayerPrefs.SetInt("遥感", 0);
        }

        if (PlayerPrefs.GetInt("遥感") == 1)
        {
            joyMove = true;
            eventhings.joyMoveControl = 0;
        }
        else
        {
            joyMove = false;
            eventhings.joyMoveControl = 1;
        }

        MoveJoy();
    }

    void GetZhongli()
    {
        if (!PlayerPrefs.HasKey("重力"))
        {
            PlayerPrefs.SetInt("重力", 0);
        }

        InitializationZhongli();
    }

    private void InitializationZhongli()
    {
        // The flag is also written to the move component on eventhings.playercq, not just shown on
        // the button.
        if (PlayerPrefs.GetInt("重力") == 1)
        {
            zhongli.GetComponent<Image>().sprite = buttonOn01;
            zhongliImage.sprite = buttonOn02;
            eventhings.playercq.GetComponent<move>().zhongli = true;
        }
        else
        {
            zhongli.GetComponent<Image>().sprite = buttonOff01;
            zhongliImage.sprite = buttonOff02;
            eventhings.playercq.GetComponent<move>().zhongli = false;
        }
    }

    void GetZhendong()
    {
        if (!PlayerPrefs.HasKey("震动"))
        {
            // Vibration defaults to on (1), unlike joystick and gravity, which default to 0.
            PlayerPrefs.SetInt("震动", 1);
        }

        SetZhendong();
    }
    void SetZhendong()
    {
        // Only 0 counts as off; any other stored value shows the on sprites.
        if (PlayerPrefs.GetInt("震动") == 0)
        {
            zhendong.GetComponent<Image>().sprite = buttonOff01;
            zhendongImage.sprite = buttonOff02;
        }
        else
        {
            zhendong.GetComponent<Image>().sprite = buttonOn01;
            zhendongImage.sprite = buttonOn02;
        }
    }
}
