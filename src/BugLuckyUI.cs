/*
 * Closes the screen by destroying this object when the out button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugLuckyUI : MonoBehaviour {
	public Button outbutton;
	private void Start()
	{
		outbutton.onClick.AddListener(Outbutton);
	}

	private void Outbutton()
	{
		Destroy(gameObject);
	}
}
