/*
 * Shows each day of one month for a car in a read-only grid and marks the days that have type-2
 * history entries. The constructor stores the localizer, car, month start and anchor point. The
 * Load handler then builds two columns, adds one row per day, and fills the Status cell of each
 * matching entry with localized text and colors chosen by its subtype.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ATR
{
    public class MonthDetails : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Common.Localizer m_L;
        private UC_ATR.CCar m_Car;
        private DateTime m_dtStart;
        Point m_Location;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.LV = new System.Windows.Forms.DataGridView();
            this.B_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.LV)).BeginInit();
            this.SuspendLayout();
            // 
            // LV
            // 
            this.LV.AllowUserToAddRows = false;
            this.LV.AllowUserToDeleteRows = false;
            this.LV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.LV.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LV.Location = new System.Drawing.Point(0, 0);
            this.LV.MultiSelect = false;
            this.LV.Name = "LV";
            this.LV.ReadOnly = true;
            this.LV.RowHeadersWidth = 15;
            this.LV.RowTemplate.Height = 18;
            this.LV.Size = new System.Drawing.Size(350, 583);
            this.LV.TabIndex = 0;
            // 
            // B_Close
            // 
            this.B_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.B_Close.Location = new System.Drawing.Point(227, 21);
            this.B_Close.Name = "B_Close";
            this.B_Close.Size = new System.Drawing.Size(75, 23);
            this.B_Close.TabIndex = 1;
            this.B_Close.Text = "Close";
            this.B_Close.UseVisualStyleBackColor = true;
            // 
            // MonthDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.B_Close;
            this.ClientSize = new System.Drawing.Size(350, 583);
            this.Controls.Add(this.B_Close);
            this.Controls.Add(this.LV);
            this.Name = "MonthDetails";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MonthDetails";
            this.Load += new System.EventHandler(this.MonthDetails_Load);
            ((System.ComponentModel.ISupportInitialize)(this.LV)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.DataGridView LV;
		private System.Windows.Forms.Button B_Close;

		public MonthDetails( Common.Localizer L, UC_ATR.CCar car, DateTime dtStart, Point location  )
		{
			InitializeComponent();
			m_L = L;
			m_Car = car;
			m_dtStart = dtStart;
			m_Location = location;
		}

		private void MonthDetails_Load(object sender, EventArgs e)
		{
			Text = m_L.GetString( 43671, Text );
			// A zero size hides the button, but it stays the CancelButton, so Escape still closes
			// the form.
			B_Close.Size = new System.Drawing.Size( 0, 0 );
			// Manual start position is needed for the Location set next to take effect.
			StartPosition = FormStartPosition.Manual;
			Location = new Point( m_Location.X + 10, m_Location.Y + 10 );

			DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
			col.Name = "Date";
			col.Width = 88;			
			col.HeaderText = m_L.GetString( 34218, "den" );
			col.ValueType = typeof( DateTime );
			col.DefaultCellStyle.Format = "dd.MM.yyyy";
			LV.Columns.Add( col );

			col = new DataGridViewTextBoxColumn();
			col.Name = "Status";
			col.MinimumWidth = 100;
			col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			col.HeaderText = m_L.GetString( 10315, "stav" );
			col.ValueType = typeof( string );
			col.DefaultCellStyle.BackColor = Color.Red;
			LV.Columns.Add( col );

			Color[] backRes = { Color.LightGreen, Color.Black, Color.Yellow };
			Color[] foreRes = { Color.Black, Color.White, Color.Black };

			// Gives one row per day: a start of 1 Feb 2024 becomes 29 Feb 2024, so 29 rows. This
			// matches the loop only when m_dtStart is the first of the month.
			LV.Rows.Add( m_dtStart.AddMonths( 1 ).AddDays( -1 ).Day );
			int iRow = 0;
			for( DateTime dt = m_dtStart; dt < m_dtStart.AddMonths(1); dt = dt.AddDays(1), iRow ++ )
			{
				LV.Rows[iRow].Cells["Date"].Value = dt;
			}

			foreach( UC_ATR.CCarsHis his in m_Car.CarsHiss )
			{
				if( his.Type == 2 && his.Day.Month == m_dtStart.Month && his.Day.Year == m_dtStart.Year )
				{
					// Day minus one is the row index, since row 0 holds the first of the month.
					DataGridViewCell dataCell = LV.Rows[his.Day.Day - 1].Cells["Status"];
					// Subtype offsets the text id and indexes the three-entry color arrays, so it
					// must be 0 to 2.
					dataCell.Value = m_L.GetString( 43665 + his.Subtype, "data" );
					dataCell.Style.BackColor = backRes[his.Subtype];
					dataCell.Style.ForeColor = foreRes[his.Subtype];
				}
			}
		}
	}
}
