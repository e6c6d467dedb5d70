// Stand-in for Tacticsoft's TableView (Tacticsoft.TableView, TableViewCell, ITableViewDataSource).
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }

    public class TableViewCell : MonoBehaviour
    {
        /// <summary>Cells with the same identifier can be reused for each other's rows.</summary>
        public virtual string reuseIdentifier => GetType().Name;
    }

    /// <summary>A vertical list: each row's cell is a child of the table, placed one under another
    /// (row 0 at the top), shifted up by scrollY. All rows have cells (no culling).</summary>
    public class TableView : MonoBehaviour
    {
        ITableViewDataSource m_dataSource;
        bool m_requiresReload;
        /// <summary>Set when row heights changed; the rows are laid out again in LateUpdate.</summary>
        public bool m_requiresRefresh;
        float m_scrollY;
        readonly List<float> m_rowHeights = new List<float>();
        readonly Dictionary<int, TableViewCell> m_visibleCells = new Dictionary<int, TableViewCell>();
        readonly Dictionary<string, List<TableViewCell>> m_reusableCells = new Dictionary<string, List<TableViewCell>>();

        public ITableViewDataSource dataSource
        {
            get => m_dataSource;
            set { m_dataSource = value; m_requiresReload = true; }
        }

        /// <summary>Height of all rows together.</summary>
        float contentHeight { get { float h = 0; foreach (var r in m_rowHeights) h += r; return h; } }

        float ViewHeight => transform is RectTransform rt ? rt.sizeDelta.y : 0f;

        /// <summary>Distance scrolled from the top, between 0 and contentHeight - view height.</summary>
        public float scrollY
        {
            get => m_scrollY;
            set
            {
                m_scrollY = Mathf.Clamp(value, 0f, Mathf.Max(0f, contentHeight - ViewHeight));
                LayoutRows();
            }
        }

        /// <summary>Asks the data source for the rows again and rebuilds every cell.</summary>
        public void ReloadData()
        {
            m_requiresReload = false;
            foreach (var pair in m_visibleCells) StoreReusable(pair.Value);
            m_visibleCells.Clear();
            m_rowHeights.Clear();
            if (m_dataSource == null) return;
            int rows = m_dataSource.GetNumberOfRowsForTableView(this);
            for (int row = 0; row < rows; row++) m_rowHeights.Add(m_dataSource.GetHeightForRowInTableView(this, row));
            for (int row = 0; row < rows; row++)
            {
                var cell = m_dataSource.GetCellForRowInTableView(this, row);
                if (cell == null) continue;
                cell.transform.SetParent(transform, false);
                cell.gameObject.SetActive(true);
                m_visibleCells[row] = cell;
            }
            m_scrollY = Mathf.Clamp(m_scrollY, 0f, Mathf.Max(0f, contentHeight - ViewHeight));
            LayoutRows();
        }

        void StoreReusable(TableViewCell cell)
        {
            if (cell == null) return;
            if (!m_reusableCells.TryGetValue(cell.reuseIdentifier, out var list))
                m_reusableCells[cell.reuseIdentifier] = list = new List<TableViewCell>();
            cell.gameObject.SetActive(false);
            list.Add(cell);
        }

        /// <summary>A cell put aside by a reload, or null when there is none.</summary>
        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            if (!m_reusableCells.TryGetValue(reuseIdentifier, out var list)) return null;
            while (list.Count > 0)
            {
                var cell = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                if (cell != null) return cell;
            }
            return null;
        }

        public TableViewCell GetCellAtRow(int row) => m_visibleCells.TryGetValue(row, out var c) ? c : null;

        /// <summary>Reads the row's height from the data source again; the rows move in LateUpdate.</summary>
        public void NotifyCellDimensionsChanged(int row)
        {
            if (m_dataSource == null || row < 0 || row >= m_rowHeights.Count) return;
            m_rowHeights[row] = m_dataSource.GetHeightForRowInTableView(this, row);
            m_requiresRefresh = true;
        }

        /// <summary>The scrollY that puts the row's top (above) or bottom at the view's top/bottom edge.</summary>
        public float GetScrollYForRow(int row, bool above)
        {
            float y = 0;
            for (int i = 0; i < row && i < m_rowHeights.Count; i++) y += m_rowHeights[i];
            if (!above && row < m_rowHeights.Count) y += m_rowHeights[row] - ViewHeight;
            return y;
        }

        void LayoutRows()
        {
            float top = 0;
            for (int row = 0; row < m_rowHeights.Count; row++)
            {
                float h = m_rowHeights[row];
                if (m_visibleCells.TryGetValue(row, out var cell) && cell != null)
                {
                    if (cell.transform is RectTransform rt)
                    {
                        rt.sizeDelta = new Vector2(rt.sizeDelta.x, h);
                        // top edge of the row at (scrollY - top) below the table's top edge
                        float tableTop = transform is RectTransform trt ? trt.sizeDelta.y * (1 - trt.pivot.y) : 0f;
                        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, tableTop + m_scrollY - top - h * (1 - rt.pivot.y));
                    }
                    else cell.transform.localPosition = new Vector3(0, m_scrollY - top, 0);
                }
                top += h;
            }
        }

        void Update()
        {
            if (m_requiresReload) ReloadData();
        }

        void LateUpdate()
        {
            if (m_requiresRefresh)
            {
                m_requiresRefresh = false;
                LayoutRows();
            }
        }
    }
}
