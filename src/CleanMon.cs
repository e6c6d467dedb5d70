/*
 * Editor handle on a monster's edit canvas. Dragging moves the monster (myfather) to the pointer
 * in world space. A press with Left Ctrl deletes that monster, and a press with Left Shift deletes
 * every monster in SysEditor.nowMonS that shares its MonHP id. Each interaction shows the save
 * warning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class CleanMon : MonoBehaviour , IDragHandler,IPointerDownHandler
{
    public GameObject myfather;
    //关卡编辑器里用于拖动和删除怪的控件
    public void OnDrag(PointerEventData eventData)
    {
       
        //拖动
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        // Zeroing z keeps the monster on the 2D plane instead of at the depth that the conversion
        // returns.
        worldPos.z = 0;
        myfather.transform.position = worldPos;

        //警告开始
        WarringToSave._WarringToSave.WarringStart();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        //警告开始
        WarringToSave._WarringToSave.WarringStart();

        if (Input.GetKey(KeyCode.LeftControl))
        {
            SysEditor.nowMonS.Remove(myfather);
            Destroy(myfather);
        }
        if (Input.GetKey(KeyCode.LeftShift))
        {
            // Matches are gathered first because removing from nowMonS inside its own foreach
            // would throw.
            List<GameObject> sameIdMons = new List<GameObject>();
            int ID = myfather.GetComponent<MonHP>().id;
            foreach (var item in SysEditor.nowMonS)
            {
                if (item.GetComponent<MonHP>().id == ID)
                {
                    sameIdMons.Add(item);
                }
            }
            foreach (var item in sameIdMons)
            {
                SysEditor.nowMonS.Remove(item);
                Destroy(item);
            }
        }
    }
}
