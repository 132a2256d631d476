/*
 * Edits a list of asynchronous event rules shown in the dgvAsync grid. Selecting a row loads that
 * rule into the editing controls through SetAsync. Add builds a new rule from the controls and
 * appends it to m_Async, while Edit writes the controls back into the selected rule; both then
 * call FillAsync to refresh the grid. Eight binary inputs are stored as two 8-bit fields:
 * BinInMask marks inputs that are not ignored, and BinInValues marks inputs expected On.
 */
using System;
using System.Windows.Forms;
using Common;
using static Common.CommonObjects;
using System.Text;

namespace Protocols
{
	#region Konstanty
	public partial class AltaliaMU_29 : Form
	{
		/// <summary>
		/// Overwrites name, active flag, duration and both input fields of the selected rule;
		/// BinOutTime is left as it was.
		/// </summary>
		private void btnAsyncEdit_Click(object sender, EventArgs e)
		{
			// With no cell selected there is no rule to edit, so nothing changes.
			if (dgvAsync.SelectedCells.Count == 0) { return; };
			AsyncEvent async = (AsyncEvent)dgvAsync.Rows[dgvAsync.SelectedCells[0].RowIndex].Tag;
			// Inserted rules keep their Insert status, so a rule that was never saved is not
			// marked Update on edit.
			if (async.DbStatus == DBStatus.None) { async.DbStatus = DBStatus.Update; }
			async.Name = txtAsyncName.Text.Trim();
			async.Active = chbAsyncActive.Checked;
			async.BinInTime = Convert.ToInt32(nudAsyncDuration.Value);
			// Bit n-1 stands for input n. Example: input 1 On, input 3 Off, the rest Ignored gives
			// mask 1|4 = 5.
			int binInMask = 0;
			if (!rbBinIn1Ignored.Checked) { binInMask |= 1; }
			if (!rbBinIn2Ignored.Checked) { binInMask |= 2; }
			if (!rbBinIn3Ignored.Checked) { binInMask |= 4; }
			if (!rbBinIn4Ignored.Checked) { binInMask |= 8; }
			if (!rbBinIn5Ignored.Checked) { binInMask |= 16; }
			if (!rbBinIn6Ignored.Checked) { binInMask |= 32; }
			if (!rbBinIn7Ignored.Checked) { binInMask |= 64; }
			if (!rbBinIn8Ignored.Checked) { binInMask |= 128; }
			async.BinInMask = binInMask;
			// Off and Ignored both leave a 0 here, so a value bit only has meaning where the mask
			// bit is set. In the example above the values come to 1.
			int binInValues = 0;
			if (rbBinIn1On.Checked) { binInValues |= 1; }
			if (rbBinIn2On.Checked) { binInValues |= 2; }
			if (rbBinIn3On.Checked) { binInValues |= 4; }
			if (rbBinIn4On.Checked) { binInValues |= 8; }
			if (rbBinIn5On.Checked) { binInValues |= 16; }
			if (rbBinIn6On.Checked) { binInValues |= 32; }
			if (rbBinIn7On.Checked) { binInValues |= 64; }
			if (rbBinIn8On.Checked) { binInValues |= 128; }
			async.BinInValues = binInValues;
			FillAsync();
		}

