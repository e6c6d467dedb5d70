/*
 * Runs the in-game pause menu and its settings switches, each saved in PlayerPrefs as 0 or 1.
 * Awake wires the buttons and then restores the joystick layout, the music and effect switches and
 * the gravity switch from those keys. Pausing sets Time.timeScale to 0, and every way out of the
 * menu sets it back to 1. Ending a run goes through a confirmation panel and then resets shared
 * state in eventhings, GamepLevel, UIGameOver and UIstat for a fresh run.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseGameUI : MonoBehaviour
{
	public Button myPauseButton;
	public GameObject PauseUI;
	public Button backToGameButton;
	public Button backToGameButton2;
	public Button endGameButton;

	public Button joyMove1;
	public Button joyMove2;
	public RectTransform pos1;
	public RectTransform pos2;
	/// <summary>
	/// Mirrors the 遥感 key: true when it holds 1, which puts joyMove1 at pos1 and sets
	/// joyMoveControl to 0.
	/// </summary>
	bool joyMove = true;

	public Button zhongli;
	public Image zhongliImage;

	public Button musicBack;
	public Button musicAtts;
	public Image musicBackImage;
	public Image musicAttsImage;

	public Sprite buttonOn01;
	public Sprite buttonOn02;
	public Sprite buttonOff01;
	public Sprite buttonOff02;

	public GameObject querenUI;
	public Button yes_button;
	public Button no_button;

    private void Awake()
    {
		myPauseButton.onClick.AddListener(PushPause);
		backToGameButton.onClick.AddListener(BackToGame);
		backToGameButton2.onClick.AddListener(BackToGame);
		endGameButton.onClick.AddListener(EndGame01);
		joyMove1.onClick.AddListener(JoySwitchMove);
		joyMove2.onClick.AddListener(JoySwitchMove);
		musicBack.onClick.AddListener(MusicBack);
		musicAtts.onClick.AddListener(MusicAtts);
		zhongli.onClick.AddListener(Zhongli);
		yes_button.onClick.AddListener(EndGame02);
		no_button.onClick.AddListener(No_button);

		InitializationJoy();
		InitializationMusic();
		GetZhongli();
	}

    /// <summary>
    /// Flips 重力 between 0 and 1, then redraws the switch. A missing key reads as 0, so the first
    /// press turns it on.
    /// </summary>
    private void Zhongli()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		if (PlayerPrefs.GetInt("重力")==1)
        {
			PlayerPrefs.SetInt("重力",0);
		}
        else
        {
			PlayerPrefs.SetInt("重力",1);
        }
		InitializationZhongli();
	}

    /// <summary>
    /// Cancel on the confirmation panel closes both panels and resumes at normal speed instead of
    /// going back to the pause panel.
    /// </summary>
    private void No_button()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		PauseUI.SetActive(false);
		querenUI.SetActive(false);
		Time.timeScale = 1;
	}

    private void InitializationMusic()
    {
		if (PlayerPrefs.GetInt("音乐")==1)
        {
			musicBack.GetComponent<Image>().sprite = buttonOn01;
			musicBackImage.sprite = buttonOn02;
		}
        else
        {
			musicBack.GetComponent<Image>().sprite = buttonOff01;
			musicBackImage.sprite = buttonOff02;
		}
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
			PlayerPrefs.SetInt("音乐",0);
		}
        else
        {
			PlayerPrefs.SetInt("音乐",1);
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

    /// <summary>
    /// Changing the joystick side also forces gravity off, whatever it was. Example: joyMove true
    /// becomes false, 遥感 is saved as 0, MoveJoy swaps the two buttons, and then 重力 is set to 0 and
    /// its switch redrawn.
    /// </summary>
    private void JoySwitchMove()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		if (joyMove)
		{
			joyMove = false;
			PlayerPrefs.SetInt("遥感",0);
		}
        else
        {
			joyMove = true;
			PlayerPrefs.SetInt("遥感",1);
		}
		MoveJoy();
		PlayerPrefs.SetInt("重力", 0);
		InitializationZhongli();
	}

    private void MoveJoy()
    {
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

	/// <summary>
	/// Confirmed end of run. It tears down the run and restores the start state without opening the
	/// settlement screen, so unlike UIGameOver.GoTosettlementUI it credits no coins or diamonds.
	/// Only the kill record may change.
	/// </summary>
	private void EndGame02()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		eventhings.playercq.GetComponent<move>().CancelCharge();//结束冲锋
		GamepLevel._gamepLevel.StopAllCoroutines();
		eventhings.PlayerAllSpeed = 0;
		// The child count is read once. Destroy takes effect at the end of the frame, so the
		// indexes stay valid while the loop runs.
		for (int i = eventhings.AllHeroS_GameObject.transform.childCount, j = 0; j < i; j++)
		{
			Destroy(eventhings.AllHeroS_GameObject.transform.GetChild(j).gameObject);
		}
		eventhings.heroTranS.Clear();
		eventhings.playercq.GetComponent<SpriteRenderer>().color = Color.clear;
		eventhings.playerCoins = 0;
		if (Application.platform == RuntimePlatform.Android)
		{
			Umeng.Analytics.Event("HB_2001", eventhings.playerkill.ToString());
		}
		// Kills are compared with the stored best before playerkill is cleared below. A tie leaves
		// the record as it is.
		if (eventhings.playerkill > PlayerPrefs.GetInt("击杀"))
		{
			PlayerPrefs.SetInt("击杀", eventhings.playerkill);
			if (Application.platform == RuntimePlatform.Android)
			{
				Umeng.Analytics.Event("HB_2002", PlayerPrefs.GetInt("击杀").ToString());
			}
		}
		eventhings.playerkill = 0;
		UIGameOver._UIGameOver.imdead = false;
		PlayerHP._playerHP.gameObject.GetComponent<CircleCollider2D>().enabled = true;
		Time.timeScale = 1;
		UIGameOver._UIGameOver.StopAllCoroutines();
		GamepLevel._gamepLevel.StopAllCoroutines();
		UIGameOver._UIGameOver.DestroyAllCloneS();
		eventhings.playercq.transform.position = Vector2.zero;
		FightCamera._fightCamera.GobackZero();
		GamepLevel._gamepLevel.myEXP = 0;
		GamepLevel._gamepLevel.gameEndlessLevel = 1;
		UIstat._uIstat.gameObject.SetActive(true);
		UIstat._uIstat.UIreduction();
		if (Application.platform == RuntimePlatform.Android)
		{
			Umeng.Analytics.Event("ZD_100301");
		}
		UIGameOver._UIGameOver.ResurrectedrOne = 0;
		gameObject.SetActive(false);
		PauseUI.SetActive(false);
		querenUI.SetActive(false);
	}

    private void BackToGame()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		Time.timeScale = 1;
		PauseUI.SetActive(false);
	}

	private void EndGame01()
	{
		Audio_Controller._myAUD.Button02Mp3Play();
		PauseUI.SetActive(false);
		querenUI.SetActive(true);
	}

	private void PushPause()
    {
		Audio_Controller._myAUD.Button02Mp3Play();
		// A time scale of 0 stops scaled-time movement and WaitForSeconds waits while the panel is
		// open. UI clicks still arrive, so the menu keeps working.
		Time.timeScale = 0;
		PauseUI.SetActive(true);
        
	}

	/// <summary>
	/// A missing 遥感 key is first saved as 0. A new player therefore starts with joyMove false, the
	/// buttons swapped and joyMoveControl set to 1.
	/// </summary>
	private void InitializationJoy()
    {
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

	private void GetZhongli()
    {
		if (!PlayerPrefs.HasKey("重力"))
		{
			PlayerPrefs.SetInt("重力", 0);
		}
		InitializationZhongli();
	}

	/// <summary>
	/// Sets both the switch sprites and the move component's zhongli flag so the saved value and
	/// the player stay in step. It runs after every change to 重力.
	/// </summary>
	private void InitializationZhongli()
    {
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

}
