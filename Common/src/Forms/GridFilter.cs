/*
 * Extends DataGridView with a strip of filter controls on a panel above the grid, one filter per
 * named column, and rebuilds the grid's rows from an IColumnDefinition source. InitFilters stores
 * the source and options, and SetColumns builds the columns and their filters. Filter edits call
 * back into FilterAll, which marks every source row visible or hidden through RowVisible before
 * FillRows copies the visible ones into the grid. Extending a plain text filter takes the cheaper
 * FilterVisible path, which only narrows the current result. SetWidths and MoveWidths keep the
 * controls aligned under their columns, and "select" checks survive refilters by row id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static Common.CommonObjects;

namespace Common.Forms
{
    /// <summary>
    /// Umoznuje GridView-ov filtrovat polia podla rozlisnych herslot.
    /// </summary>
    public class GridFilter : DataGridView
    {
        /// <summary>
        /// Vertical space the grid gives up when filters are enabled; the panel itself is 20 pixels
        /// high and sits in this strip directly above the grid.
        /// </summary>
        const int FILTER_ROW_HEIGHT = 21;
        /// <summary>
        /// Width of the operator combo box in front of number and date filters; the value control
        /// starts two pixels after it and is one pixel narrower than the rest of the column.
        /// </summary>
        const int FILTER_TYPE_WIDTH = 30;

        #region Init classes
        /// <summary>
        /// One name/value setting; only entries named FilterColumn_ plus a column name are read, by
        /// COptions.DefaultFilterValue.
        /// </summary>
        public class COption
        {
            public string Name;
            public string Value;

            public COption(string name, string value)
            {
                Name = name;
                Value = value;
            }
        }

        public class COptions : List<COption>
        {
            /// <summary>
            /// Returns the value of the first option named FilterColumn_ plus the column name, so a
            /// column "Price" looks for "FilterColumn_Price". With no match the result is an empty
            /// string, which leaves that text filter inactive. Only the text-box filters (number,
            /// char, string) use it.
            /// </summary>
            public string DefaultFilterValue(string name)
            {
                foreach (var option in this)
                {
                    if (option.Name == "FilterColumn_" + name)
                    {
                        return option.Value;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Describes one grid column for SetColumns. A ValueType of typeof(CheckBox) produces a
        /// checkbox column and anything else a text column. A Width of -1 keeps the grid's default
        /// width, and a null Format leaves the cell format untouched. A non-null Tag makes FillRows
        /// put an "Id = n" tooltip on that column's cells. IdMsg is passed to the localizer to get
        /// the header text.
        /// </summary>
        public class CColumnDefinition
        {
            public bool Visible;
            public string Name;
            public string Format;
            public int IdMsg;
            public int Width;
            public Type ValueType;
            public object Tag;
            public CColumnDefinition(string name, string format, int idmsg, int width, Type valuetype)
                : this(name, format, idmsg, width, valuetype, null)
            {
            }
            public CColumnDefinition(string name, string format, int idmsg, int width, Type valuetype, object tag)
            {
                Name = name;
                Format = format;
                IdMsg = idmsg;
                Width = width;
                ValueType = valuetype;
                // Columns start visible; a definition hidden before SetColumns produces a hidden
                // grid column.
                Visible = true;
                Tag = tag;
            }
        }
        #endregion


        /// <summary>
        /// Row source that the grid filters and displays. The object returned for a null name
        /// becomes each grid row's Tag. Besides the column names, the names "RowColor" (a Color
        /// array, fore then back) and "RowBold" (a bool or null) are also queried. RowVisible is
        /// used both to read and to set each row's state, so the source itself holds the visibility
        /// that FilterAll computes.
        /// </summary>
        public interface IColumnDefinition
        {
            /// <summary>
            /// Definicia stlpcov.
            /// </summary>
            List<CColumnDefinition> Columns { get; }
            /// <summary>
            /// Dolonovanie stlpcov v hodnotu podla name, ak name je null, tak vrati samotny 
            /// riadok.
            /// </summary>
            /// <param name="i">index riadka, 0..</param>
            /// <param name="name">nazov stlpca</param>
            /// <returns>hodnota stlpca v riadku</returns>
            /// 
            object Rows(int i, string name);
            /// <summary>
            /// Celkovy pocet riadkov.
            /// </summary>
            int RowCountAll { get; }
            /// <summary>
            /// Index vybraneho riadka.
            /// </summary>
            int SelectedRow { get; set; }
            /// <summary>
            /// Nastavuje a zistuje viditelnost riadka podla indexu b. 
            /// </summary>
            /// <param name="i">index riadka</param>
            /// <param name="b">null - vrati visible attribut, !null - nastavi visible</param>
            /// <returns>visible atribut, ak b=!null vrati je null</returns>
            bool RowVisible(int i, object b);
            /// <summary>
            /// Vrati id podria indexu i.
            /// </summary>
            /// <param name="i">index riadka</param>
            int Id(int i);
        }

        /// <summary>
        /// Definicia jedneho filtra. Definuje sa pre kazdy riadok
        /// </summary>
        private class CColumnFilter
        {
            public bool Enable;
            /// <summary>
            /// Chosen from the column's ValueType in the constructor: CheckBox for
            /// typeof(CheckBox), DateTime for DateTime, Number for float, double and the integer
            /// types, Char for char, and String for everything else.
            /// </summary>
            public enum COLUMN_TYPE { DateTime, Number, String, Char, CheckBox };
            public COLUMN_TYPE ColumnType;
            /// <summary>
            /// Operator list for Number and DateTime filters; null for the other kinds.
            /// </summary>
            public ComboBox FilterType;
            public Type ValueType;
            /// <summary>
            /// Each filter creates only the controls its kind needs and leaves the others null: a
            /// text box for Number, Char and String, a date picker for DateTime, and a check box
            /// for CheckBox. The layout and scroll code tests each one for null before touching it.
            /// </summary>
            public TextBox TextFilterValue;
            public DateTimePicker DateTimeFilterValue;
            public CheckBox CheckAll;


            private GridFilter m_lv;
            /// <summary>
            /// Text accepted at the last change. It is used to detect that typing only extended the
            /// old text, and to restore the box when a number entry fails to parse.
            /// </summary>
            private string m_sOldText;
            /// <summary>
            /// Unscrolled left positions of the operator box, text box, date picker and check box,
            /// set by SetWidths; MoveWidths subtracts the scroll offset from them.
            /// </summary>
            public int LeftF, LeftT, LeftD, LeftC;

            /// <summary>
            /// Builds the controls for one grid column and adds them to the grid's filter panel, so
            /// m_Panel must exist before this runs. Every control gets Tag "ETFilter" so that
            /// CColumnFilters.Clear can find and remove it. Each control's name is a
            /// three-character prefix plus the column name, and TextBox_TextChanged strips the
            /// prefix with Substring(3) to recover the column.
            /// </summary>
            public CColumnFilter(DataGridViewColumn col, GridFilter lv, GridFilter.COptions options)
            {
                Panel panel = lv.m_Panel;
                m_lv = lv;
                m_sOldText = string.Empty;

                ValueType = col.ValueType;
                Enable = (col.Visible && lv.Parent != null);

                if (col.ValueType == typeof(CheckBox))
                {
                    ColumnType = COLUMN_TYPE.CheckBox;

                    CheckAll = new CheckBox();
                    CheckAll.Text = string.Empty;
                    CheckAll.AutoSize = true;
                    CheckAll.Tag = "ETFilter";
                    // This check box acts as a button rather than a filter: ticking it marks every
                    // row selected and then unticks itself.
                    CheckAll.CheckedChanged += CheckBox_CheckedChanged;
                    CheckAll.Name = "CB_" + col.Name;
                    panel.Controls.Add(CheckAll);
                }
                else
                {
                    if (col.ValueType == typeof(DateTime)
                        || col.ValueType == typeof(float)
                        || col.ValueType == typeof(double)
                        || col.ValueType == typeof(byte)
                        || col.ValueType == typeof(sbyte)
                        || col.ValueType == typeof(short)
                        || col.ValueType == typeof(ushort)
                        || col.ValueType == typeof(int)
                        || col.ValueType == typeof(uint)
                        || col.ValueType == typeof(long)
                        || col.ValueType == typeof(ulong)
                        )
                    {
                        FilterType = new ComboBox();
                        FilterType.Tag = "ETFilter";
                        // The blank first entry means no comparison, and it is selected by
                        // default; FilterAll skips the column while it is chosen.
                        FilterType.Items.Add(" ");
                        FilterType.Items.Add("<");
                        FilterType.Items.Add("=");
                        FilterType.Items.Add(">");
                        FilterType.SelectedIndex = 0;
                        FilterType.DropDownStyle = ComboBoxStyle.DropDownList;
                        // Items keep their insertion order, so index 0 stays the blank, inactive
                        // entry.
                        FilterType.Sorted = false;
                        FilterType.SelectedIndexChanged +=ComboBox_SelectedIndexChanged;
                        FilterType.Name = "LB_" + col.Name;
                        panel.Controls.Add(FilterType);

                        if (col.ValueType == typeof(DateTime))
                        {
                            ColumnType = COLUMN_TYPE.DateTime;
                            DateTimeFilterValue = new DateTimePicker();
                            DateTimeFilterValue.Tag = "ETFilter";
                            DateTimeFilterValue.Format = DateTimePickerFormat.Custom;
                            DateTimeFilterValue.CustomFormat = "HH:mm dd.MM.yyyy";
                            // Starting at the current time has no effect on rows until an operator
                            // other than blank is picked.
                            DateTimeFilterValue.Value = DateTime.Now;
                            DateTimeFilterValue.ValueChanged += DateTimePicker_ValueChanged;
                            DateTimeFilterValue.Name = "DT_" + col.Name;
                            panel.Controls.Add(DateTimeFilterValue);
                        }
                        else
                        {
                            ColumnType = COLUMN_TYPE.Number;
                            TextFilterValue = new TextBox();
                            TextFilterValue.Tag = "ETFilter";
                            // The handler is attached before the default text is assigned, so a
                            // non-empty default from the options already triggers filtering while
                            // the filter is being built.
                            TextFilterValue.TextChanged += TextBox_TextChanged;
                            TextFilterValue.KeyDown += TextBox_KeyDown;
                            TextFilterValue.Name = "TB_" + col.Name;
                            TextFilterValue.Text = options.DefaultFilterValue(col.Name);
                            panel.Controls.Add(TextFilterValue);
                        }
                    }
                    else
                    {
                        // Char columns get a plain text box. FilterAll compares the whole entry,
                        // ignoring case, with the row's single character, so only a one-character
                        // entry can match.
                        if (col.ValueType == typeof(char))
                        {
                            ColumnType = COLUMN_TYPE.Char;
                            TextFilterValue = new TextBox();
                            TextFilterValue.Tag = "ETFilter";
                            TextFilterValue.TextChanged += TextBox_TextChanged;
                            TextFilterValue.KeyDown += TextBox_KeyDown;
                            TextFilterValue.Name = "TB_" + col.Name;
                            TextFilterValue.Text = options.DefaultFilterValue(col.Name);
                            panel.Controls.Add(TextFilterValue);
                        }
                        else
                        {
                            // Every other type, string included, gets a substring text filter;
                            // FilterAll casts the values of these columns to string.
                            ColumnType = COLUMN_TYPE.String;
                            TextFilterValue = new TextBox();
                            TextFilterValue.Tag = "ETFilter";
                            TextFilterValue.TextChanged += TextBox_TextChanged;
                            TextFilterValue.KeyDown += TextBox_KeyDown;
                            TextFilterValue.Name = "TB_" + col.Name;
                            TextFilterValue.Text = options.DefaultFilterValue(col.Name);
                            panel.Controls.Add(TextFilterValue);
                        }
                    }
                }
            }

            /// <summary>
            /// Any operator change reruns the full filter, since a different operator can show rows
            /// that the previous one hid.
            /// </summary>
            public void ComboBox_SelectedIndexChanged(Object sender, EventArgs e)
            {
                m_lv.FilterAll();
            }

            private void DateTimePicker_ValueChanged(object sender, EventArgs e)
            {
                m_lv.FilterAll();
            }

            /// <summary>
            /// Chooses between the cheap and the full filter. For a String column whose new text
            /// still contains the previous text and has no space, the rows hidden before must stay
            /// hidden, so FilterVisible only narrows the current result. For example, "ab" after
            /// "a" takes that path, while deleting back to "a" or typing "ab c" reruns FilterAll.
            /// With an empty previous text IndexOf returns 0, so the first keystroke also takes the
            /// cheap path.
            /// </summary>
            private void TextBox_TextChanged(object sender, EventArgs e)
            {
                if (ColumnType == COLUMN_TYPE.String
                    && TextFilterValue.Text.IndexOf(m_sOldText) != -1
                    && TextFilterValue.Text.IndexOf(' ') == -1)
                {
                    m_lv.FilterVisible(TextFilterValue.Name.Substring(3), TextFilterValue.Text);
                }
                else
                {
                    if (TextFilterValue.Text.Length > 0 && ColumnType == COLUMN_TYPE.Number)
                    {
                        try
                        {
                            Convert.ToDouble(TextFilterValue.Text);
                        }
                        catch
                        {
                            int idx = TextFilterValue.SelectionStart;
                            TextFilterValue.Text = m_sOldText;
                            TextFilterValue.SelectionStart = idx - 1;
                            return;
                        }
                    }
                    m_lv.FilterAll();
                }
                // Recorded only at the end of the handler, so an entry that was rejected never
                // becomes the comparison base for the outer call.
                m_sOldText = TextFilterValue.Text;
            }

            /// <summary>
            /// The Down arrow moves focus from the filter box into the grid rows.
            /// </summary>
            private void TextBox_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Down)
                {
                    m_lv.Focus();
                }
            }

            /// <summary>
            /// Works as a one-shot "select all". Unticking itself raises this handler again, which
            /// returns at the first check. Then every grid row's "select" cell is set to true and
            /// the grid's CheckAll event, if any, is raised. It needs a grid column named "select".
            /// </summary>
            private void CheckBox_CheckedChanged(object sender, EventArgs e)
            {
                if (CheckAll.Checked == false)
                {
                    return;
                }
                CheckAll.Checked = false;
                // vsetky vybrane
                foreach (DataGridViewRow row in m_lv.Rows)
                {
                    row.Cells["select"].Value = true;
                }
                if (m_lv.CheckAll != null)
                {
                    m_lv.CheckAll();
                }
            }
        }

        /// <summary>
        /// Definicia vsetkych filtrov.
        /// </summary>
        private class CColumnFilters : Dictionary<string, CColumnFilter>
        {
            GridFilter lv;

            public CColumnFilters(GridFilter lv)
            {
                this.lv = lv;
            }

            /// <summary>
            /// Hides Dictionary.Clear so that clearing the filters also removes their controls from
            /// the panel; it applies only when called through a CColumnFilters reference, as
            /// SetColumns does. Only controls tagged "ETFilter" are removed. Removal runs from the
            /// end backwards so that each removal does not shift the indexes still to be visited.
            /// </summary>
            public new void Clear()
            {
                base.Clear();
                for (int i = lv.m_Panel.Controls.Count - 1; i >= 0; --i)
                {
                    Control control = lv.m_Panel.Controls[i];
                    if (control.Tag != null && (string)control.Tag == "ETFilter")
                    {
                        lv.m_Panel.Controls.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Keyed by grid column name; holds one filter for every column with a non-empty name,
        /// hidden columns included.
        /// </summary>
        CColumnFilters m_ColumnFilters;
        bool m_EnableFilters;
        /// <summary>
        /// Turning filters on moves the grid down and shortens it by FILTER_ROW_HEIGHT so the panel
        /// fits above it, and turning them off restores both. Setting the same value again does
        /// nothing, so the grid is never shifted twice. SetWidths then shows or hides the panel, so
        /// m_Panel must already exist from SetColumns.
        /// </summary>
        public bool EnableFilters
        {
            set
            {
                if (m_EnableFilters != value)
                {
                    m_EnableFilters = value;

                    if (m_EnableFilters)
                    {
                        Top += FILTER_ROW_HEIGHT;
                        Height -= FILTER_ROW_HEIGHT;
                    }
                    else
                    {
                        Height += FILTER_ROW_HEIGHT;
                        Top -= FILTER_ROW_HEIGHT;
                    }

                    SetWidths();
                }
            }
        }
        /// <summary>
        /// Set at the end of InitFilters; until then the resize, reorder and scroll overrides leave
        /// the filter layout alone.
        /// </summary>
        bool m_boInitialized;
        IColumnDefinition m_Data;
        public IColumnDefinition Data
        {
            get { return m_Data; }
        }

        Localizer m_L;
        Panel m_Panel;
        /// <summary>
        /// Horizontal scroll offset last applied to the filter controls; OnScroll compares against
        /// it to skip work when the offset has not changed.
        /// </summary>
        int m_iHorizontalValue;
        /// <summary>
        /// Never null after InitFilters, which substitutes an empty list.
        /// </summary>
        COptions m_Options;

        /// <summary>
        /// Row objects of checked "select" rows, keyed by id. It outlives refilters, so a row that
        /// is hidden and later shown again keeps its check.
        /// </summary>
        Dictionary<int, object> m_SelectedItems;
        public Dictionary<int, object> SelectedItems
        {
            // Copies the current grid checks into the dictionary first, then returns the
            // dictionary itself rather than a copy.
            get
            {
                SaveSelected();
                return m_SelectedItems;
            }
        }

        /// <summary>
        /// Pred filtrovanim. Je vhodne pouzit na vycistenie vektorov.
        /// </summary>
        public event SimpleEventHandler BeforeFilter;
        /// <summary>
        /// Po filtrovani.
        /// </summary>
        public event SimpleEventHandler AfterFilter;
        /// <summary>
        /// Vola sa po kliknuti na CheckAll.
        /// </summary>
        public event SimpleEventHandler CheckAll;


        public delegate void SimpleEventHandler();

        /// <summary>
        /// Filters start disabled, and the panel is created later by SetColumns, so the layout
        /// methods need SetColumns to have run first.
        /// </summary>
        public GridFilter()
            : base()
        {
            m_EnableFilters = false;
            m_boInitialized = false;
            m_ColumnFilters = new CColumnFilters(this);
            m_Panel = null;
            m_iHorizontalValue = 0;

            m_SelectedItems = new Dictionary<int, object>();
        }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
        }

        /// <summary>
        /// Inicializacia.
        /// </summary>
        /// <param name="data">udaje, ktore budu vkladane, +definicia stlpcov</param>
        /// <param name="options">moznosti nastavenia - default column filter meno stlpca pre stlpec: FilterColumn_nazov_stplca</param>
        public void InitFilters(Localizer L, IColumnDefinition data, bool InitColumns, COptions options)
        {
            // Stores the localizer, row source and options, optionally rebuilds the columns and
            // filter controls, then runs FilterAll once to fill the grid. When InitColumns is
            // false, the existing columns and filters are kept, so the source's column names must
            // match them. A null options list becomes an empty one, leaving every text filter
            // blank.
            m_L = L;
            m_Data = data;
            m_Options = (options == null ? new COptions() : options);
            if (InitColumns)
            {
                SetColumns();
            }
            FilterAll();
            m_boInitialized = true;
        }

        /// <summary>
        /// Focuses the value control of the named filter, preferring the date picker and then the
        /// text box; an unknown name or a check-box filter does nothing.
        /// </summary>
        public void SetFocusFilter(string  ColName)
        {
            if (m_ColumnFilters.ContainsKey(ColName))
            {
                CColumnFilter filter = m_ColumnFilters[ColName];
                if (filter.DateTimeFilterValue != null)
                {
                    filter.DateTimeFilterValue.Focus();
                    return;
                }
                if (filter.TextFilterValue != null)
                {
                    filter.TextFilterValue.Focus();
                    return;
                }
            }
        }

        /// <summary>
        /// Nastavenie pociatku filtrov a velkosti.
        /// </summary>
        public void SetWidths()
        {
            // Slot 0 holds the row header width and slot k+1 the width of the column at display
            // index k. After the running sum below, Width[d] is the x offset where the column at
            // display index d begins.
            int[] Width = new int[Columns.Count + 1];

            // Visibility follows the flag even when filters are disabled, which is why this runs
            // on both branches of EnableFilters.
            m_Panel.Visible = m_EnableFilters;

            if (!m_EnableFilters)
            {
                return;
            }

            // The panel sits in the strip that EnableFilters opened above the grid and spans the
            // grid's full width.
            m_Panel.Top = Top - FILTER_ROW_HEIGHT;
            m_Panel.Height = 20;
            m_Panel.Left = Left;
            m_Panel.Width = this.Width;

            // Hidden columns contribute zero width, so later columns line up with what is drawn.
            for (int i = 0; i < Columns.Count; ++i)
            {
                if (Columns[i].Visible)
                {
                    Width[Columns[i].DisplayIndex + 1] = Columns[i].Width;
                }
                else
                {
                    Width[Columns[i].DisplayIndex + 1] = 0;
                }
            }
            if (RowHeadersVisible)
            {
                Width[0] = RowHeadersWidth;
            }

            // Running sum. With row headers 40 wide and columns 100 and 50 wide at display indexes
            // 0 and 1, the array [40, 100, 50] becomes [40, 140, 190], so the second column's
            // string filter starts at 141.
            for (int i = 1; i <= Columns.Count; ++i)
            {
                Width[i] += Width[i - 1];
            }

            for (int i = 0; i < Columns.Count; ++i)
            {
                CColumnFilter filter;
                DataGridViewColumn col = Columns[i];
                if (m_ColumnFilters.ContainsKey(col.Name))
                {
                    filter = m_ColumnFilters[col.Name];

                    // Filter controls follow their column's visibility; a hidden column keeps its
                    // filter, but its controls are not repositioned.
                    if (filter.CheckAll != null)
                    {
                        filter.CheckAll.Visible = col.Visible;
                    }
                    if (filter.TextFilterValue != null)
                    {
                        filter.TextFilterValue.Visible = col.Visible;
                    }
                    if (filter.DateTimeFilterValue != null)
                    {
                        filter.DateTimeFilterValue.Visible = col.Visible;
                    }
                    if (filter.FilterType != null)
                    {
                        filter.FilterType .Visible = col.Visible;
                    }

                    if (col.Visible)
                    {
                        // Check boxes sit 5 pixels in and 4 down, and string and char boxes take
                        // the whole column. Number and date filters split the column into the
                        // 30-pixel operator box and a value control that starts 2 pixels after it.
                        // Each left edge is also saved in LeftC, LeftT, LeftF or LeftD as the
                        // unscrolled base for MoveWidths.
                        if (filter.ColumnType == CColumnFilter.COLUMN_TYPE.CheckBox)
                        {
                            filter.CheckAll.Top = 4;
                            filter.CheckAll.Left = filter.LeftC = (Width[col.DisplayIndex] + 5);
                        }
                        else
                        {
                            if (filter.ColumnType == CColumnFilter.COLUMN_TYPE.String
                                || filter.ColumnType == CColumnFilter.COLUMN_TYPE.Char)
                            {
                                filter.TextFilterValue.Top = 0;
                                filter.TextFilterValue.Height = 20;
                                filter.TextFilterValue.Left = filter.LeftT = (Width[col.DisplayIndex] + 1);
                                filter.TextFilterValue.Width = col.Width;
                            }
                            else
                            {
                                filter.FilterType.Top = 0;
                                filter.FilterType.Height = 20;
                                filter.FilterType.Left = filter.LeftF = (Width[col.DisplayIndex] + 1);
                                filter.FilterType.Width = FILTER_TYPE_WIDTH;
                                if (filter.ColumnType == CColumnFilter.COLUMN_TYPE.DateTime)
                                {
                                    filter.DateTimeFilterValue.Top = 0;
                                    filter.DateTimeFilterValue.Height = 20;
                                    filter.DateTimeFilterValue.Left = filter.LeftD = (Width[col.DisplayIndex] + FILTER_TYPE_WIDTH + 2);
                                    filter.DateTimeFilterValue.Width = col.Width - FILTER_TYPE_WIDTH - 1;
                                }
                                else
                                {
                                    filter.TextFilterValue.Top = 0;
                                    filter.TextFilterValue.Height = 20;
                                    filter.TextFilterValue.Left = filter.LeftT = (Width[col.DisplayIndex] + FILTER_TYPE_WIDTH + 2);
                                    filter.TextFilterValue.Width = col.Width - FILTER_TYPE_WIDTH - 1;
                                }
                            }
                        }
                    }
                }
            }

            // The positions above ignore scrolling, so a scrolled grid needs MoveWidths to shift
            // them into line with the visible columns.
            if (HorizontalScrollBar.Value != 0)
            {
                MoveWidths();
            }
        }

        /// <summary>
        /// Shifts every filter control left by the horizontal scroll offset. The offset is first
        /// clamped so that Value plus the scroll bar's Width does not exceed Maximum, falling back
        /// to Minimum when that range is too small. For example, a base left of 141 with an offset
        /// of 60 puts the control at 81. The applied offset is stored so that OnScroll can skip
        /// repeat calls.
        /// </summary>
        private void MoveWidths()
        {
            if (HorizontalScrollBar.Value + HorizontalScrollBar.Width > HorizontalScrollBar.Maximum)
            {
                if (HorizontalScrollBar.Maximum - HorizontalScrollBar.Width < HorizontalScrollBar.Minimum)
                {
                    HorizontalScrollBar.Value = HorizontalScrollBar.Minimum;
                }
                else
                {
                    HorizontalScrollBar.Value = HorizontalScrollBar.Maximum - HorizontalScrollBar.Width;
                }
            }

            m_iHorizontalValue = HorizontalScrollBar.Value;

            foreach (var k in m_ColumnFilters)
            {
                if (k.Value.CheckAll != null)
                {
                    k.Value.CheckAll.Left = k.Value.LeftC - m_iHorizontalValue;
                }
                if (k.Value.DateTimeFilterValue != null)
                {
                    k.Value.DateTimeFilterValue.Left = k.Value.LeftD - m_iHorizontalValue;
                }
                if (k.Value.FilterType != null)
                {
                    k.Value.FilterType.Left = k.Value.LeftF - m_iHorizontalValue;
                }
                if (k.Value.TextFilterValue != null)
                {
                    k.Value.TextFilterValue.Left = k.Value.LeftT - m_iHorizontalValue;
                }
            }
        }

        /// <summary>
        /// Nastavenie stplcov.
        /// </summary>
        public void SetColumns()
        {
            // stlpce nastavenia
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Existing columns are discarded, and the grid then holds exactly the source
            // definitions, in their order.
            Columns.Clear();

            foreach (CColumnDefinition col in m_Data.Columns)
            {
                // Checkbox columns are not sortable, size to their displayed cells, and pass an
                // empty string as the second GetString argument. Text columns pass the column name
                // instead, take the definition's width unless it is -1, and take its format unless
                // it is null.
                if (col.ValueType == typeof(CheckBox))
                {
                    DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn();
                    column.Name = col.Name;
                    column.HeaderText = m_L.GetString(col.IdMsg, string.Empty);
                    column.ValueType = col.ValueType;
                    column.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                    column.SortMode = DataGridViewColumnSortMode.NotSortable;
                    column.CellTemplate = new DataGridViewCheckBoxCell();
                    column.Visible = col.Visible;
                    column.Tag = col.Tag;
                    Columns.Add(column);
                }
                else
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.Name = col.Name;
                    column.HeaderText = m_L.GetString(col.IdMsg, col.Name);
                    if (col.Width != -1)
                    {
                        column.Width = col.Width;
                    }
                    column.ValueType = col.ValueType;
                    if (col.Format != null)
                    {
                        column.DefaultCellStyle.Format = col.Format;
                    }
                    column.Visible = col.Visible;
                    column.Tag = col.Tag;
                    Columns.Add(column);
                }
            }

            // The rightmost visible column is set to fill before filter positions are computed,
            // since its width feeds SetWidths.
            SetAutofill();

            // inicializacia filtrov
            if (m_Panel == null)
            {
                m_Panel = new Panel();
                // Created once and added to the grid's parent, so the grid must already be inside
                // a container; later calls reuse it.
                Parent.Controls.Add(m_Panel);
            }
            // Removes the old filter controls before new ones are built, so a rebuild leaves no
            // stale controls on the panel.
            m_ColumnFilters.Clear();
            foreach (DataGridViewColumn col in Columns)
                if (col.Name.Length > 0)
                {
                    // Columns with an empty name get no filter, because the name is both the
                    // dictionary key and part of the control names.
                    m_ColumnFilters.Add(col.Name, new CColumnFilter(col, this, m_Options));
                }
            SetWidths();
        }

        /// <summary>
        /// Doplnenie a usporiadanie datagrid view stlpcov a zaroven vrati poradie
        /// riadka, ktory by mal byt vybrany a prva hodnota riadka.
        /// </summary>
        public int FillRows()
        {
            // Grid index of the source's selected row among the visible rows, or -1 if there is
            // none, counted in source order before any sort. Example: with rows 1, 3 and 4 visible
            // and SelectedRow 3, the result is 1.
            int schr = -1;
            int index_select = 0;
            bool Bolded = false;

            // save selected
            object OldSelect;
            // The single selected row's object is kept so that the same object can be reselected
            // after the rows are rebuilt; reselection compares references, not ids.
            if (SelectedRows.Count == 1)
            {
                OldSelect = SelectedRows[0].Tag;
            }
            else
            {
                OldSelect = null;
            }

            // insert rows
            Rows.Clear();

            int i, j;
            // The first pass only counts visible rows, so that all grid rows can be added with one
            // Rows.Add call.
            for (i = j = 0; i < m_Data.RowCountAll; ++i)
            {
                if (m_Data.RowVisible(i, null))
                {
                    ++j;
                }
            }

            // With no visible rows or no columns, the grid stays empty and -1 is returned.
            if (j == 0)
            {
                return schr;
            }

            if (Columns.Count == 0)
            {
                return schr;
            }
            Rows.Add(j);

            List<CColumnDefinition> cols = m_Data.Columns;
            for (i = j = 0; i < m_Data.RowCountAll; ++i)
                if (m_Data.RowVisible(i, null))
                {
                    if (schr == -1 && m_Data.SelectedRow == i)
                    {
                        schr = j;
                    }
                    // With a "select" column, SaveSelected and LoadSelected cast this Tag to IId,
                    // so the row object must implement it.
                    Rows[j].Tag = m_Data.Rows(i, null);
                    if (Rows[j].Tag == OldSelect)
                    {
                        Rows[j].Selected = true;
                    }

                    // A non-null "RowColor" must be a Color array with at least two entries:
                    // foreground first, background second.
                    Color[] colors = (Color[])m_Data.Rows(i, "RowColor");
                    if (colors != null)
                    {
                        Rows[j].DefaultCellStyle.ForeColor = colors[0];
                        Rows[j].DefaultCellStyle.BackColor = colors[1];
                    }
                    if (m_Data.Rows(i, "RowBold") != null)
                    {
                        Bolded = (bool)m_Data.Rows(i, "RowBold");
                    }
                    if (Bolded)
                    {
                        Rows[j].DefaultCellStyle.Font = new Font(DefaultCellStyle.Font, FontStyle.Bold);
                    }

                    foreach (CColumnDefinition col in cols)
                    {
                        // Cells are filled by definition name, so every definition needs a
                        // matching grid column, hidden ones included.
                        Rows[j].Cells[col.Name].Value = m_Data.Rows(i, col.Name);
                        if (Columns[col.Name].Tag != null)
                        {
                            // Only columns whose definition carried a Tag show the source id as a
                            // tooltip.
                            Rows[j].Cells[col.Name].ToolTipText = "Id = " + m_Data.Id(i).ToString();
                        }
                    }
                    ++j;
                }

            // sorting - bude usporiadane cez GUI
            if (SortedColumn != null)
            {
                // Rows were added in source order, so a column the user sorted by is sorted again
                // in its current direction.
                Sort(SortedColumn,
                    (SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
            }

            // oznaceny riadok zobrazit
            try
            {
                // Brings a reselected row into view; any exception while setting the scroll
                // position is ignored.
                if (SelectedRows.Count == 1 && !SelectedRows[0].Displayed)
                {
                    FirstDisplayedScrollingRowIndex = SelectedRows[0].Index;
                }
            }
            catch (Exception)
            {
            }
            return schr;
        }

        /// <summary>
        /// Skontroluje ci pouzit siroky stlpec, obsadi spravne stlpce titula.
        /// </summary>
        public void SetAutofill()
        {
            int i;
            // These track the visible column with the highest display index (the rightmost one),
            // both by display index and by position in Columns.
            int maxDI = -1;
            int max_dx = -1;

            for (i = 0; i < Columns.Count; ++i)
            {
                DataGridViewColumn col = Columns[i];
                if (col.Visible && col.DisplayIndex > maxDI)
                {
                    maxDI = col.DisplayIndex;
                    max_dx = i;
                }

                // zrusi automaticku sirku
                if (col.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
                {
                    // A column left in Fill mode by an earlier call goes back to a fixed width
                    // equal to the MinimumWidth it was given then, and its minimum drops back to
                    // 5.
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.Width = col.MinimumWidth;
                    col.MinimumWidth = 5;
                }
            }

            if (max_dx != -1)
            {
                // The rightmost column fills the leftover space but cannot shrink below its
                // current width, which the next call restores as its fixed width.
                Columns[max_dx].MinimumWidth = Columns[max_dx].Width;
                Columns[max_dx].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
        }
        /// <summary>
        /// Reordering changes which column is rightmost and where each filter starts, so fill and
        /// layout are both redone. The guard skips this until InitFilters has completed.
        /// </summary>
        protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnDisplayIndexChanged(e);

            if (m_boInitialized)
            {
                SetAutofill();
                SetWidths();
            }
        }
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            base.OnColumnWidthChanged(e);

            if (m_boInitialized)
            {
                SetWidths();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (m_boInitialized)
            {
                SetWidths();
            }
        }

        /// <summary>
        /// Only a change of the horizontal offset moves the filters; scrolling that leaves it
        /// unchanged is skipped.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);

            if (m_boInitialized && m_iHorizontalValue != HorizontalScrollBar.Value)
            {
                MoveWidths();
            }
        }

        /// <summary>
        /// Copies the grid's "select" checks into m_SelectedItems by row id: checked rows are added
        /// or replaced, and unchecked ones are removed. Rows that are not in the grid because they
        /// are filtered out are not touched, so their earlier state survives. Does nothing without
        /// a "select" column.
        /// </summary>
        void SaveSelected()
        {
            if (!Columns.Contains("select"))
            {
                return;
            }

            foreach (DataGridViewRow row in Rows)
            {
                int id = ((IId)row.Tag).GetId;
                if ((bool)row.Cells["select"].Value)
                {
                    m_SelectedItems[id] = row.Tag;
                }
                else if (m_SelectedItems.ContainsKey(id))
                {
                    m_SelectedItems.Remove(id);
                }
            }
        }
        /// <summary>
        /// Restores checks after FillRows has rebuilt the rows. It only ever sets cells to true;
        /// rows whose id is not stored keep the value FillRows gave them.
        /// </summary>
        void LoadSelected()
        {
            if (!Columns.Contains("select"))
            {
                return;
            }

            foreach (DataGridViewRow row in Rows)
            {
                int id = ((IId)row.Tag).GetId;
                if (m_SelectedItems.ContainsKey(id))
                    row.Cells["select"].Value = true;
            }
        }

        /// <summary>
        /// Vsetko filtre aplikuje rychlo aj ked je velky pocet riadkov.
        /// </summary>
        /// <param name="name">nazov riadka</param>
        /// <param name="text">obsahuje hladany string, riadapa je vykonane iba s toto pocital</param>
        void FilterVisible(string name, string text)
        {
            // Narrowing pass for a string filter being extended. Only currently visible rows are
            // tested, and each is hidden when its value in column name is null or does not contain
            // text, ignoring case, so rows hidden by any filter stay hidden. It runs the same
            // save, event, fill, event and load order as FilterAll but discards the selected-row
            // index.
            SaveSelected();

            // event pred filtrovanim
            if (BeforeFilter != null)
            {
                BeforeFilter();
            }

            for (int i = 0; i < m_Data.RowCountAll; ++i)
            {
                if (m_Data.RowVisible(i, null))
                {
                    if (m_Data.Rows(i, name) == null)
                    {
                        m_Data.RowVisible(i, false);
                    }
                    else if (((string)m_Data.Rows(i, name)).ToUpper().IndexOf(text.ToUpper()) == -1)
                    {
                        m_Data.RowVisible(i, false);
                    }
                }
            }

            FillRows();

            // event po filtrovani
            if (AfterFilter != null)
            {
                AfterFilter();
            }

            LoadSelected();
        }

        /// <summary>
        /// Recomputes every row's visibility from scratch. Each row is first made visible, then
        /// each filter in turn may hide it, stopping at the first one that does, so the filters
        /// combine with AND. SaveSelected must run before FillRows clears the grid and LoadSelected
        /// after it, with BeforeFilter and AfterFilter around the row work. Returns the
        /// selected-row index from FillRows, or -1.
        /// </summary>
        public int FilterAll()
        {
            SaveSelected();

            // event pred filtrovanim
            if (BeforeFilter != null)
            {
                BeforeFilter();
            }

            // riadky s podmienkami
            for (int i = 0; i < m_Data.RowCountAll; ++i)
            {
                m_Data.RowVisible(i, true);
                foreach (var k in m_ColumnFilters)
                {
                    if (!m_Data.RowVisible(i, null))
                    {
                        break;
                    }

                    // Check-box filters have no case in this switch and never hide a row.
                    switch (k.Value.ColumnType)
                    {
                        case CColumnFilter.COLUMN_TYPE.Char:
                            // An empty char filter is inactive; otherwise a null value or a
                            // different character, compared upper-cased, hides the row.
                            if (k.Value.TextFilterValue.Text.Length > 0)
                            {
                                if (m_Data.Rows(i, k.Key) == null)
                                {
                                    m_Data.RowVisible(i, false);
                                }
                                else
                                {
                                    if (((char)m_Data.Rows(i, k.Key)).ToString().ToUpper() != k.Value.TextFilterValue.Text.ToUpper())
                                    {
                                        m_Data.RowVisible(i, false);
                                    }
                                }
                            }
                            break;
                        case CColumnFilter.COLUMN_TYPE.DateTime:
                            DateTime dt = k.Value.DateTimeFilterValue.Value;
                            // The date filter is active only when an operator is chosen and the
                            // picker year is 1900 or later. "<" and ">" compare full date and time
                            // strictly, so a value equal to the picker is hidden by both. "="
                            // compares only the calendar date, so a row at 10:00 on the picker's
                            // day passes whatever time the picker shows.
                            if (dt.Year >= 1900 && k.Value.FilterType.Text != " ")
                            {
                                if (m_Data.Rows(i, k.Key) == null)
                                {
                                    m_Data.RowVisible(i, false);
                                }
                                else
                                {
                                    switch (k.Value.FilterType.Text)
                                    {
                                        case "<":
                                            if ((DateTime)m_Data.Rows(i, k.Key) >= k.Value.DateTimeFilterValue.Value)
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                        case "=":
                                            DateTime dtx = (DateTime)m_Data.Rows(i, k.Key);
                                            if (dtx.Date != k.Value.DateTimeFilterValue.Value.Date)
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                        case ">":
                                            if ((DateTime)m_Data.Rows(i, k.Key) <= k.Value.DateTimeFilterValue.Value)
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                    }
                                }
                            }

                            break;

                        case CColumnFilter.COLUMN_TYPE.Number:
                            if (k.Value.TextFilterValue.Text.Length > 0 && k.Value.FilterType.Text != " ")
                            {
                                if (m_Data.Rows(i, k.Key) == null)
                                {
                                    m_Data.RowVisible(i, false);
                                }
                                else
                                {
                                    switch (k.Value.FilterType.Text)
                                    {
                                        case "<":
                                            if (Convert.ToDouble(m_Data.Rows(i, k.Key)) >= Convert.ToDouble(k.Value.TextFilterValue.Text))
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                        case "=":
                                            if (Convert.ToDouble(m_Data.Rows(i, k.Key)) != Convert.ToDouble(k.Value.TextFilterValue.Text))
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                        case ">":
                                            if (Convert.ToDouble(m_Data.Rows(i, k.Key)) <= Convert.ToDouble(k.Value.TextFilterValue.Text))
                                            {
                                                m_Data.RowVisible(i, false);
                                            }
                                            break;
                                    }
                                }
                            }
                            break;

                        // String filters split the upper-cased entry with CommonMethods.Split and
                        // keep a row when any non-empty piece occurs in its upper-cased value, so
                        // the pieces act as alternatives. A null value hides the row.
                        case CColumnFilter.COLUMN_TYPE.String:
                            if (k.Value.TextFilterValue.Text.Length > 0)
                            {
                                if (m_Data.Rows(i, k.Key) == null)
                                {
                                    m_Data.RowVisible(i, false);
                                }
                                else
                                {
                                    string[] pButtons = CommonMethods.Split(k.Value.TextFilterValue.Text.ToUpper());
                                    string item = ((string)m_Data.Rows(i, k.Key)).ToUpper();
                                    bool boFound = false;
                                    foreach (string btn in pButtons)
                                    {
                                        if (btn.Length > 0 && item.IndexOf(btn) != -1)
                                        {
                                            boFound = true;
                                            break;
                                        }
                                    }
                                    if (!boFound)
                                    {
                                        m_Data.RowVisible(i, false);
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // FillRows runs only once every row's visibility is final.
            int row = FillRows();

            // event po filtrovani
            if (AfterFilter != null)
            {
                AfterFilter();
            }

            LoadSelected();

            return row;
        }

        /// <summary>
        /// Sets the row template height to 18 between BeginInit and EndInit, with layout suspended.
        /// </summary>
        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            RowTemplate.Height = 18;
            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
    }
}
