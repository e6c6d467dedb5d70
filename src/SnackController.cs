/*
 * Sets up the bug area and places it a quarter of the screen height up. Vertical drag deltas are
 * divided by the canvas scale factor, converting them to canvas units, and passed to
 * BugsController. Zoom changes in fixed steps. OnClickAddBug picks a random lucky-draw bug that
 * has an animation name and adds it at a random grade.
 */
using System;
using System.Linq;
using CoffeeBean;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class SnackController : MonoBehaviour
{
	public DragEventDelegate dragEventDelegate;
	public BugsController bugsController;

	private int zoomValue = 100;
	private Canvas m_Canvas;
	void Start ()
	{
		transform.localPosition = new Vector3(0,Screen.height/4,0);
		dragEventDelegate.dragAction = OnDragEvent;
		m_Canvas = transform.parent.GetComponent<Canvas>();
	}

	void OnDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
	{
		bugsController.DragMove(eventData.delta.y/m_Canvas.scaleFactor);
	}
	
	void UpdateZoom()
	{
		var zoom = zoomValue/100.0f;
		transform.localScale = new Vector3(zoom,zoom);
	}

	public void OnClickAddBug()
	{
		var bugList = CSingleton<SnakeInfoManager>.Instance.GetLuckyDrawDatas().Where(it =>
		{
			var data = CSingleton<SnakeInfoManager>.Instance.GetRoleUnlockData(it.id);
			return data.anim_name.Length > 0;
		}).Select(it => it.id).ToList();
		
		var id = bugList[Random.Range(0, bugList.Count)];
		// Integer Random.Range excludes its upper bound, so grade is 1 to 3.
		var grade = Random.Range(1, 4);

		bugsController.AddBug(id,grade,false);
	}
	
	public void OnClickZoomIn()
	{
		// Zoom moves in steps of 5 percent and stays between 50 and 150.
		if (zoomValue < 150)
		{
			zoomValue += 5;
			UpdateZoom();
		}
	}
	
	public void OnClickZoomOut()
	{
		if (zoomValue > 50)
		{
			zoomValue -= 5;
			UpdateZoom();
		}
	}	
}
