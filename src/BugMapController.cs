/*
 * Lists the role unlock records by instantiating one bug card item under contentTf for each record
 * and passing that record to it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CoffeeBean;
using UnityEngine;

public class BugMapController : MonoBehaviour
{
	public Transform contentTf;

	private void Start()
	{
		gameObject.name = "bugMap";
		StartCoroutine(CreateBugCardItem());
	}

	private IEnumerator CreateBugCardItem()
	{
		var roleUnlockDatas = SnakeInfoManager.Instance.GetRoleUnlockDatas().ToArray();
		foreach (var roleUnlockData in roleUnlockDatas)
		{
			var item = Instantiate(Resources.Load<BugCardItemController>("Prefab/Snack/bugCardItem"), contentTf);
			item.SetData(roleUnlockData);
			// One item is created per frame, which spreads a long list over many frames.
			yield return null;
		}
	}
}
