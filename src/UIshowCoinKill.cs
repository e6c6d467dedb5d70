/*
 * Shows the coin and kill counts from eventhings and animates their icons; the first instance
 * becomes _uIshow, a later one destroys this component. AddKill and AddCoin raise the shown value
 * by one every 0.2 s until it reaches monsterKills or GetCoin.nowCoin, flagging the icon animation
 * each step. ToStop, repeated every second, clears the flags and resets the icons, so an animation
 * ends within about a second of the last step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIshowCoinKill : MonoBehaviour
{

	public static UIshowCoinKill _uIshow;
	public Text coinText;
	public Text killText;
	public int monsterKills = 0;
	public GameObject coinImage;
	public GameObject killImage;
	float coinSwing;
	float killPulse;
	bool killAnim;
	bool coinAnim;
	void Awake(){
		if(_uIshow == null)
		{
			_uIshow = this;
		}else{
			Destroy(this);
		}
		eventhings.UIshowGameobj = this.gameObject;
		coinText.text =eventhings.playerCoins.ToString();
		killText.text = eventhings.playerkill.ToString();

		InvokeRepeating("ToStop",1f,1f);

	}
	public void VoidCoinText(){
		coinText.text = eventhings.playerCoins.ToString();
	}
	public void VoidKillText(){
		StartCoroutine(AddKill());
	}
	public IEnumerator AddKill(){
		if(monsterKills > eventhings.playerkill){
			eventhings.playerkill ++;
			killText.text = eventhings.playerkill.ToString();
			killAnim = true;
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(AddKill());
		}
	}
	public IEnumerator AddCoin(){
		if(GetCoin.nowCoin > eventhings.playerCoins){
			eventhings.playerCoins ++;
			coinText.text = eventhings.playerCoins.ToString();
			coinAnim = true;
			yield return new WaitForSeconds(0.2f);
			StartCoroutine(AddCoin());
		}
	}
	void Update(){
		coinSwing += 3f;
		killPulse += 0.2f;
		if(coinAnim == true){
			// coinSwing grows 3 per frame, so PingPong over 35 minus 17.5 swings the coin between
			// −17.5° and +17.5°.
			coinImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, Mathf.PingPong(coinSwing, 35f) - 17.5f);
		}
		
		if(killAnim == true){
			killImage.GetComponent<RectTransform>().localScale = new Vector3(1f + (Mathf.PingPong(killPulse, 5f) /10f-0.25f),1f + (Mathf.PingPong(killPulse, 3f) /10f-0.15f),0f);
		}

	}
	void ToStop(){
		coinSwing = 0f;
		killAnim = false;
		coinAnim = false;
		coinImage.GetComponent<RectTransform>().rotation = Quaternion.Euler(0f, 0f, 0f);
		killImage.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,0f);
	}
}