		private void btnAsyncAdd_Click(object sender, EventArgs e)
		{
			// A count above 23 means 24 rules already exist, so the list is capped at 24 entries.
			if (m_Async.Count > 23)
			{
				MessageBox.Show(m_L.GetString(30313, "dosazen maximalni pocet definovanych udalosti"), string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			// An empty name box adds nothing and shows no message.
			if (txtAsyncName.Text.Length == 0) { return; };
			AsyncEvent async = new AsyncEvent();
			async.DbStatus = DBStatus.Insert;
			async.Name = txtAsyncName.Text.Trim();
			async.Active = chbAsyncActive.Checked;
			async.BinInTime = Convert.ToInt32(nudAsyncDuration.Value);
			// New rules get a fixed BinOutTime of 255, which no control on this form sets.
			async.BinOutTime = 255;
			int binInMask = 0;
			if (!rbBinIn1Ignored.Checked) { binInMask |= 1; }
			if (!rbBinIn2Ignored.Checked) { binInMask |= 2; }
			if (!rbBinIn3Ignored.Checked) { binInMask |= 4; }
			if (!rbBinIn4Ignored.Checked) { binInMask |= 8; }
			if (!rbBinIn5Ignored.Checked) { binInMask |= 16; }
			if (!rbBinIn6Ignored.Checked) { binInMask |= 32; }
			if (!rbBinIn7Ignored.Checked) { binInMask |= 64; }
			if (!rbBinIn8Ignored.Checked) { binInMask |= 128; }
			async.BinInMask = binInMask;
			int binInValues = 0;
			if (rbBinIn1On.Checked) { binInValues |= 1; }
			if (rbBinIn2On.Checked) { binInValues |= 2; }
			if (rbBinIn3On.Checked) { binInValues |= 4; }
			if (rbBinIn4On.Checked) { binInValues |= 8; }
			if (rbBinIn5On.Checked) { binInValues |= 16; }
			if (rbBinIn6On.Checked) { binInValues |= 32; }
			if (rbBinIn7On.Checked) { binInValues |= 64; }
			if (rbBinIn8On.Checked) { binInValues |= 128; }
			async.BinInValues = binInValues;
			m_Async.Add(async);
			FillAsync();
			// After the refresh, this selects the row whose Tag is the new object, in the column
			// of the current selection. The selection change then reloads the controls through
			// SetAsync.
			foreach (DataGridViewRow row in dgvAsync.Rows)
			{
				if (row.Tag == async) { row.Cells[dgvAsync.SelectedCells[0].ColumnIndex].Selected = true; break; }
			}
		}

		/// <summary>
		/// Funkce nastavuje popisky pro zadavani asynchronich udalosti
		/// </summary>
		private void SetAsync(AsyncEvent async)
		{
			txtAsyncName.Text = async.Name;
			chbAsyncActive.Checked = async.Active;
			nudAsyncDuration.Value = async.BinInTime;
			// Each line decodes one input: On if its value bit is set, Off if clear, and Ignored
			// if its mask bit is clear. Ignored is assigned after On and Off. Example: mask 5,
			// values 1 gives input 1 On and input 3 Off.
			rbBinIn1On.Checked = ((async.BinInValues & 1) > 0); rbBinIn1Off.Checked = ((async.BinInValues & 1) == 0); rbBinIn1Ignored.Checked = ((async.BinInMask) & 1) == 0;
			rbBinIn2On.Checked = ((async.BinInValues & 2) > 0); rbBinIn2Off.Checked = ((async.BinInValues & 2) == 0); rbBinIn2Ignored.Checked = ((async.BinInMask) & 2) == 0;
			rbBinIn3On.Checked = ((async.BinInValues & 4) > 0); rbBinIn3Off.Checked = ((async.BinInValues & 4) == 0); rbBinIn3Ignored.Checked = ((async.BinInMask) & 4) == 0;
			rbBinIn4On.Checked = ((async.BinInValues & 8) > 0); rbBinIn4Off.Checked = ((async.BinInValues & 8) == 0); rbBinIn4Ignored.Checked = ((async.BinInMask) & 8) == 0;
			rbBinIn5On.Checked = ((async.BinInValues & 16) > 0); rbBinIn5Off.Checked = ((async.BinInValues & 16) == 0); rbBinIn5Ignored.Checked = ((async.BinInMask) & 16) == 0;
			rbBinIn6On.Checked = ((async.BinInValues & 32) > 0); rbBinIn6Off.Checked = ((async.BinInValues & 32) == 0); rbBinIn6Ignored.Checked = ((async.BinInMask) & 32) == 0;
			rbBinIn7On.Checked = ((async.BinInValues & 64) > 0); rbBinIn7Off.Checked = ((async.BinInValues & 64) == 0); rbBinIn7Ignored.Checked = ((async.BinInMask) & 64) == 0;
			rbBinIn8On.Checked = ((async.BinInValues & 128) > 0); rbBinIn8Off.Checked = ((async.BinInValues & 128) == 0); rbBinIn8Ignored.Checked = ((async.BinInMask) & 128) == 0;
		}


		private void dgvAsync_SelectionChanged(object sender, EventArgs e)
		{
			if (dgvAsync.SelectedCells.Count == 0) { return; };
			AsyncEvent async = (AsyncEvent)dgvAsync.Rows[dgvAsync.SelectedCells[0].RowIndex].Tag;
			if (async == null) { return; }
			SetAsync(async);
		}

		private void dgvAsync_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			// Negative indices mean a header cell, which has no rule row behind it.
			if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; };
			AsyncEvent async = (AsyncEvent)dgvAsync.Rows[e.RowIndex].Tag;
			if (async == null) { return; }
			// The rule's ToString text is shown as a tooltip only when UserCID equals "DVL".
			if (m_DBCP.UserCID == "DVL")
			{
				dgvAsync.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = async.ToString();
			}
		}

		/// <summary>
		/// Recomputes all six pickers from their checkboxes, so the same handler gives correct
		/// results whichever checkbox raised it.
		/// </summary>
		private void chbGprs1_CheckedChanged(object sender, EventArgs e)
		{
			dtpGprs1.Enabled = chbGprs1.Checked;
			dtpGprs2.Enabled = chbGprs2.Checked;
			dtpGprs3.Enabled = chbGprs3.Checked;
			dtpGprs4.Enabled = chbGprs4.Checked;
			dtpGprs5.Enabled = chbGprs5.Checked;
			dtpGprs6.Enabled = chbGprs6.Checked;
		}
	}
		#endregion
}
