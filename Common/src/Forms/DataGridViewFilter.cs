/*
 * Puts a strip of filter editors above a grid and turns what is typed into them into a filter
 * string on the grid's BindingSource. InitFilters creates a panel on the parent and one
 * CColumnFilter per named column. An edit in any of them calls FilterAll, which joins one clause
 * per active column and raises BeforeFilter and AfterFilter around the assignment. SetWidths and
 * MoveWidths place each editor over its column from running widths in display order and from the
 * horizontal scroll offset. Rows are recoloured from GridSettings on the first paint after binding
 * or after a list reset, and SaveState and LoadState restore the selection and scroll position by
 * the id in each row's "tag" column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Allemex.Utility;
using static Common.CommonObjects;

namespace Common.Forms
{
	public class DataGridViewFilter : SortedDataGridView
	{
		/// <summary>
		/// Height in pixels of the filter strip: the grid moves down by this much when filters are
		/// shown, and each editor is one pixel shorter.
		/// </summary>
		private const int FILTER_ROW_HEIGHT = 21;
		/// <summary>
		/// Width of the comparison drop-down at the left of numeric and date columns; the value
		/// editor gets the rest of the column.
		/// </summary>
		private const int FILTER_TYPE_WIDTH = 30;

		private bool m_EnableFilters;
		private bool m_AutoFill;
		/// <summary>
		/// True until the first Paint; while it is set, the width, size, scroll and display-order
		/// overrides skip layout.
		/// </summary>
		private bool m_PreInit;
		/// <summary>
		/// Keyed by column name, and each key is written into the filter string as the column name.
		/// </summary>
		private CColumnFilters m_ColumnFilters;
		/// <summary>
		/// Created by InitFilters on the grid's parent and null before that, so EnableFilters does
		/// nothing until InitFilters has run.
		/// </summary>
		private Panel m_Panel;
		/// <summary>
		/// Scroll offset last applied to the filter controls; OnScroll compares it with the bar so
		/// that it repositions only on horizontal moves.
		/// </summary>
		private int m_iHorizontalValue;
		/// <summary>
		/// Grid top after the last filter-strip adjustment; SizeChanged compares it with Top to
		/// detect that the grid was moved from outside.
		/// </summary>
		private int m_Top;

		/// <summary>
		/// Set by DataBindingComplete or by a list reset, and cleared by the next Paint, which
		/// reapplies GridSettings.
		/// </summary>
		private bool m_boRecolor;
		/// <summary>
		/// Keyed by the id read from each row's "tag" column; only rows with an entry are restyled.
		/// </summary>
		public CGridSetCollection GridSettings;
		
		private event SimpleEventHandler afBeforeFilter;
		private event SimpleEventHandler afAfterFilter;

		/// <summary>
		/// Null until SaveState runs; LoadState does nothing but clear the selection while it is
		/// null.
		/// </summary>
		private GridState m_GridState;

		/// <summary>
		/// Styles each row whose id is in GridSettings: FC and BC go on the row, then the per-cell
		/// arrays override them cell by cell. Color.Empty and a zero style mean "leave as is".
		/// Columns past aFC's length are skipped, so a CGridSet built for fewer columns styles only
		/// the leading ones. Every bound item must be a DataRowView whose "tag" value casts to IId,
		/// or the cast throws.
		/// </summary>
		private static void dgv_AfterFilter(DataGridViewFilter dgv, CGridSetCollection GridSettings)
		{
			foreach (DataGridViewRow dgvr in dgv.Rows)
			{
				int nID = ((IId)((DataRowView)dgvr.DataBoundItem).Row["tag"]).GetId;

				if (GridSettings.ContainsKey(nID))
				{
					CGridSet pGS = GridSettings[nID];

					if (pGS.FC != Color.Empty)
						dgvr.DefaultCellStyle.ForeColor = pGS.FC;

					if (pGS.BC != Color.Empty)
						dgvr.DefaultCellStyle.BackColor = pGS.BC;

					for (int col = 0; col < dgvr.Cells.Count; col++)
					{
						if (col >= pGS.aFC.Length)
							break;

						if (pGS.aFC[col] != Color.Empty)
							dgvr.Cells[col].Style.ForeColor = pGS.aFC[col];

						if (pGS.aBC[col] != Color.Empty)
							dgvr.Cells[col].Style.BackColor = pGS.aBC[col];

						// FontStyle.Regular is 0, so a regular entry keeps the inherited font; any
						// other style gets a new Font built from the grid font.
						if (pGS.aFS[col] != 0)
							dgvr.Cells[col].Style.Font = new Font(dgv.Font, pGS.aFS[col]);
					}
				}
			}
		}

		/// <summary>
		/// Paint clears this flag on the first paint whatever it was set to.
		/// </summary>
		public bool PreInit
		{
			set { m_PreInit = value; }
		}

		public bool EnableFilters
		{
			get { return m_EnableFilters; }
			// With no panel yet, even the flag stays unchanged. A real change moves the grid down
			// by the strip height and shrinks it by the same amount so the bottom edge stays put,
			// and disabling reverses it. For example, Top 40 and Height 300 become Top 61 and
			// Height 279.
			set
			{
				if (m_Panel == null)
					return;

				m_Panel.Visible = value;

				if (m_EnableFilters != value)
				{
					m_EnableFilters = value;
					m_Top = Top;

					if (m_EnableFilters)
					{
						m_Top += FILTER_ROW_HEIGHT;
						Top = m_Top;
						Height -= FILTER_ROW_HEIGHT;

						// Lays the editors out now that the strip is visible; SetWidths returns at
						// once while filters are off.
						SetWidths();
					}
					else
					{
						m_Top -= FILTER_ROW_HEIGHT;
						Top = m_Top;
						Height += FILTER_ROW_HEIGHT;
					}
				}

				// Runs on every assignment of false, not only on a change, so all filters are
				// cleared each time.
				if (!m_EnableFilters)
					ClearFilter();
			}
		}

		public bool AutoFill
		{
			// Setting true reassigns the Fill column at once; setting false leaves the current
			// sizing modes as they are.
			set
			{
				m_AutoFill = value;
				SetAutofill();
			}
		}

		#region Events

		public event SimpleEventHandler BeforeFilter
		{
			add { afBeforeFilter += value; }
			remove { afBeforeFilter -= value; }
		}

		public event SimpleEventHandler AfterFilter
		{
			add { afAfterFilter += value; }
			remove { afAfterFilter -= value; }
		}

		#endregion

		public DataGridViewFilter()
		{
			InitializeComponent();

			m_EnableFilters = false;
			m_AutoFill = true;
			m_ColumnFilters = new CColumnFilters(this);
			m_iHorizontalValue = 0;
			m_Panel = null;
			m_PreInit = true;
			m_Top = Top;

			GridSettings = new CGridSetCollection();
			m_boRecolor = false;
		}

		/// <summary>
		/// Needs a Parent, because the panel is added to the parent's controls. A repeat call
		/// reuses the panel, removes the old editors and rebuilds the filters; columns with an
		/// empty name get none. The panel is positioned later, by SetWidths.
		/// </summary>
		public void InitFilters()
		{
			if (m_Panel == null)
			{
				m_Panel = new Panel();
				Parent.Controls.Add(m_Panel);
			}

			// Resolves to the CColumnFilters override, which also removes the tagged editors from
			// the panel so that no stale controls stay behind.
			m_ColumnFilters.Clear();

			foreach (DataGridViewColumn col in Columns)
			{
				if (col.Name.Length > 0)
					m_ColumnFilters.Add(col.Name, new CColumnFilter(col, this));
			}
		}

		/// <summary>
		/// Prefers the date picker and then the text box; the comparison drop-down never gets
		/// focus, and unknown names are ignored.
		/// </summary>
		public void SetFocusFilter(string ColName)
		{
			if (m_ColumnFilters.ContainsKey(ColName))
			{
				CColumnFilter cf = m_ColumnFilters[ColName];

				if (cf.DateTimeFilterValue != null)
				{
					cf.DateTimeFilterValue.Focus();
				}
				else
				{
					if (cf.TextFilterValue != null)
						cf.TextFilterValue.Focus();
				}
			}
		}

		/// <summary>
		/// Slot 0 holds the row-header width and slot d+1 the width of the column shown at position
		/// d; hidden columns count as 0. Running sums then turn slot d into the left edge of
		/// display position d. Example: headers 40 and widths 100 and 60 give [40,140,200], so the
		/// second shown column starts at 141.
		/// </summary>
		public void SetWidths()
		{
			if (!m_EnableFilters)
				return;

			int[] aWidths = new int[Columns.Count + 1];
			for (int i = 0; i < Columns.Count; i++)
			{
				if (Columns[i].Visible)
					aWidths[Columns[i].DisplayIndex + 1] = Columns[i].Width;
				else
					aWidths[Columns[i].DisplayIndex + 1] = 0;
			}
			if (RowHeadersVisible)
				aWidths[0] = RowHeadersWidth;

			for (int i = 1; i <= Columns.Count; i++)
				aWidths[i] += aWidths[i - 1];

			m_Panel.Top = Top - FILTER_ROW_HEIGHT;
			m_Panel.Height = FILTER_ROW_HEIGHT - 1;
			m_Panel.Left = Left;
			// The last running sum is the row header plus every visible column, so the panel spans
			// exactly the grid's content.
			m_Panel.Width = aWidths.Length > 0 ? aWidths[aWidths.Length - 1] : Width;

			for (int i = 0; i < Columns.Count; i++)
			{
				DataGridViewColumn col = Columns[i];

				// Checkbox and image columns have no editors.
				if (col.ValueType == typeof(bool) || col.ValueType == typeof(Image))
					continue;

				if (m_ColumnFilters.ContainsKey(col.Name))
				{
					CColumnFilter cf = m_ColumnFilters[col.Name];

					if (cf.TextFilterValue != null)
						cf.TextFilterValue.Visible = col.Visible;

					if (cf.DateTimeFilterValue != null)
						cf.DateTimeFilterValue.Visible = col.Visible;

					if (cf.FilterType != null)
						cf.FilterType.Visible = col.Visible;

					// A hidden column's editors are hidden above and keep their old positions.
					if (!col.Visible)
						continue;

					// Text and char columns get one text box across the full width. Other columns
					// get the drop-down at the left edge and the editor after it. Example: column
					// left 140 and width 100 put the drop-down at 141 and the editor at 172 with
					// width 69.
					if (cf.ColumnType == CColumnFilter.COLUMN_TYPE.String || cf.ColumnType == CColumnFilter.COLUMN_TYPE.Char)
					{
						cf.TextFilterValue.Top = 0;
						cf.TextFilterValue.Height = FILTER_ROW_HEIGHT - 1;
						// LeftT, LeftF and LeftD keep the unscrolled positions, so MoveWidths can
						// shift them without redoing this layout.
						cf.TextFilterValue.Left = cf.LeftT = aWidths[col.DisplayIndex] + 1;
						cf.TextFilterValue.Width = col.Width;
					}
					else
					{
						cf.FilterType.Top = 0;
						cf.FilterType.Height = FILTER_ROW_HEIGHT - 1;
						cf.FilterType.Left = cf.LeftF = aWidths[col.DisplayIndex] + 1;
						cf.FilterType.Width = FILTER_TYPE_WIDTH;

						if (cf.ColumnType == CColumnFilter.COLUMN_TYPE.DateTime)
						{
							cf.DateTimeFilterValue.Top = 0;
							cf.DateTimeFilterValue.Height = FILTER_ROW_HEIGHT - 1;
							cf.DateTimeFilterValue.Left = cf.LeftD = aWidths[col.DisplayIndex] + FILTER_TYPE_WIDTH + 2;
							cf.DateTimeFilterValue.Width = col.Width - FILTER_TYPE_WIDTH - 1;
						}
						else
						{
							cf.TextFilterValue.Top = 0;
							cf.TextFilterValue.Height = FILTER_ROW_HEIGHT - 1;
							cf.TextFilterValue.Left = cf.LeftT = aWidths[col.DisplayIndex] + FILTER_TYPE_WIDTH + 2;
							cf.TextFilterValue.Width = col.Width - FILTER_TYPE_WIDTH - 1;
						}
					}
				}
			}

			// The positions above assume no scrolling, so an already scrolled grid needs them
			// shifted.
			if (HorizontalScrollBar.Value != 0)
				MoveWidths();
		}

		/// <summary>
		/// Clamps the bar first: if Value plus the bar's Width exceeds Maximum, Value is pulled
		/// back to Maximum minus Width, or to Minimum when that would go below it. Then every
		/// editor is placed at its stored left position minus the offset.
		/// </summary>
		private void MoveWidths()
		{
			if (HorizontalScrollBar.Value + HorizontalScrollBar.Width > HorizontalScrollBar.Maximum)
			{
				if (HorizontalScrollBar.Maximum - HorizontalScrollBar.Width < HorizontalScrollBar.Minimum)
					HorizontalScrollBar.Value = HorizontalScrollBar.Minimum;
				else
					HorizontalScrollBar.Value = HorizontalScrollBar.Maximum - HorizontalScrollBar.Width;
			}

			m_iHorizontalValue = HorizontalScrollBar.Value;
			foreach (KeyValuePair<string, CColumnFilter> kvp in m_ColumnFilters)
			{
				if (kvp.Value.DateTimeFilterValue != null)
					kvp.Value.DateTimeFilterValue.Left = kvp.Value.LeftD - m_iHorizontalValue;

				if (kvp.Value.FilterType != null)
					kvp.Value.FilterType.Left = kvp.Value.LeftF - m_iHorizontalValue;

				if (kvp.Value.TextFilterValue != null)
					kvp.Value.TextFilterValue.Left = kvp.Value.LeftT - m_iHorizontalValue;
			}
		}

		public void SetAutofill()
		{
			if (!m_AutoFill)
				return;

			SetAutoFill(this);
		}

		/// <summary>
		/// Leaves exactly one Fill column, the visible one with the highest DisplayIndex. A column
		/// switched to Fill has its MinimumWidth set to its current width, so it can only grow.
		/// When Fill moves elsewhere, that width is restored from MinimumWidth and the minimum
		/// drops to 5. With no visible column, nothing fills.
		/// </summary>
		public static void SetAutoFill(DataGridView lv)
		{
			int i, displayIndex = -1, visibleIndex = -1;
			for (i = 0; i < lv.Columns.Count; i++)
			{
				DataGridViewColumn col = lv.Columns[i];

				if (col.Visible && col.DisplayIndex > displayIndex)
				{
					displayIndex = col.DisplayIndex;
					visibleIndex = i;
				}

				if (col.AutoSizeMode == DataGridViewAutoSizeColumnMode.Fill)
				{
					col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
					col.Width = col.MinimumWidth;
					col.MinimumWidth = 5;
				}
			}

			if (visibleIndex != -1)
			{
				lv.Columns[visibleIndex].MinimumWidth = lv.Columns[visibleIndex].Width;
				lv.Columns[visibleIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
		}

		/// <summary>
		/// Reordering changes which column is last and every editor's left edge, so fill and layout
		/// are both redone.
		/// </summary>
		protected override void OnColumnDisplayIndexChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnDisplayIndexChanged(e);

			if (m_PreInit)
				return;

			SetAutofill();
			SetWidths();
		}

		protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
		{
			base.OnColumnWidthChanged(e);

			if (m_PreInit)
				return;

			SetWidths();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			if (m_PreInit)
				return;

			SetWidths();
		}

		#region Class CColumnFilters

		/// <summary>
		/// Because Clear is hidden with new, the panel cleanup runs only through a CColumnFilters
		/// reference. It walks the panel backwards so each removal doesn't shift indices not yet
		/// visited. It needs m_Panel to be set.
		/// </summary>
		private class CColumnFilters : Dictionary<string, CColumnFilter>
		{
			private DataGridViewFilter lv;

			public CColumnFilters(DataGridViewFilter lv)
			{
				this.lv = lv;
			}

			public new void Clear()
			{
				base.Clear();

				for (int i = lv.m_Panel.Controls.Count - 1; i >= 0; i--)
				{
					Control ctrl = lv.m_Panel.Controls[i];

					if (ctrl.Tag != null && ((string)ctrl.Tag) == "ETFilter")
						lv.m_Panel.Controls.RemoveAt(i);
				}
			}
		}

		#endregion

		#region Class CColumnFilter

		/// <summary>
		/// Holds one column's editors, chosen by value type. Bool and Image get none. DateTime gets
		/// a comparison drop-down plus a date picker. The listed numeric types get the drop-down
		/// plus a text box. Char and every other type get only a text box.
		/// </summary>
		private class CColumnFilter
		{
			public enum COLUMN_TYPE { DateTime, Number, String, Char, CheckBox, Image }

			public bool Enable;
			public COLUMN_TYPE ColumnType;
			public ComboBox FilterType;
			public Type ValueType;
			public TextBox TextFilterValue;
			public DateTimePicker DateTimeFilterValue;

			/// <summary>
			/// Unscrolled left positions of FilterType, TextFilterValue and DateTimeFilterValue,
			/// written by SetWidths and read by MoveWidths.
			/// </summary>
			public int LeftF;
			public int LeftT;
			public int LeftD;

			private DataGridViewFilter m_lv;
			/// <summary>
			/// Text after the last accepted edit; it is put back when a numeric entry fails to
			/// parse.
			/// </summary>
			private string m_sOldText;

			public CColumnFilter(DataGridViewColumn col, DataGridViewFilter lv)
			{
				Panel Panel = lv.m_Panel;
				m_lv = lv;
				m_sOldText = string.Empty;
				ValueType = col.ValueType;
				Enable = col.Visible && lv.Parent != null;

				if (col.ValueType == typeof(bool))
				{
					ColumnType = COLUMN_TYPE.CheckBox;
				}
				else if (col.ValueType == typeof(Image))
				{
					ColumnType = COLUMN_TYPE.Image;
				}
				else if (
					col.ValueType == typeof(DateTime) ||
					col.ValueType == typeof(float) ||
					col.ValueType == typeof(double) ||
					col.ValueType == typeof(byte) ||
					col.ValueType == typeof(sbyte) ||
					col.ValueType == typeof(short) ||
					col.ValueType == typeof(ushort) ||
					col.ValueType == typeof(int) ||
					col.ValueType == typeof(uint) ||
					col.ValueType == typeof(long) ||
					col.ValueType == typeof(ulong))
				{
					FilterType = new ComboBox();
					FilterType.Tag = "ETFilter";
					// The blank first item means no comparison: FilterAll adds a clause only for
					// "<", "=" or ">".
					FilterType.Items.Add(" ");
					FilterType.Items.Add("<");
					FilterType.Items.Add("=");
					FilterType.Items.Add(">");
					// Set before the handler is attached, so the initial selection doesn't trigger
					// filtering.
					FilterType.SelectedIndex = 0;
					FilterType.DropDownStyle = ComboBoxStyle.DropDownList;
					FilterType.Sorted = false;
					FilterType.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
					FilterType.Name = "LB_" + col.Name;
					Panel.Controls.Add(FilterType);

					if (col.ValueType == typeof(DateTime))
					{
						ColumnType = COLUMN_TYPE.DateTime;

						DateTimeFilterValue = new DateTimePicker();
						DateTimeFilterValue.Tag = "ETFilter";
						DateTimeFilterValue.Format = DateTimePickerFormat.Custom;
						DateTimeFilterValue.CustomFormat = "HH:mm dd.MM.yyyy";
						// No date clause applies until an operator is picked, because the
						// comparison starts blank.
						DateTimeFilterValue.Value = DateTime.Now;
						DateTimeFilterValue.ValueChanged += DateTimePicker_ValueChanged;
						DateTimeFilterValue.Name = "DT_" + col.Name;
						Panel.Controls.Add(DateTimeFilterValue);
					}
					else
					{
						ColumnType = COLUMN_TYPE.Number;

						TextFilterValue = new TextBox();
						TextFilterValue.Tag = "ETFilter";
						TextFilterValue.TextChanged += TextBox_TextChanged;
						TextFilterValue.KeyDown += TextBox_KeyDown;
						TextFilterValue.Name = "TB_" + col.Name;
						Panel.Controls.Add(TextFilterValue);
					}
				}
				else if (col.ValueType == typeof(char))
				{
					ColumnType = COLUMN_TYPE.Char;

					TextFilterValue = new TextBox();
					TextFilterValue.Tag = "ETFilter";
					TextFilterValue.TextChanged += TextBox_TextChanged;
					TextFilterValue.KeyDown += TextBox_KeyDown;
					TextFilterValue.Name = "TB_" + col.Name;
					Panel.Controls.Add(TextFilterValue);
				}
				else
				{
					ColumnType = COLUMN_TYPE.String;

					TextFilterValue = new TextBox();
					TextFilterValue.Tag = "ETFilter";
					TextFilterValue.TextChanged += TextBox_TextChanged;
					TextFilterValue.KeyDown += TextBox_KeyDown;
					TextFilterValue.Name = "TB_" + col.Name;
					Panel.Controls.Add(TextFilterValue);
				}
			}

			public void ComboBox_SelectedIndexChanged(Object sender, EventArgs e)
			{
				m_lv.FilterAll();
			}

			private void DateTimePicker_ValueChanged(object sender, EventArgs e)
			{
				m_lv.FilterAll();
			}

			private void TextBox_TextChanged(object sender, EventArgs e)
			{
				if (!(ColumnType == COLUMN_TYPE.String && TextFilterValue.Text.IndexOf(m_sOldText) != -1))
					if (TextFilterValue.Text.Length > 0 && ColumnType == COLUMN_TYPE.Number)
					{
						try
						{
							Convert.ToDouble(TextFilterValue.Text);
						}
						catch
						{
							int ss = TextFilterValue.SelectionStart;
							TextFilterValue.Text = m_sOldText;
							TextFilterValue.SelectionStart = ss - 1;
							return;
						}
					}

				m_lv.FilterAll();
				m_sOldText = TextFilterValue.Text;
			}

			private void TextBox_KeyDown(Object sender, KeyEventArgs e)
			{
				// Down arrow moves focus from the editor into the grid rows.
				if (e.KeyCode == Keys.Down)
					m_lv.Focus();
			}
		}

		#endregion

		protected override void OnScroll(ScrollEventArgs e)
		{
			base.OnScroll(e);

			if (m_PreInit)
				return;

			// Vertical scrolling leaves the horizontal value unchanged, so it skips repositioning.
			if (m_iHorizontalValue != HorizontalScrollBar.Value)
				MoveWidths();
		}

		/// <summary>
		/// Without a DataSource this returns at once; otherwise DataSource must be a BindingSource.
		/// Editors that held a value raise their change handlers when reset, so FilterAll and its
		/// events may run before the final null filter. Date pickers keep their value; blanking
		/// their comparison is enough to drop the clause.
		/// </summary>
		public void ClearFilter()
		{
			if (DataSource == null)
				return;

			if (afBeforeFilter != null)
				afBeforeFilter();

			foreach (KeyValuePair<string, CColumnFilter> kvp in m_ColumnFilters)
			{
				switch (kvp.Value.ColumnType)
				{
					case CColumnFilter.COLUMN_TYPE.DateTime:
						kvp.Value.FilterType.SelectedIndex = 0;
						break;

					case CColumnFilter.COLUMN_TYPE.Number:
						kvp.Value.FilterType.SelectedIndex = 0;
						break;

					case CColumnFilter.COLUMN_TYPE.Char:
						kvp.Value.TextFilterValue.Text = string.Empty;
						break;

					case CColumnFilter.COLUMN_TYPE.String:
						kvp.Value.TextFilterValue.Text = string.Empty;
						break;
				}
			}

			((BindingSource)DataSource).Filter = null;

			if (afAfterFilter != null)
				afAfterFilter();
		}

		/// <summary>
		/// Each active column appends " and &lt;clause&gt;", and the leading five characters are
		/// cut off before assignment. Example: Qty with "&lt;" and "3,5" plus Name with pieces a
		/// and b gives "Qty &lt; 3.5 and (Name like '%a%' or Name like '%b%')". With no clause, the
		/// filter is set to null.
		/// </summary>
		public void FilterAll()
		{
			string[] aStr;
			string strFilter = string.Empty;

			if (afBeforeFilter != null)
				afBeforeFilter();

			List<TextBox> aTextbox = new List<TextBox>();
			string sFilter;
			foreach (KeyValuePair<string, CColumnFilter> kvp in m_ColumnFilters)
			{
				switch (kvp.Value.ColumnType)
				{
					case CColumnFilter.COLUMN_TYPE.DateTime:
						// Pickers whose year is before 1900 add no clause.
						if (kvp.Value.DateTimeFilterValue.Value.Year >= 1900)
						{
							string str;

							if (kvp.Value.FilterType.Text != null && (str = kvp.Value.FilterType.Text) != null)
							{
								if (str == "<")
								{
									// Dates are written between # marks in yyyy-MM-dd HH:mm:ss
									// form, as the DataView expression syntax expects.
									strFilter += string.Format(" and {0} < #{1:yyyy-MM-dd HH:mm:ss}#", kvp.Key, kvp.Value.DateTimeFilterValue.Value);
								}
								else if (str == "=")
								{
									strFilter += string.Format(" and {0} = #{1:yyyy-MM-dd HH:mm:ss}#", kvp.Key, kvp.Value.DateTimeFilterValue.Value);
								}
								else if (str == ">")
								{
									strFilter += string.Format(" and {0} > #{1:yyyy-MM-dd HH:mm:ss}#", kvp.Key, kvp.Value.DateTimeFilterValue.Value);
								}
							}
						}
						break;

					case CColumnFilter.COLUMN_TYPE.Number:
						if (kvp.Value.TextFilterValue.Text.Length != 0)
						{
							string str;

							if (kvp.Value.FilterType.Text != null && (str = kvp.Value.FilterType.Text) != null)
							{
								if (str == "<")
								{
									// The comma becomes a dot, so "3,5" is written as the literal
									// 3.5.
									strFilter += string.Format(" and {0} < {1}", kvp.Key, kvp.Value.TextFilterValue.Text.Replace(',', '.'));
								}
								else if (str == "=")
								{
									strFilter += string.Format(" and {0} = {1}", kvp.Key, kvp.Value.TextFilterValue.Text.Replace(',', '.'));
								}
								else if (str == ">")
								{
									strFilter += string.Format(" and {0} > {1}", kvp.Key, kvp.Value.TextFilterValue.Text.Replace(',', '.'));
								}
							}
						}
						break;
					case CColumnFilter.COLUMN_TYPE.Char:
						if (kvp.Value.TextFilterValue.Text.Length != 0)
						{
							strFilter += string.Format(" and {0} = '{1}'", kvp.Key, kvp.Value.TextFilterValue.Text);
						}
						break;
					case CColumnFilter.COLUMN_TYPE.String:
						kvp.Value.TextFilterValue.ForeColor = Color.Black;
						if (kvp.Value.TextFilterValue.Text.Length != 0)
						{
							aTextbox.Add(kvp.Value.TextFilterValue);

							// Each non-empty piece from CommonMethods.Split becomes a like clause,
							// and the pieces are ORed. Substring(4) drops the first " or ", and
							// the group is wrapped in parentheses so it ANDs with the other
							// columns.
							aStr = CommonMethods.Split(kvp.Value.TextFilterValue.Text);
							sFilter = string.Empty;
							foreach (string str in aStr)
							{
								if (str.Length != 0)
									sFilter += string.Format(" or {0} like '%{1}%'", kvp.Key, str);
							}
							if (sFilter.Length > 0)
								strFilter += " and (" + sFilter.Substring(4) + ")";
						}
						break;
				}
			}

			try
			{
				((BindingSource)DataSource).Filter = strFilter.Length == 0 ? null : strFilter.Substring(5);
			}
			catch (Exception ex)
			{
				// A box is blamed only when its whole text, wrapped in %, appears in the exception
				// message; only the first match turns red, and the others stay black from the
				// reset above.
				foreach (TextBox tb in aTextbox)
					if (ex.Message.IndexOf("%" + tb.Text + "%") != -1)
					{
						tb.ForeColor = Color.Red;
						break;
					}
			}

			if (afAfterFilter != null)
				afAfterFilter();
		}

		#region Component Designer

		private void InitializeComponent()
		{
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			//
			// DataGridViewFilter
			//
			RowTemplate.Height = 18;
			SizeChanged += DataGridViewFilter_SizeChanged;
			Paint += DataGridViewFilter_Paint;
			DataBindingComplete += DataGridViewFilter_DataBindingComplete;
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// When the grid was moved from outside, this records the new top and, with filters shown,
		/// pushes it down by the strip height again. The Height change raises SizeChanged again,
		/// but m_Top then equals Top, so it stops.
		/// </summary>
		private void DataGridViewFilter_SizeChanged(object sender, EventArgs e)
		{
			if (!m_PreInit)
			{
				if (m_Top != Top)
				{
					m_Top = Top;

					if (m_EnableFilters)
					{
						m_Top += FILTER_ROW_HEIGHT;
						Top = m_Top;
						Height -= FILTER_ROW_HEIGHT;
					}
				}
			}
		}

		/// <summary>
		/// Only flags the rows; the colours are applied on the next Paint.
		/// </summary>
		private void DataGridViewFilter_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			m_boRecolor = true;
		}

		protected override void OnDataSourceChanged(EventArgs e)
		{
			base.OnDataSourceChanged(e);
			// Mono raises DataBindingComplete only at binding; a filter or a sort resets the list and rebuilds the rows
			if (DataSource is BindingSource bs)
				bs.ListChanged += (s, a) => { if (a.ListChangedType == ListChangedType.Reset) m_boRecolor = true; };
		}

		private void DataGridViewFilter_Paint(object sender, PaintEventArgs e)
		{
			// Recolouring waits until the first paint after data binding finishes or the list is
			// reset, and it runs once for each.
			if (m_boRecolor)
			{
				m_boRecolor = false;

				dgv_AfterFilter(this, GridSettings);
				Invalidate(); // Mono does not repaint a cell whose style changed
			}

			// The first paint ends pre-init, so later size, width, scroll and reorder events start
			// laying out the filter strip.
			m_PreInit = false;
		}

		/// <summary>
		/// The arrays are sized to the count passed in; Empty colours and Regular style mean no
		/// override for that cell.
		/// </summary>
		public class CGridSet
		{
			public Color FC;
			public Color BC;
			public Color[] aFC;
			public Color[] aBC;
			public FontStyle[] aFS;

			public CGridSet(int nCols)
			{
				aFC = new Color[nCols];
				aBC = new Color[nCols];
				aFS = new FontStyle[nCols];
				for (int i = 0; i < nCols; i++)
				{
					aFC[i] = aBC[i] = Color.Empty;
					aFS[i] = FontStyle.Regular;
				}
			}
		}

		/// <summary>
		/// Keyed by the id from a row's "tag" column, matching dgv_AfterFilter's lookup.
		/// </summary>
		public class CGridSetCollection : Dictionary<int, CGridSet>
		{
		}

		public GridState gState
		{
			get { return m_GridState; }
		}

		/// <summary>
		/// Stores the first displayed column and row, and the column and row id of the first
		/// selected cell. When whole rows are selected, the first selected row's id takes over. Col
		/// stays -1 when nothing is selected.
		/// </summary>
		public void SaveState()
		{
			m_GridState = new GridState();

			m_GridState.x = FirstDisplayedScrollingColumnIndex;
			m_GridState.y = FirstDisplayedScrollingRowIndex;
			if (SelectedCells.Count > 0)
			{
				m_GridState.Col = SelectedCells[0].ColumnIndex;
				m_GridState.ID = ((IId)((DataRowView)Rows[SelectedCells[0].RowIndex].DataBoundItem).Row["tag"]).GetId;
			}
			if (SelectedRows.Count > 0)
			{
				m_GridState.ID = ((IId)((DataRowView)SelectedRows[0].DataBoundItem).Row["tag"]).GetId;
			}
		}

		/// <summary>
		/// Clears the selection, then selects the saved cell in the first row with the saved id, or
		/// the whole row when Col is -1. If that cell is hidden, nothing is selected. Negative
		/// scroll indices are clamped to 0, and setting boNew through gState skips restoring the
		/// row scroll.
		/// </summary>
		public void LoadState()
		{
			ClearSelection();
			if (m_GridState != null)
			{
				if (m_GridState.x < 0) m_GridState.x = 0;
				if (m_GridState.y < 0) m_GridState.y = 0;
				for (int i = 0; i < Rows.Count; i++)
				{
					if (((IId)((DataRowView)Rows[i].DataBoundItem).Row["tag"]).GetId == m_GridState.ID)
					{
						if (m_GridState.Col != -1)
						{
							if (!Rows[i].Cells[m_GridState.Col].Visible)
								break;

							Rows[i].Cells[m_GridState.Col].Selected = true;
						}
						else
						{
							Rows[i].Selected = true;
						}
						break;
					}
				}
				//если число отображаемых колонок равно 0 то эти свойства cтавить нельзя
				try
				{
					if (m_GridState.x < Columns.Count && Columns[m_GridState.x].Visible)
						FirstDisplayedScrollingColumnIndex = m_GridState.x;

					// FirstDisplayedScrollingRowIndex is -1 when no row is shown, and then it is
					// left alone.
					if (FirstDisplayedScrollingRowIndex != -1 && !m_GridState.boNew && m_GridState.y < Rows.Count)
						FirstDisplayedScrollingRowIndex = m_GridState.y;
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Every field holds -1 until SaveState fills it, which LoadState reads as nothing
		/// captured.
		/// </summary>
		public class GridState
		{
			public int x, y;
			public int ID, Col;
			public bool boNew;

			public GridState()
			{
				x = y = ID = Col = -1;
				boNew = false;
			}
		}
	}
}
