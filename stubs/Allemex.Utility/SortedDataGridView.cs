// Stand-in for the maker's grid control library (Allemex.Utility.SortedDataGridView): a DataGridView sorted by several columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace Allemex.Utility
{
    public class SortedDataGridView : DataGridView
    {
        public delegate void SimpleEventHandler();

        private const string VERSION = "v2.0";

        private readonly List<KeyValuePair<string, SortOrder>> m_Sorted = new List<KeyValuePair<string, SortOrder>>();
        private bool m_Sorting;

        /// <summary>
        /// "v2.0#Col#ASC#Col2#DESC". Setting null or "" lifts the applied sort of a bound grid but
        /// keeps the wanted columns, so the next Sort() applies them again.
        /// </summary>
        public string SortedColumns
        {
            get
            {
                string s = VERSION;
                foreach (KeyValuePair<string, SortOrder> kv in m_Sorted)
                    s += "#" + kv.Key + (kv.Value == SortOrder.Descending ? "#DESC" : "#ASC");
                return s;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SetViewSort(string.Empty);
                    return;
                }
                m_Sorted.Clear();
                string[] sp = value.Split('#');
                for (int i = 1; i + 1 < sp.Length; i += 2)
                    m_Sorted.Add(new KeyValuePair<string, SortOrder>(sp[i], sp[i + 1].ToUpper() == "DESC" ? SortOrder.Descending : SortOrder.Ascending));
            }
        }

        public void Sort()
        {
            List<KeyValuePair<DataGridViewColumn, SortOrder>> cols = new List<KeyValuePair<DataGridViewColumn, SortOrder>>();
            string s = string.Empty;
            foreach (KeyValuePair<string, SortOrder> kv in m_Sorted)
            {
                DataGridViewColumn c = Columns[kv.Key];
                if (c == null || (DataSource != null && c.DataPropertyName.Length == 0))
                    continue;
                cols.Add(new KeyValuePair<DataGridViewColumn, SortOrder>(c, kv.Value));
                s += (s.Length > 0 ? ", " : "") + c.DataPropertyName + (kv.Value == SortOrder.Descending ? " DESC" : " ASC");
            }
            if (cols.Count == 0)
                return;

            m_Sorting = true;
            try
            {
                if (DataSource != null)
                    SetViewSort(s);
                else
                {
                    Dictionary<DataGridViewRow, int> order = new Dictionary<DataGridViewRow, int>();
                    for (int i = 0; i < Rows.Count; i++)
                        order[Rows[i]] = i;
                    Sort(new RowComparer(cols, order));
                }
            }
            finally
            {
                m_Sorting = false;
            }
        }

        protected override void OnSorted(EventArgs e)
        {
            if (!m_Sorting && SortedColumn != null)
            {
                m_Sorted.Clear();
                m_Sorted.Add(new KeyValuePair<string, SortOrder>(SortedColumn.Name, SortOrder));
            }
            base.OnSorted(e);
        }

        private void SetViewSort(string s)
        {
            if (DataSource is BindingSource bs)
                bs.Sort = s;
            else if (DataSource is DataView dv)
                dv.Sort = s;
            else if (DataSource is DataTable dt)
                dt.DefaultView.Sort = s;
        }

        private class RowComparer : IComparer
        {
            private readonly List<KeyValuePair<DataGridViewColumn, SortOrder>> m_Cols;
            private readonly Dictionary<DataGridViewRow, int> m_Order;

            public RowComparer(List<KeyValuePair<DataGridViewColumn, SortOrder>> cols, Dictionary<DataGridViewRow, int> order)
            {
                m_Cols = cols;
                m_Order = order;
            }

            public int Compare(object x, object y)
            {
                DataGridViewRow a = (DataGridViewRow)x, b = (DataGridViewRow)y;
                foreach (KeyValuePair<DataGridViewColumn, SortOrder> kv in m_Cols)
                {
                    int r = CompareValues(a.Cells[kv.Key.Index].Value, b.Cells[kv.Key.Index].Value);
                    if (r != 0)
                        return kv.Value == SortOrder.Descending ? -r : r;
                }
                return m_Order[a].CompareTo(m_Order[b]);
            }

            private static int CompareValues(object a, object b)
            {
                bool na = a == null || a is DBNull, nb = b == null || b is DBNull;
                if (na || nb)
                    return na == nb ? 0 : (na ? -1 : 1);
                if (a.GetType() == b.GetType() && a is IComparable)
                    return Comparer.Default.Compare(a, b);
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
        }
    }
}
