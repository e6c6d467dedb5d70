/*
 * Dialog that shows a bug's ronghe image from its unlock data; both the confirm button and the
 * background close it by destroying the dialog.
 */
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class NoDustbinTipsController : MonoBehaviour
{
	public Image iconImage;
	public Button sureBtn;
	public Button bgBtn;
	
	void Start ()
	{
		sureBtn.onClick.AddListener(OnClickSure);
		bgBtn.onClick.AddListener(OnClickBg);
	}
	
	public void SetData(BugData bugData)
	{
		var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(bugData.id);
		iconImage.sprite = Resources.Load<Sprite>("textures/lucky/" + itemData.ronghe);
	}

	void OnClickSure()
	{
		Destroy(gameObject);
	}
	
	void OnClickBg()
	{
		Destroy(gameObject);
	}
}
