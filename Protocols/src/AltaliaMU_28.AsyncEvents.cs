/*
 * Lets the user add, edit and browse events that fire on a combination of eight binary inputs,
 * keeping them as AsyncEvent objects in the m_Async list shown in the dgvAsync grid. Each input
 * has three radio buttons (On, Off, Ignored), packed into two 8-bit fields: BinInMask says which
 * inputs take part and BinInValues gives the level each one must have. Add and edit read the form
 * into an event and then call FillAsync to rebuild the grid. Selecting a row calls SetAsync, which
 * turns the stored bits back into the radio buttons, so form and event round-trip through the same
 * bit layout.
 */
namespace Protocols
{
    using System;
    using System.Windows.Forms;

    public partial class AltaliaMU_28 : Form
    {
        private void btnAsyncAdd_Click(object sender, EventArgs e)
        {
            // A list that already holds 24 or more events (count above 0x17) is refused with a
            // localized message, so this button can add at most 24.
            if (this.m_Async.Count > 0x17)
            {
                MessageBox.Show(this.m_L.GetString(0x765d, "dosazen maximalni pocet definovanych udalosti"), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (this.txtAsyncName.Text.Length != 0)
            {
                AsyncEvent @async = new AsyncEvent();
                // Insert marks the event as new so the later save inserts it rather than updating
                // it.
                @async.DbStatus = Common.DBStatus.Insert;
                @async.Name = this.txtAsyncName.Text.Trim();
                @async.Active = this.chbAsyncActive.Checked;
                @async.BinInTime = Convert.ToInt32(this.nudAsyncDuration.Value);
                // New events always get BinOutTime 0xff; the edit handler never assigns it, so the
                // value survives edits.
                @async.BinOutTime = 0xff;
                // Bit n-1 stands for input n (input 1 is 0x01, input 8 is 0x80). A bit is set when
                // that input is not Ignored, meaning the input takes part in the condition.
                int mask = 0;
                if (!this.rbBinIn1Ignored.Checked)
                {
                    mask |= 1;
                }
                if (!this.rbBinIn2Ignored.Checked)
                {
                    mask |= 2;
                }
                if (!this.rbBinIn3Ignored.Checked)
                {
                    mask |= 4;
                }
                if (!this.rbBinIn4Ignored.Checked)
                {
                    mask |= 8;
                }
                if (!this.rbBinIn5Ignored.Checked)
                {
                    mask |= 0x10;
                }
                if (!this.rbBinIn6Ignored.Checked)
                {
                    mask |= 0x20;
                }
                if (!this.rbBinIn7Ignored.Checked)
                {
                    mask |= 0x40;
                }
                if (!this.rbBinIn8Ignored.Checked)
                {
                    mask |= 0x80;
                }
                @async.BinInMask = mask;
                // A bit is set only for On; Off and Ignored both leave 0, so the mask tells a
                // required Off apart from a don't-care. Example: input 1 On, input 2 Off, the rest
                // Ignored gives mask 0x03 and values 0x01.
                int values = 0;
                if (this.rbBinIn1On.Checked)
                {
                    values |= 1;
                }
                if (this.rbBinIn2On.Checked)
                {
                    values |= 2;
                }
                if (this.rbBinIn3On.Checked)
                {
                    values |= 4;
                }
                if (this.rbBinIn4On.Checked)
                {
                    values |= 8;
                }
                if (this.rbBinIn5On.Checked)
                {
                    values |= 0x10;
                }
                if (this.rbBinIn6On.Checked)
                {
                    values |= 0x20;
                }
                if (this.rbBinIn7On.Checked)
                {
                    values |= 0x40;
                }
                if (this.rbBinIn8On.Checked)
                {
                    values |= 0x80;
                }
                @async.BinInValues = values;
                this.m_Async.Add(@async);
                // FillAsync rebuilds the grid rows, so the selection is lost and the new row has
                // to be found again.
                this.FillAsync();
                foreach (DataGridViewRow row in this.dgvAsync.Rows)
                {
                    // Rows are matched by reference on Tag, which holds the AsyncEvent itself. The
                    // matching row's cell in the column of the current selection is selected, and
                    // the loop stops there.
                    if (row.Tag == @async)
                    {
                        row.Cells[this.dgvAsync.SelectedCells[0].ColumnIndex].Selected = true;
                        return;
                    }
                }
            }
        }

        private void btnAsyncEdit_Click(object sender, EventArgs e)
        {
            if (this.dgvAsync.SelectedCells.Count != 0)
            {
                // Changes the event behind the first selected cell in place. Unlike add, this path
                // checks neither the event count nor an empty name.
                AsyncEvent tag = (AsyncEvent)this.dgvAsync.Rows[this.dgvAsync.SelectedCells[0].RowIndex].Tag;
                // Inserted events stay Insert, so the save still inserts them; only events in
                // state None become Update.
                if (tag.DbStatus == Common.DBStatus.None)
                {
                    tag.DbStatus = Common.DBStatus.Update;
                }
                tag.Name = this.txtAsyncName.Text.Trim();
                tag.Active = this.chbAsyncActive.Checked;
                tag.BinInTime = Convert.ToInt32(this.nudAsyncDuration.Value);
                // Uses the same bit layout as the add handler, so SetAsync can read back events
                // from either path.
                int mask = 0;
                if (!this.rbBinIn1Ignored.Checked)
                {
                    mask |= 1;
                }
                if (!this.rbBinIn2Ignored.Checked)
                {
                    mask |= 2;
                }
                if (!this.rbBinIn3Ignored.Checked)
                {
                    mask |= 4;
                }
                if (!this.rbBinIn4Ignored.Checked)
                {
                    mask |= 8;
                }
                if (!this.rbBinIn5Ignored.Checked)
                {
                    mask |= 0x10;
                }
                if (!this.rbBinIn6Ignored.Checked)
                {
                    mask |= 0x20;
                }
                if (!this.rbBinIn7Ignored.Checked)
                {
                    mask |= 0x40;
                }
                if (!this.rbBinIn8Ignored.Checked)
                {
                    mask |= 0x80;
                }
                tag.BinInMask = mask;
                int values = 0;
                if (this.rbBinIn1On.Checked)
                {
                    values |= 1;
                }
                if (this.rbBinIn2On.Checked)
                {
                    values |= 2;
                }
                if (this.rbBinIn3On.Checked)
                {
                    values |= 4;
                }
                if (this.rbBinIn4On.Checked)
                {
                    values |= 8;
                }
                if (this.rbBinIn5On.Checked)
                {
                    values |= 0x10;
                }
                if (this.rbBinIn6On.Checked)
                {
                    values |= 0x20;
                }
                if (this.rbBinIn7On.Checked)
                {
                    values |= 0x40;
                }
                if (this.rbBinIn8On.Checked)
                {
                    values |= 0x80;
                }

                tag.BinInValues = values;
                // Refreshes the grid so the row shows the changed fields.
                this.FillAsync();
            }
        }

        private void chbGprs1_CheckedChanged(object sender, EventArgs e)
        {
            // Sets all six date pickers from their own checkboxes, whichever box raised the event,
            // so the handler gives the same result for any of them.
            this.dtpGprs1.Enabled = this.chbGprs1.Checked;
            this.dtpGprs2.Enabled = this.chbGprs2.Checked;
            this.dtpGprs3.Enabled = this.chbGprs3.Checked;
            this.dtpGprs4.Enabled = this.chbGprs4.Checked;
            this.dtpGprs5.Enabled = this.chbGprs5.Checked;
            this.dtpGprs6.Enabled = this.chbGprs6.Checked;
        }

        private void dgvAsync_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                AsyncEvent tag = (AsyncEvent)this.dgvAsync.Rows[e.RowIndex].Tag;
                // Tooltips showing the event's ToString text appear only when the connection's
                // UserCID is "DVL". Header cells (row index -1) are skipped above.
                if ((tag != null) && (this.m_DBCP.UserCID == "DVL"))
                {
                    this.dgvAsync.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = tag.ToString();
                }
            }
        }

