/*
 * Takes its GameObject out of SysEditor.nowMonS when destroyed, so deleted monsters are not saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnDes : MonoBehaviour
{
    private void OnDestroy()
    {
        if (SysEditor.nowMonS.Contains(this.gameObject))
        {
            SysEditor.nowMonS.Remove(this.gameObject);
        }
    }
}
