/*
 * Shows one preview slot. An empty slot uses a fixed icon at half scale, while a filled slot loads
 * the bug's icon from its unlock data at full scale.
 */
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class PreviewItemController : MonoBehaviour
{
	public Image bugImage;

	public void SetData(PreviewItemData data)
	{
		var spritePath = "textures/lucky/icon_jbb";
		float height = 60;
		float scale = 0.5f;
		
		if (!data.empty_flag)
		{
			var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(data.id);
			spritePath = "textures/lucky/" + itemData.icon;
			height = 60;
			scale = 1;
		}
		
		(transform as RectTransform).sizeDelta = new Vector2(60,height);
		bugImage.sprite = Resources.Load<Sprite>(spritePath);
		bugImage.SetNativeSize();
		bugImage.transform.localScale = new Vector3(scale,scale,1);
	}
}

public class PreviewItemData
{
	public bool empty_flag;
	/// <summary>
	/// SetData ignores this when empty_flag is set.
	/// </summary>
	public int id;
}