        private void dgvAsync_SelectionChanged(object sender, EventArgs e)
        {
            if (this.dgvAsync.SelectedCells.Count != 0)
            {
                // Rows whose Tag is null are ignored, so the form keeps its current contents.
                AsyncEvent tag = (AsyncEvent)this.dgvAsync.Rows[this.dgvAsync.SelectedCells[0].RowIndex].Tag;
                if (tag != null)
                {
                    this.SetAsync(tag);
                }
            }
        }

        private void gb_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reverses the packing done by the add and edit handlers: the On and Off buttons come from
        /// BinInValues and the Ignored buttons from BinInMask.
        /// </summary>
        private void SetAsync(AsyncEvent async)
        {
            this.txtAsyncName.Text = async.Name;
            this.chbAsyncActive.Checked = async.Active;
            // NumericUpDown throws if BinInTime lies outside the control's Minimum and Maximum.
            this.nudAsyncDuration.Value = async.BinInTime;
            this.rbBinIn1On.Checked = (async.BinInValues & 1) > 0;
            this.rbBinIn1Off.Checked = (async.BinInValues & 1) == 0;
            // Ignored is assigned after On and Off for each input. When the mask bit is clear it
            // ends up checked, even though On or Off was set just before it from the value bit.
            this.rbBinIn1Ignored.Checked = (async.BinInMask & 1) == 0;
            this.rbBinIn2On.Checked = (async.BinInValues & 2) > 0;
            this.rbBinIn2Off.Checked = (async.BinInValues & 2) == 0;
            this.rbBinIn2Ignored.Checked = (async.BinInMask & 2) == 0;
            this.rbBinIn3On.Checked = (async.BinInValues & 4) > 0;
            this.rbBinIn3Off.Checked = (async.BinInValues & 4) == 0;
            this.rbBinIn3Ignored.Checked = (async.BinInMask & 4) == 0;
            this.rbBinIn4On.Checked = (async.BinInValues & 8) > 0;
            this.rbBinIn4Off.Checked = (async.BinInValues & 8) == 0;
            this.rbBinIn4Ignored.Checked = (async.BinInMask & 8) == 0;
            this.rbBinIn5On.Checked = (async.BinInValues & 0x10) > 0;
            this.rbBinIn5Off.Checked = (async.BinInValues & 0x10) == 0;
            this.rbBinIn5Ignored.Checked = (async.BinInMask & 0x10) == 0;
            this.rbBinIn6On.Checked = (async.BinInValues & 0x20) > 0;
            this.rbBinIn6Off.Checked = (async.BinInValues & 0x20) == 0;
            this.rbBinIn6Ignored.Checked = (async.BinInMask & 0x20) == 0;
            this.rbBinIn7On.Checked = (async.BinInValues & 0x40) > 0;
            this.rbBinIn7Off.Checked = (async.BinInValues & 0x40) == 0;
            this.rbBinIn7Ignored.Checked = (async.BinInMask & 0x40) == 0;
            this.rbBinIn8On.Checked = (async.BinInValues & 0x80) > 0;
            this.rbBinIn8Off.Checked = (async.BinInValues & 0x80) == 0;
            this.rbBinIn8Ignored.Checked = (async.BinInMask & 0x80) == 0;
        }
    }
}
