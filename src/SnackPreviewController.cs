/*
 * Shows how many bugs are held against the current capacity, refreshing on Start and on each
 * UPDATA_BUG_CAPACITY message while enabled. The add button opens the capacity purchase panel
 * while BugCapacity is below MaxBugCapacity. Otherwise it shows a banner tip.
 */
using System.Collections.Generic;
using CoffeeBean;
using UnityEngine;
using UnityEngine.UI;

public class SnackPreviewController : MonoBehaviour, IMsgReceiver
{
	public GameObject previewItemPrefab;
	public Text progressText;
	public Button addCapacityBtn;
	public Transform frame2Tf;

	public GameObject buyBugCapacityObj;
	
	public float previewScale = 0.95f;
	private List<PreviewItemController> previewItemCache = new List<PreviewItemController>();
	private List<PreviewItemController> previewItemList = new List<PreviewItemController>();

	void OnEnable()
	{
		CMsgDispatcher.AddMessageHandler(this,ECustomMessageType.UPDATA_BUG_CAPACITY,OnUpdateBugCapacity);		
	}
	
	void OnDisable()
	{
		CMsgDispatcher.RemoveMessageHandler(this,ECustomMessageType.UPDATA_BUG_CAPACITY);
	}
	
	void OnUpdateBugCapacity(object obj)
	{
		UpdateView();
	}
	
	void Start()
	{
		addCapacityBtn.onClick.AddListener(OnClickAddCapacity);
		UpdateView();
	}

	void OnClickAddCapacity()
	{
		if (CSingleton<SnakeInfoManager>.Instance.BugCapacity < CSingleton<SnakeInfoManager>.Instance.MaxBugCapacity)
		{
			buyBugCapacityObj.SetActive(true);
		}
		else
		{
			BannerTips.Show("队列容量已达到上限");
		}
	}
	
	/// <summary>
	/// Reuses the last cached item when the cache is non-empty; otherwise it instantiates a new one
	/// under frame2Tf.
	/// </summary>
	PreviewItemController GenPreviewItemController()
	{
		if (previewItemCache.Count > 0)
		{
			var idx = previewItemCache.Count - 1;
			var controller = previewItemCache[idx];
			previewItemCache.RemoveAt(idx);
			return controller;
		}
		else
		{
			return Instantiate(previewItemPrefab,frame2Tf).GetComponent<PreviewItemController>();
		}
	}
	
	void UpdateView()
	{
		var disData = CSingleton<SnakeInfoManager>.Instance.GetBugDatas();
		// Example: 5 bugs with a capacity of 8 shows 5/8.
		progressText.text = string.Format("{0}/{1}",disData.Length,
			CSingleton<SnakeInfoManager>.Instance.BugCapacity);
	}
}
