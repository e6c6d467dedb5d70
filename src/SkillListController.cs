/*
 * Feeds SkillCellData rows to a Tacticsoft TableView and keeps at most one row at a custom height.
 * When a cell reports a new height, rows that held a custom height are folded back to the prefab
 * height and redrawn. An unfolded row is scrolled into view once the table has finished
 * refreshing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tacticsoft;
using UnityEngine;

public class SkillListController : MonoBehaviour,ITableViewDataSource
{
    public SkillCell m_cellPrefab;
    public TableView m_tableView;

    private SkillCellData[] datas;
    private Dictionary<int, float> m_customRowHeights;

    public void SetData(SkillCellData[] datas)
    {
        m_customRowHeights = new Dictionary<int, float>();
        this.datas = datas;
        m_tableView.dataSource = this;
    }

    private void OnCellHeightChanged(int row,float newHeight)
    {
        // Example: row 2 is open and row 5 asks for 620. The saved keys {2} become {2, 5}, only
        // row 5 keeps a custom height, row 2 is folded, and both rows are redrawn and resized.
        if (GetHeightOfRow(row) == newHeight) { return; }
        var list = m_customRowHeights.Keys.ToList();
        m_customRowHeights.Clear();
        m_customRowHeights[row] = newHeight;
        if (!list.Contains(row)) { list.Add(row); }
        foreach(var it in list)
        {
            if(row != it) { datas[it].isFold = true; }
            var cell = m_tableView.GetCellAtRow(it);
            if (cell != null)
            {
                ((cell as SkillCell)).UpdateView(datas[it]);
            }
            m_tableView.NotifyCellDimensionsChanged(it);
        }

        if (!datas[row].isFold)
        {
            StopAllCoroutines();
            StartCoroutine(ScrollTo(row));
        }
    }

    private IEnumerator ScrollTo(int row)
    {
        // Waits for the table's pending refresh so that the row position reflects the new heights;
        // 10 is then added to the row's scroll offset.
        yield return new WaitUntil(()=> !m_tableView.m_requiresRefresh);
        var newScrollY = m_tableView.GetScrollYForRow(row, true) + 10;
        StartCoroutine(AnimateToScrollY(newScrollY, 0.15f));
    }


    IEnumerator AnimateToScrollY(float scrollY, float time)
    {
        float startTime = Time.time;
        float startScrollY = m_tableView.scrollY;
        float endTime = startTime + time;

        // Moves linearly over the given time, then sets the exact target in case the last frame
        // stopped short.
        while (Time.time < endTime)
        {
            var delta = Mathf.InverseLerp(startTime, endTime, Time.time);
            m_tableView.scrollY = Mathf.Lerp(startScrollY, scrollY, delta);
            yield return new WaitForEndOfFrame();
        }
        m_tableView.scrollY = scrollY;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        var cell = tableView.GetReusableCell(m_cellPrefab.reuseIdentifier) as SkillCell;
        if(cell == null)
        {
            cell = Instantiate(m_cellPrefab);
            // Only new instances get the callback; reused cells keep theirs, and rowNum is reset
            // below each time.
            cell.onCellHeightChanged = OnCellHeightChanged;
        }
        cell.rowNum = row;
        cell.UpdateView(datas[row]);
        return cell;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return GetHeightOfRow(row);
    }

    private float GetHeightOfRow(int row)
    {
        if (m_customRowHeights.ContainsKey(row))
        {
            return m_customRowHeights[row];
        }
        return m_cellPrefab.rtf.sizeDelta.y;
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        return datas.Length;
    }
}
