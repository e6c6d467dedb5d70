/*
 * Lists every merge the player can currently make and shows the count on a badge. UpdateView runs
 * on Start and on each UPDATA_BUG_CAPACITY message. It keeps the first entry for each bug id and
 * counts grade 1 and grade 2 copies through SnakeInfoManager. It then adds one entry per full
 * group of three. The content children are grown or trimmed to match the list, and each child gets
 * its entry. The toggle slides the list frame between its start position and 400 units above it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HeChengTipsController : MonoBehaviour, IMsgReceiver
{
	public Text hechengNumText;
	public Toggle eyeToggle;
	public Transform contentTf;
	public Button hechengBtn;
	public RectTransform frameRTf;

	private float frameStartY;
	
	void Start () 
	{
		eyeToggle.onValueChanged.AddListener(OnToggleChange);
		hechengBtn.onClick.AddListener(OnClickHeCheng);
		// The starting Y is captured once and used as the shown position.
		frameStartY = frameRTf.localPosition.y;
		UpdateView();
	}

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
	
	void OnClickHeCheng()
	{
		eyeToggle.isOn = !eyeToggle.isOn;
	}
	
	void OnToggleChange(bool on)
	{
		// Kills any running slide so a quick double toggle does not stack two moves.
		frameRTf.DOKill(false);
		if (on)
		{
			frameRTf.DOLocalMoveY(frameStartY,0.15f,false);
		}
		else
		{
			frameRTf.DOLocalMoveY(frameStartY + 400,0.15f,false);
		}
	}
	
	void UpdateView()
	{
		var bugDatas = CSingleton<SnakeInfoManager>.Instance.GetBugDatas();
		var disctBugs = new List<BugData>(bugDatas.Length);
		foreach (var item in bugDatas)
		{
			if (!disctBugs.Any(it=>it.id==item.id))
			{
				disctBugs.Add(item);	
			}	
		}
		var grade1Merges = new List<BugData>();
		var grade2Merges = new List<BugData>();
		foreach (var item in disctBugs)
		{
			var bugCount = CSingleton<SnakeInfoManager>.Instance.GetBugCount(item.id,1);
			// Example: 7 grade 1 bugs give 7 / 3 = 2 entries, and the leftover bug is ignored.
			var cnt = bugCount / 3;
			for (int i = 0; i < cnt; i++)
			{
				grade1Merges.Add(new BugData(item.id,1));			
			}
			
			bugCount = CSingleton<SnakeInfoManager>.Instance.GetBugCount(item.id, 2);
			cnt = bugCount / 3;
			for (int i = 0; i < cnt; i++)
			{
				grade2Merges.Add(new BugData(item.id, 2));
			}
		}

		var caniheCeng = new List<BugData>(grade1Merges.Count + grade2Merges.Count);
		// Grade 2 merges come first in the list, ahead of grade 1.
		caniheCeng.AddRange(grade2Merges);
		caniheCeng.AddRange(grade1Merges);
		var diffCount = contentTf.childCount - caniheCeng.Count;
		if (diffCount > 0)
		{
			for (int i = 0; i < diffCount; i++)
			{
				// Child 0 is detached before Destroy, which waits until frame end, so childCount
				// drops right away and the next pass removes a different child.
				var item = contentTf.GetChild(0);
				item.SetParent(null);
				Destroy(item.gameObject);	
			}	
		}
		else if (diffCount < 0)
		{
			for (int i = 0; i < -diffCount; i++)
			{
				Instantiate(Resources.Load<HeChengTipsItem>("Prefab/Snack/hechengTipsItem"),
					contentTf);	
			}
		}
		
		for (int i = 0; i < contentTf.childCount; i++)
		{
			var item = contentTf.GetChild(i);
			item.GetComponent<HeChengTipsItem>().SetData(caniheCeng[i]);
		}

		hechengNumText.text = contentTf.childCount.ToString();
		hechengNumText.transform.parent.gameObject.SetActive(contentTf.childCount > 0);
	}	
}
