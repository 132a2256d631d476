/*
 * Holds display settings for grid columns and stores them as pipe-separated text. A
 * CColumnSettings comes from a database row, whose "advanced" field uses the six-part layout that
 * ExportAdvanced writes, or from explicit values. CColumnSettingsCollection keeps columns in
 * display order. Init reads a saved layout, copies width and visibility onto columns whose names
 * match, gives each a sort key from its saved position and reorders the list. ToString writes the
 * v5.0 form that Init reads back.
 */
using System;
using System.Collections.Generic;
using static Common.CommonMethods;
using System.Windows.Forms;

namespace Common
{
    public class CColumnSettings
    {
        public string Name;
        public int Width;
        public int IdText;
        public string Format;
        public int Index;
        public DataGridViewColumnSortMode SortMode;
        public DataGridViewContentAlignment Alignment;
        public bool Visible;

        /// <summary>
        /// Display-order key set by Init from the column's position in the saved layout; the value
        /// constructor starts it at -1, meaning not yet placed.
        /// </summary>
        public int m_iSort;

        public GridColumnTypes ColumnType;

        public Type DataType;

        /// <summary>
        /// Fields 1 to 5 of "advanced" are read only when it has exactly six parts; otherwise they
        /// keep defaults, so "120" gives Width 120 and Visible false.
        /// </summary>
        public CColumnSettings(ETDataReader rd) 
        {
            Name = rd.GetString("item_value");
            Index = rd.GetInt32("item_index");
            string[] adv = rd.GetString("advanced").Split('|');
            Width = Convert.ToInt32(adv[0]);
            if (adv.Length == 6)
            {
                IdText = Convert.ToInt32(adv[1]);
                Format = adv[2];
                SortMode = (DataGridViewColumnSortMode)Convert.ToInt32(adv[3]);
                Alignment = (DataGridViewContentAlignment)Convert.ToInt32(adv[4]);
                Visible = adv[5] == "1";
            }
        }

        public CColumnSettings(string name, int width, int idtext, string format, DataGridViewColumnSortMode sortmode, DataGridViewContentAlignment alignment, bool visible, Type datatype)
            : this(name, width, idtext, format, sortmode, alignment, visible, datatype, GridColumnTypes.colString)
        {
        }

        public CColumnSettings(string name, int width, int idtext, string format, DataGridViewColumnSortMode sortmode, DataGridViewContentAlignment alignment, bool visible, Type datatype, GridColumnTypes columnType)
        {
            Name = name;
            Width = width;
            IdText = idtext;
            Format = format;
            SortMode = sortmode;
            Alignment = alignment;
            Visible = visible;
            DataType = datatype;
            ColumnType = columnType;

            m_iSort = -1;
        }

        /// <summary>
        /// Output the reader constructor parses, e.g. Width 80, IdText 12, Format "N2", SortMode 1,
        /// Alignment 64, visible gives "80|12|N2|1|64|1".
        /// </summary>
        public string ExportAdvanced { get { return string.Format("{0}|{1}|{2}|{3}|{4}|{5}",
            Width, IdText, Format, (int)SortMode, (int)Alignment, Visible ? 1 : 0); } }
    }

    public class CColumnSettingsCollection : List<CColumnSettings>
    {
        public string SortedColumns;
        public string ColumnsName;
        public int RowHeight;

        public CColumnSettingsCollection()
        {
            RowHeight = 18;
            SortedColumns = string.Empty;
            ColumnsName = "Columns";
        }

        /// <summary>
        /// sp[0] holds the collection name and is not read; sp[1] picks the record layout, and an
        /// unknown tag yields no records, so only the fill and sort passes run.
        /// </summary>
        public void Init(string sInit)
        {
            if (sInit == null) return;

            int iNW, iI;
    
            string[] sp = sInit.Split('|');
            
            List<CNW> nw = new List<CNW>();
            switch (sp[1])
            {
                // Seven fields per record: name, width and visibility at offsets 0, 1 and 6.
                case "v3.0":
                    RowHeight = Convert.ToInt32(sp[2]);
                    SortedColumns = sp[3];
					iNW = 4;
					while(iNW < sp.Length)
					{
						nw.Add(new CNW(sp[iNW], Convert.ToInt32(sp[iNW + 1]), sp[iNW + 6] == "1"));
						iNW += 7;
					}
				break;
				case "v4.0":
                    RowHeight = Convert.ToInt32(sp[2]);
                    SortedColumns = sp[3];
					iNW = 4;
					while(iNW < sp.Length)
					{
						nw.Add(new CNW(sp[iNW], Convert.ToInt32(sp[iNW+1]), sp[iNW+6] == "1"));
						iNW += 8;
					}
				break;
				// The three-field form that ToString writes.
				case "v5.0":
                    RowHeight = Convert.ToInt32(sp[2]);
                    SortedColumns = sp[3];
					iNW = 4;
					while(iNW < sp.Length)
					{
						nw.Add(new CNW(sp[iNW], Convert.ToInt32(sp[iNW + 1]), sp[iNW + 2] == "1"));
						iNW += 3;
					}
				break;
			}

            // The first column with a saved name takes that record's visibility, width and index
            // as sort key; saved names with no column are skipped.
            for (int o = 0; o < nw.Count; o++)
            {
                for (iI = 0; iI < Count; iI++)
                {
                    if (this[iI].Name == nw[o].Name)
                    {
                        this[iI].Visible = nw[o].Visible;
                        this[iI].Width = nw[o].Width;
                        this[iI].m_iSort = o;
                        break;
                    }
                }
            }

            // Unmatched columns take the key of the nearest matched column above them, or 0 at the
            // top. E.g. columns A, B, C saved as C, A give C=0, A=1, B=1, so C comes first.
            int lastSort = 0;

            for (iI = 0; iI < Count; iI++)
            {
                if (this[iI].m_iSort == -1)
                {
                    this[iI].m_iSort = lastSort;
                }
                else
                {
                    lastSort = this[iI].m_iSort;
                }
            }

            MySort();

            nw.Clear();
        }

        private class CNW
        {
            public string Name;
            public int Width;
            public bool Visible;

            public CNW(string name, int width, bool visible)
            {
                Name = name;
                Width = width;
                Visible = visible;
            }
        }

        /// <summary>
        /// One visible column Id of width 50 gives "Columns|v5.0|18||Id|50|1"; a '|' inside a name
        /// or SortedColumns would shift the fields when split.
        /// </summary>
        public override string ToString()
        {
            string str = string.Format("{0}|v5.0|{1}|{2}", ColumnsName, RowHeight, SortedColumns);
            
            foreach (CColumnSettings c in this) str += string.Format("|{0}|{1}|{2}", c.Name, c.Width, c.Visible ? 1 : 0);
            
            return str;
        }

        public bool ContainsColumn(string name)
        {
            foreach (CColumnSettings col in this)
            {
                if (col.Name == name) return true;
            }
            return false;
        }

        private static int Compare(CColumnSettings a, CColumnSettings b)
        {
            return a.m_iSort.CompareTo(b.m_iSort);
        }

        private void MySort()
        {
            Sort(Compare);
        }
    }
}
