/*
 * Edits named filter groups stored in the database, whose checkable items are cars for type 11 and
 * countries for other types. Show builds and runs the dialog. It returns the chosen group's Id,
 * and can also copy the checked cars into a dictionary the caller supplies. Two flags drive the
 * item list: m_boChanging says whether an item check should count as a user edit, and m_boChange
 * records unsaved edits, which trigger a save prompt when the group selection moves or OK is
 * pressed. Group -1 is a built-in entry that checks every item and disables the editing controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Common.Forms
  {
  public partial class SpedFilter : Form
    {
    private CommonObjects.DB_CP m_DBCP;
    private Localizer m_L;
    private ETSQLClass m_SQL;
    private int m_Type;
    /// <summary>
    /// m_GroupID is the group to preselect. m_oldGroup is the list index of the group selected
    /// before the current one, and it is the group saved when the user agrees to save before
    /// switching.
    /// </summary>
    private int m_GroupID, m_oldGroup;
    /// <summary>
    /// While m_boSpedCars is true, cars whose ID_ET is -1 are listed too. Show clears it before
    /// ShowDialog raises Load, so a caller that wants items back is offered only cars that have an
    /// ID_ET.
    /// </summary>
    private bool m_boChange, m_boChanging, m_boSpedCars;
    private SpedUtils.UserRights m_Rights;
    private CommonObjects.Countries m_Countries;

    public static int Show(CommonObjects.DB_CP DBCP, Localizer L, int Type, int GroupID, SpedUtils.UserRights Rights,
      CommonObjects.Countries Countries, Dictionary<int, object> Items)
      {
      SpedFilter sf = new SpedFilter(DBCP, L, Type, GroupID, Rights, Countries);
      if (Items != null) { sf.m_boSpedCars = false; }
      if (sf.ShowDialog() == DialogResult.OK)
        {
        if (Items != null)
          {
          Items.Clear();
          for (int i = 0; i < sf.LB_Item.Items.Count; i++)
            {
            if (sf.LB_Item.GetItemCheckState(i) == CheckState.Checked)
              {
              CommonObjects.Simple2xId info = (CommonObjects.Simple2xId)sf.LB_Item.Items[i];
              // The dictionary is cleared first, so it ends up holding the Id2 of exactly the
              // items that are Checked. Indeterminate entries are left out.
              Items.Add(info.Id2, null);
              }
            }
          }
        return ((CommonObjects.Simple)sf.LB_Group.SelectedItem).Id;
        }
      // -2 tells the caller the dialog was cancelled. On OK the Id of the selected group, possibly
      // -1, is returned.
      return -2;
      }

    public SpedFilter(CommonObjects.DB_CP DBCP, Localizer L, int Type, int GroupID, SpedUtils.UserRights Rights, CommonObjects.Countries Countries)
      {
      InitializeComponent();

      m_DBCP = DBCP;
      m_L = L;
      m_Type = Type;
      m_GroupID = GroupID;
      m_Rights = Rights;
      m_Countries = Countries;

      m_SQL = new ETSQLClass();
      m_boChange = m_boChanging = false;
      m_boSpedCars = true;
      }


    private void SpedFilter_Load(object sender, EventArgs e)
      {
      // lokalizace

      this.Text = m_L.GetString(32189, this.Text);
      L_Group.Text = m_L.GetString(40254, L_Group.Text);
      L_Item.Text = m_L.GetString(m_Type == 11 ? 40255 : 40256, L_Item.Text);
      B_GroupAdd.Text = m_L.GetString(16031, B_GroupAdd.Text);
      B_GroupDelete.Text = m_L.GetString(16036, B_GroupDelete.Text);
      B_GroupSave.Text = m_L.GetString(10037, B_GroupSave.Text);
      B_ItemAll.Text = m_L.GetString(31127, B_ItemAll.Text);
      B_ItemNone.Text = m_L.GetString(10030, B_ItemNone.Text);
      B_OK.Text = m_L.GetString(10000, B_OK.Text);
      B_Cancel.Text = m_L.GetString(10002, B_Cancel.Text);

      // Order matters here. Selecting a group inside LoadGroups fires
      // LB_Group_SelectedIndexChanged, which runs LoadItemsChecked while LB_Item is still empty.
      // LoadItemsChecked therefore runs again after LoadItemsAll, so the preselected group's items
      // get checked.
      try
        {
        EnableButtons();
        LoadGroups();
        LoadItemsAll();
        LoadItemsChecked();
        }
      catch (Exception ex)
        {
        m_L.ShowException(ex);
        }
      }


    private void LoadGroups()
      {
      // The -1 entry stays selected unless a loaded group's Id matches m_GroupID.
      LB_Group.Items.Add(new CommonObjects.Simple(-1, m_L.GetString(31127, "vsechny")));
      LB_Group.SelectedIndex = 0;

      string sCmd = string.Format("execute etuser.Sped_GetFilterGroups @type = {0}", m_Type);
      ETDataReader dr = m_SQL.GetDr(m_DBCP, sCmd, ProcType.OutputTable);
      while (dr.Read())
        {
        CommonObjects.Simple si = new CommonObjects.Simple(dr.GetInt32("id"), dr.GetString("name"));
        LB_Group.Items.Add(si);
        if (m_GroupID == si.Id) { LB_Group.SelectedItem = si; }
        }
      dr.Close();
      }


    private void LoadItemsAll()
      {
      if (m_Type == 11)
        {
        // m_boChanging is off during filling, so the Indeterminate states set below are not
        // counted as edits.
        m_boChanging = false;
        SpedUtils.Cars cars = new SpedUtils.Cars(m_DBCP, m_L, 0, -1, -1);
        foreach (SpedUtils.CarInfo car in cars)
          {
          if (m_boSpedCars || car.ID_ET != -1)
            {
            LB_Item.Items.Add(new CommonObjects.Simple2xId(car.ID, string.Format("{0} ({1})", car.Name, car.SPZ), car.ID_ET));
            // Cars without an ID_ET are shown but locked as Indeterminate. LB_Item_ItemCheck keeps
            // them that way, and LoadItemsChecked and GroupSave pass them over.
            if (car.ID_ET == -1) { LB_Item.SetItemCheckState(LB_Item.Items.Count - 1, CheckState.Indeterminate); }
            }
          }
        m_boChanging = true;
        }
      else
        {
        foreach (CommonObjects.Country c in m_Countries)
          {
          LB_Item.Items.Add(new CommonObjects.Simple(c.ID, c.ToString()));
          }
        }
      }


    private void LoadItemsChecked()
      {
      string sCmd;
      Dictionary<int, object> dic = new Dictionary<int, object>(); // checked items
      m_boChanging = false;

      int itGroup = ((CommonObjects.Simple)LB_Group.SelectedItem).Id;
      if (itGroup != -1)
        {
        sCmd = string.Format("execute etuser.Sped_GetFilterItems @id_group = {0}", itGroup);
        ETDataReader dr = m_SQL.GetDr(m_DBCP, sCmd, ProcType.OutputTable);
        while (dr.Read())
          {
          // Dictionary.Add throws on a repeated id_item. The exception reaches the calling
          // handler's catch and is shown by the Localizer.
          dic.Add(dr.GetInt32("id_item"), null);
          }
        dr.Close();
        }

      for (int i = 0; i < LB_Item.Items.Count; i++)
        {
        if (LB_Item.GetItemCheckState(i) != CheckState.Indeterminate)
          {
          // For group -1 every unlocked item is checked. For any other group, only items whose Id
          // the group stores in the database are checked.
          LB_Item.SetItemChecked(i, (itGroup == -1) || dic.ContainsKey(((CommonObjects.Simple)LB_Item.Items[i]).Id));
          }
        }
      m_boChanging = true;
      }


    private void B_GroupAdd_Click(object sender, EventArgs e)
      {
      string name = string.Empty;
      if (InputBox.Show(m_L, null, m_L.GetString(15147, "nazev skupiny"), "EchoTrack", ref name,
        m_L.GetString(10000, "ok"), m_L.GetString(10002, "storno"), 0) == DialogResult.OK)
        {
        // -2 marks a group that is not yet in the database, and GroupSave replaces it with the Id
        // the save procedure returns. Selecting the new group fires the selection handler first,
        // and m_boChange is set afterwards so that the new group counts as unsaved.
        CommonObjects.Simple si = new CommonObjects.Simple(-2, name);
        LB_Group.Items.Add(si);
        m_boChanging = false;
        for (int i = 0; i < LB_Item.Items.Count; i++)
          {
          LB_Item.SetItemChecked(i, false);
          }
        m_boChanging = false;
        LB_Group.SelectedItem = si;
        m_boChange = true;
        }
      }


    private void B_GroupDelete_Click(object sender, EventArgs e)
      {
      if (MessageBox.Show(m_L.GetString(10385, "opravdu smazat?"), string.Empty,
        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
        {
        string sCmd = string.Format("execute etuser.Sped_FilterDelete @id_group = {0}",
          ((CommonObjects.Simple)LB_Group.SelectedItem).Id);
        m_SQL.Exec(m_DBCP, sCmd, ProcType.None);
        // The selection moves up one entry before the removal, so the entry above becomes current
        // and the deleted entry sits at SelectedIndex + 1. The delete button is disabled while
        // group -1 at index 0 is selected.
        LB_Group.SelectedIndex -= 1;
        LB_Group.Items.RemoveAt(LB_Group.SelectedIndex + 1);
        }
      }


    private void B_GroupSave_Click(object sender, EventArgs e)
      {
      GroupSave(LB_Group.SelectedIndex);
      }


    private void GroupSave(int i)
      {
      try
        {
        CommonObjects.Simple si = (CommonObjects.Simple)LB_Group.Items[i];
        string sCmd = string.Format("execute etuser.Sped_FilterSaveGroup @id = {0}, @type = {1}, @name = N'{2}'",
          si.Id, m_Type, (si.Name ?? string.Empty).Replace("'", "''"));
        // The scalar from the save procedure becomes the group's Id, so a new -2 group gets its
        // database Id before its items are saved under it.
        si.Id = m_SQL.GetScalar(m_DBCP, sCmd, ProcType.OutputTable).ToInt32();

        string its = string.Empty;
        for (int j = 0; j < LB_Item.Items.Count; j++)
          {
          if (LB_Item.GetItemCheckState(j) == CheckState.Checked)
            {
            CommonObjects.Simple si2 = (CommonObjects.Simple)LB_Item.Items[j];
            sCmd = string.Format("execute etuser.Sped_FilterSaveItem @id_group = {0}, @id_item = {1}", si.Id, si2.Id);
            m_SQL.Exec(m_DBCP, sCmd, ProcType.None);
            its += ", " + si2.Id.ToString();
            }
          }

        if (its.Length == 0) { its = ", -1"; } // keep nothing
        // For example, checked Ids 5 and 7 build its as ", 5, 7". Substring(2) then passes "5, 7"
        // as the items to keep, and the group's other stored items are handed to the delete
        // procedure.
        sCmd = string.Format("execute Sped_FilterDeleteItems @items_keep = '{0}', @id_group = {1}", its.Substring(2), si.Id);
        m_SQL.Exec(m_DBCP, sCmd, ProcType.None);

        // After a save the group counts as unchanged, and item checks count as edits again.
        m_boChange = false;
        m_boChanging = true;
        }
      catch (Exception ex)
        {
        m_L.ShowException(ex);
        }
      }


    private void B_ItemAll_Click(object sender, EventArgs e)
      {
      for (int i = 0; i < LB_Item.Items.Count; i++)
        {
        // Indeterminate entries stay locked because LB_Item_ItemCheck rejects the change.
        LB_Item.SetItemChecked(i, true);
        }
      m_boChange = true;
      }


    private void B_ItemNone_Click(object sender, EventArgs e)
      {
      for (int i = 0; i < LB_Item.Items.Count; i++)
        {
        LB_Item.SetItemChecked(i, false);
        }
      m_boChange = true;
      }


    private void LB_Group_SelectedIndexChanged(object sender, EventArgs e)
      {
      try
        {
        if (m_boChange)
          {
          if (MessageBox.Show(m_L.GetString(40261, "skupina neni ulozena, ulozit?"), string.Empty,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
            // m_oldGroup still holds the index of the group being left, because it is updated only
            // further below.
            GroupSave(m_oldGroup);
            }
          else { m_boChange = false; }
          }

        m_boChanging = false;
        // Group -1 disables all editing controls. Any other group then gets its enabled state from
        // the user rights through EnableButtons.
        B_GroupDelete.Enabled = B_GroupSave.Enabled = B_ItemAll.Enabled = B_ItemNone.Enabled = LB_Item.Enabled =
          ((CommonObjects.Simple)LB_Group.SelectedItem).Id != -1;
        if (((CommonObjects.Simple)LB_Group.SelectedItem).Id != -1) { EnableButtons(); }
        // This index is read by the save prompt on the next selection change or on OK.
        m_oldGroup = LB_Group.SelectedIndex;
        LoadItemsChecked();
        }
      catch (Exception ex)
        {
        m_L.ShowException(ex);
        }
      }


    private void B_OK_Click(object sender, EventArgs e)
      {
      try
        {
        if (m_boChange)
          {
          if (MessageBox.Show(m_L.GetString(40261, "skupina neni ulozena, ulozit?"), string.Empty,
            MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
            GroupSave(m_oldGroup);
            }
          else { m_boChange = m_boChanging = false; }
          }

        // OK closes the dialog even when the user declines to save. If GroupSave fails, it shows
        // the error itself and the dialog still closes with OK.
        DialogResult = DialogResult.OK;
        }
      catch (Exception ex)
        {
        m_L.ShowException(ex);
        }
      }


    private void LB_Group_DoubleClick(object sender, EventArgs e)
      {
      // Double-clicking a group confirms it as if OK were pressed, including the save prompt.
      B_OK_Click(null, null);
      }


    private void EnableButtons()
      {
      // The type is split by its tens digit. For example, 11 / 10 = 1 uses the car rights and 21 /
      // 10 = 2 uses the order rights. Any other tens digit leaves the controls as they are.
      if (m_Type / 10 == 1)
        {
        B_GroupAdd.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterCarAddGroup);
        B_GroupDelete.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterCarDeleteGroup);
        B_GroupSave.Enabled = B_ItemAll.Enabled = B_ItemNone.Enabled = LB_Item.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterCarEditGroup);
        }
      else if (m_Type / 10 == 2)
        {
        B_GroupAdd.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterOrderAddGroup);
        B_GroupDelete.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterOrderDeleteGroup);
        B_GroupSave.Enabled = B_ItemAll.Enabled = B_ItemNone.Enabled = LB_Item.Enabled = m_Rights.Is(SpedUtils.USER_RIGHT.FilterOrderEditGroup);
        }
      }


    private void LB_Item_ItemCheck(object sender, ItemCheckEventArgs e)
      {
      // An Indeterminate entry rejects every change. Otherwise a check counts as an edit only
      // while m_boChanging is set, and the flag is cleared after each check event.
      if (e.CurrentValue == CheckState.Indeterminate) { e.NewValue = CheckState.Indeterminate; } // not selectable
      else if (m_boChanging) { m_boChange = true; }
      m_boChanging = false;
      }
    }
  }
