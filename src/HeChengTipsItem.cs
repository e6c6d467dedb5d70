/*
 * One row in the merge list. It shows a bug icon scaled by grade, along with its grade marker. On
 * click it opens the merge detail popup under the object named bugLucky, passing this row's data.
 */
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class HeChengTipsItem : MonoBehaviour
{
	public Image bugImage;
	public BugGradeController bugGradeController;
	public Button itemBtn;

	
	public BugData bugData { get; private set; }
	
	void Start ()
	{
		itemBtn.onClick.AddListener(OnClickItem);	
	}
	
	void OnClickItem()
	{
		var prefab = Resources.Load<HeChengDetailController>("Prefab/Snack/hechengDetail");
		var heChengDetailController = Instantiate<HeChengDetailController>(prefab,GameObject.Find("bugLucky").transform);
		heChengDetailController.SetData(bugData);
	}
	
	public void SetData(BugData bugData)
	{
		this.bugData = bugData;
		UpdateView();
	}

	void UpdateView()
	{
		var itemData = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(bugData.id);
		var spritePath = "textures/lucky/" + itemData.icon;
		bugImage.sprite = Resources.Load<Sprite>(spritePath);
		bugImage.SetNativeSize();

		// Grade is 1-based, so grade 1 reads Bug.ScaleArr[0]; a grade below 1 or past the array's
		// end throws.
		var iconScale = Bug.ScaleArr[bugData.grade - 1];
		bugImage.transform.localScale = new Vector3(iconScale,iconScale,1);
		
		(transform as RectTransform).sizeDelta = new Vector2(120, 70 * iconScale);
		
		bugGradeController.SetGrade(bugData.grade);
	}
}
