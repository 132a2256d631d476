/*
 * Loads records and summaries from the database's stored procedures into in-memory objects for
 * display. Each record class builds its call text with String.Format, gets a reader from
 * ETSQLClass.GetDr and copies the current row into public fields in its Load method. The list
 * classes loop over that reader and build one record per row through the record's reader
 * constructor. The two summary lists send UTC dates and act as plain lists, while the lookup lists
 * also implement IColumnDefinition, so a grid can ask them for column definitions, cell values by
 * column key, row visibility and ids by row index. COrderInLines, COrderOutLines, CDeadlineTypes,
 * CHauliers and CHaulierCars also keep a selected row index that Load resets to -1 and RemoveById
 * keeps aligned when rows shift.
 */
using System;
using System.Collections.Generic;
using static Common.Forms.GridFilter;
using static Common.CommonObjects;

namespace Common
{
  public partial class SpedUtils
  {
    /// <summary>
    /// Holds one OrderInSum per row of Sped_OrderInSummary; apart from the constructors it adds
    /// nothing to List, so filtering and sorting are left to callers.
    /// </summary>
    public class OrderInSummary : List<OrderInSum>
    {
      /// <summary>
      /// Gives an empty list, which the data constructor chains to before it adds rows.
      /// </summary>
      public OrderInSummary()
      { }
      /// <summary>
      /// Fills the list with one OrderInSum per row returned by the procedure; an empty result
      /// leaves the list empty.
      /// </summary>
      public OrderInSummary(DB_CP DBCP, Localizer L, DateTime DateBegin, DateTime DateEnd, int IdCustomer, int IdCentre, int IdOrderIn, int Type)
        : this()
      {
        // Each call creates its own ETSQLClass, so no command state is shared between instances or
        // calls.
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        // Both dates are converted to UTC before formatting, and the fixed yyyyMMdd HH:mm:ss
        // pattern keeps the literal independent of the current culture's date format.
        string str = String.Format("exec etuser.Sped_OrderInSummary @date_begin = '{0:yyyyMMdd HH:mm:ss}', @date_end = '{1:yyyyMMdd HH:mm:ss}', @id_customer = {2}, @id_centre = {3}, @id_orderin = {4}, @type = {5}",
                                   DateBegin.ToUniversalTime(),
                                   DateEnd.ToUniversalTime(),
                                   IdCustomer,
                                   IdCentre,
                                   IdOrderIn,
                                   Type);
        // The summary procedures are read with ProcType.OutputTable, while the single-record and
        // lookup Get procedures in this file use ProcType.OutputReturnTable.
        rd = sel.GetDr(DBCP, str, ProcType.OutputTable);
        // OrderInSum receives the reader while it is positioned on the current row, so it must
        // finish reading that row before the next Read moves on.
        while (rd.Read())
          this.Add(new OrderInSum(rd, L));
        // The reader is closed only after every row has been turned into an OrderInSum.
        rd.Close();
      }
    }

    /// <summary>
    /// One summary row with the raw readings from the procedure plus three derived values
    /// (Distance, ConsumptionAvg, Beta) computed in Load from the scaled readings.
    /// </summary>
    public class ZpvndSum
    {
      public string ZpvndName;
      public DateTime DateBegin;
      public DateTime DateEnd;
      public string Spz;
      /// <summary>
      /// Stores the tachograph_begin reading after integer division by 1000, so it is on the same
      /// scale as TachographEnd.
      /// </summary>
      public int TachographBegin;
      public int TachographEnd;
      /// <summary>
      /// Never read from the row; Load sets it to TachographEnd minus TachographBegin, or to 0 when
      /// that difference is not positive.
      /// </summary>
      public int Distance;
      /// <summary>
      /// Tkm is stored as read, with no scaling.
      /// </summary>
      public double Tkm;
      /// <summary>
      /// LoadedKm and EmptyKm are the raw column values divided by 1000.0 and rounded to the
      /// nearest int.
      /// </summary>
      public int LoadedKm;
      public int EmptyKm;
      /// <summary>
      /// Ratio of LoadedKm to Distance, set to 0 when Distance is not positive.
      /// </summary>
      public double Beta;
      public double Consumption;
      /// <summary>
      /// Consumption per 100 units of Distance, set to 0 when Distance is not positive.
      /// </summary>
      public double ConsumptionAvg;

      /// <summary>
      /// Reads at most one row; when the procedure returns nothing, every field keeps its default
      /// value and no exception is raised.
      /// </summary>
      public ZpvndSum(DB_CP DBCP, Localizer L, int IdZpv)
      {
        // Calls the same procedure as ZpvndSummary, but passes only @id_zpv, without the date
        // range or type.
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("exec etuser.Sped_ZpvndSummary @id_zpv = {0}", IdZpv);
        rd = sel.GetDr(DBCP, str, ProcType.OutputTable);
        // Only the first returned row is used; any later rows are left unread until the reader is
        // closed.
        if (rd.Read())
          this.Load(rd, L);
        rd.Close();
      }

      /// <summary>
      /// Expects a reader already moved onto a row by Read; ZpvndSummary uses it for each row it
      /// reads.
      /// </summary>
      public ZpvndSum(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      /// <summary>
      /// Every field is overwritten, so calling Load again on an existing instance replaces all
      /// earlier values. The order matters: Distance needs both tachograph fields, and
      /// ConsumptionAvg needs Consumption. For example, raw readings 100000000 and 100400000 become
      /// 100000 and 100400, which gives a Distance of 400.
      /// </summary>
      public void Load(ETDataReader rd, Localizer L)
      {
        this.ZpvndName = rd.GetString("zpvnd_name");
        // The dates come back in UTC, matching the UTC values that ZpvndSummary sends, and are
        // converted to local time here.
        this.DateBegin = rd.GetDateTime("date_begin").ToLocalTime();
        this.DateEnd = rd.GetDateTime("date_end").ToLocalTime();
        this.Spz = rd.GetString("spz");
        // The tachograph readings arrive as 64-bit values and are divided by 1000 before narrowing
        // to int, so a reading of 123456789 becomes 123456; integer division drops the remainder.
        this.TachographBegin = System.Convert.ToInt32(rd.GetInt64("tachograph_begin") / 1000);
        // Must use the same divisor as TachographBegin, or the difference taken for Distance would
        // mix scales.
        this.TachographEnd = System.Convert.ToInt32(rd.GetInt64("tachograph_end") / 1000);
        // Read as a double and kept unscaled, unlike the km and tachograph columns.
        this.Tkm = rd.GetDouble("tkm");
        // Dividing by 1000.0 makes the division floating point, so Convert.ToInt32 rounds to
        // nearest (banker's rounding) instead of truncating: 2500 becomes 2 and 3500 becomes 4.
        this.LoadedKm = System.Convert.ToInt32(rd.GetInt32("loaded_km") / 1000.0);
        // The unloaded_km column fills EmptyKm with the same rounding as LoadedKm; EmptyKm takes
        // no part in the derived values.
        this.EmptyKm = System.Convert.ToInt32(rd.GetInt32("unloaded_km") / 1000.0);
        // Read before the Distance block because ConsumptionAvg is computed from it.
        this.Consumption = rd.GetDouble("consumption");

        // Distance is derived from the two scaled tachograph readings, not read from the row, so
        // it is in the same units as TachographBegin and TachographEnd.
        this.Distance = this.TachographEnd - this.TachographBegin;
        // A zero or negative distance would divide by zero or give a negative average, so both
        // derived ratios are only computed for a positive distance.
        if (this.Distance > 0)
        {
          // Consumption per 100 distance units: 30 consumed over 400 gives 30 * 100 / 400 = 7.5.
          this.ConsumptionAvg = this.Consumption * 100 / this.Distance;
          // Share of the distance driven loaded: 300 loaded over 400 gives 0.75; the casts keep
          // this from becoming integer division that would yield 0.
          this.Beta = (double)this.LoadedKm / (double)this.Distance;
        }
        else
        {
          // A negative difference, such as an end reading lower than the begin reading, is clamped
          // to zero so the summary never shows negative distance.
          this.Distance = 0;
          // Also taken when Distance is exactly 0, for example when both readings are equal.
          this.ConsumptionAvg = 0;
          this.Beta = 0;
        }
      }

      /// <summary>
      /// Returns only the name, so any control that shows the object through ToString lists it by
      /// its ZpvndName.
      /// </summary>
      public override string ToString()
      {
        return this.ZpvndName;
      }
    }

    /// <summary>
    /// Holds one ZpvndSum per row of Sped_ZpvndSummary for the requested date range.
    /// </summary>
    public class ZpvndSummary : List<ZpvndSum>
    {
      /// <summary>
      /// Gives an empty list; the data constructor chains to it.
      /// </summary>
      public ZpvndSummary()
      { }
      /// <summary>
      /// IdZpv and Type go into the call as plain integers; only the dates are quoted.
      /// </summary>
      public ZpvndSummary(DB_CP DBCP, Localizer L, DateTime DateBegin, DateTime DateEnd, int IdZpv, int Type)
        : this()
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        // Dates are sent in UTC with a culture-independent pattern; the rows read back are
        // converted to local time in ZpvndSum.Load.
        string str = String.Format("exec etuser.Sped_ZpvndSummary @date_begin = '{0:yyyyMMdd HH:mm:ss}', @date_end = '{1:yyyyMMdd HH:mm:ss}', @id_zpv = {2}, @type = {3}",
                                   DateBegin.ToUniversalTime(),
                                   DateEnd.ToUniversalTime(),
                                   IdZpv,
                                   Type);
        // Read with ProcType.OutputTable, like OrderInSummary.
        rd = sel.GetDr(DBCP, str, ProcType.OutputTable);
        // Each new ZpvndSum runs Load on its row, so Distance, ConsumptionAvg and Beta are
        // computed separately for each row.
        while (rd.Read())
          this.Add(new ZpvndSum(rd, L));
        rd.Close();
      }
    }

    /// <summary>
    /// A lookup record with id, name, description and external id, plus a Visible flag that the
    /// owning list reads and writes through RowVisible.
    /// </summary>
    public class COrderInLine
    {
      public int Id;
      public string Name;
      public string Desc;
      public string IdExternal;

      /// <summary>
      /// Load never touches Visible, so a record keeps its visibility across Load calls; a list
      /// reload builds new records, which start visible again.
      /// </summary>
      public bool Visible = true;

      /// <summary>
      /// Used by COrderInLines.Find for unknown ids, so such an instance has Id 0 and null strings.
      /// </summary>
      public COrderInLine()
      {
        this.Visible = true;
      }

      /// <summary>
      /// Throws when no row comes back, so a successfully constructed instance always holds loaded
      /// data.
      /// </summary>
      public COrderInLine(DB_CP DBCP, Localizer L, int IdOrderInLine)
      {
        // Loads a single record by id, calling Sped_OrderInLine_Get with @id; COrderInLines calls
        // the same procedure without @id.
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_OrderInLine_Get @id = {0}", IdOrderInLine);
        // The Get procedures are read with ProcType.OutputReturnTable, unlike the summaries.
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public COrderInLine(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        // Id must be read first because the Name and Desc branches below depend on it.
        this.Id = rd.GetInt32("id");
        // Id -1 marks the placeholder row, whose name and description are replaced by a localized
        // text instead of the stored values.
        if (this.Id == -1)
          this.Name = L.GetString(10388, "nezadano");
        else
          this.Name = rd.GetString("name");
        // Desc gets the same localized text as Name when Id is -1.
        if (this.Id == -1)
          this.Desc = L.GetString(10388, "nezadano");
        else
          this.Desc = rd.GetString("desc");
        // IdExternal is read from the row in every case, including the -1 row.
        this.IdExternal = rd.GetString("id_external");
      }

      /// <summary>
      /// Formats as "Name - Desc"; for the -1 row both parts show the same localized text.
      /// </summary>
      public override string ToString()
      {
        return String.Format("{0} - {1}", this.Name, this.Desc);
      }
    }

    /// <summary>
    /// A list of COrderInLine that a grid can display through IColumnDefinition, with the selected
    /// row index kept in m_iSelected.
    /// </summary>
    public class COrderInLines : List<COrderInLine>, IColumnDefinition
    {
      /// <summary>
      /// Index into this list, or -1 for no selection; Load resets it and RemoveById adjusts it,
      /// but the SelectedRow setter stores any value without a range check.
      /// </summary>
      private int m_iSelected;

      /// <summary>
      /// There is no parameterless constructor, so every instance starts out loaded from the
      /// database.
      /// </summary>
      public COrderInLines(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }

      public void Load(DB_CP DBCP, Localizer L)
      {
        // The selection is reset before clearing, so a stale index never points into the reloaded
        // list.
        this.m_iSelected = -1;
        this.Clear();
        ETDataReader rd;
        ETSQLClass sel = new ETSQLClass();
        // The same procedure as the single-record constructor, called without @id; each row it
        // returns becomes one entry, in the order returned.
        string str = String.Format("execute ETUser.Sped_OrderInLine_Get");
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        while (rd.Read())
          this.Add(new COrderInLine(rd, L));
        rd.Close();
      }

      /// <summary>
      /// Removes only the first match and does nothing when the id is absent.
      /// </summary>
      public void RemoveById(int id)
      {
        // Linear scan by Id. With the selection at 3, removing index 1 moves the selection to 2,
        // removing index 5 leaves it at 3, and removing index 3 sets it to -1.
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
          {
            // Removing the selected row clears the selection; rows after the removed one shift
            // down by one, and a selection among them shifts with them.
            if (i == this.m_iSelected)
              this.m_iSelected = -1;
            else if (i < this.m_iSelected)
              this.m_iSelected--;
            // The selection is adjusted before RemoveAt, because the comparison uses indices from
            // before the later entries shift down.
            this.RemoveAt(i);
            return;
          }
      }

      /// <summary>
      /// Returns the index of the first match, or -1 when the id is not present.
      /// </summary>
      public int GetIndexById(int id)
      {
        // Linear scan; with duplicate ids the lowest index wins.
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
            return i;
        return -1;
      }

      /// <summary>
      /// Never returns null: an unknown id yields a new empty instance with Id 0, so callers must
      /// check Id rather than null.
      /// </summary>
      public COrderInLine Find(int Id)
      {
        // Returns the stored instance itself, so changes made by the caller show up in the list.
        foreach (COrderInLine OIL in this)
          if (OIL.Id == Id)
            return OIL;
        // The fresh instance is not added to the list.
        return new COrderInLine();
      }

      #region IColumnDefinition Members

      /// <summary>
      /// Builds a new list on every read, so a caller that changes the returned list does not
      /// affect later reads.
      /// </summary>
      public List<CColumnDefinition> Columns
      {
        get
        {
          // The first argument of each definition is the key that Rows must answer; renaming a
          // column here requires the matching case in Rows.
          return new List<CColumnDefinition> {
        new CColumnDefinition("order",       null,   10301,  40,  typeof(int)),
        new CColumnDefinition("name",        null,   10304,  50,  typeof(string)),
        new CColumnDefinition("desc",        null,   -1,     250,  typeof(string)),
        new CColumnDefinition("id_external", null,   10238,  100, typeof(string))
        };
        }
      }

      /// <summary>
      /// A null column name returns the whole record; unknown names return null.
      /// </summary>
      public object Rows(int i, string name)
      {
        // Column keys are matched case-sensitively, so "Name" falls through to the final return
        // null.
        switch (name)
        {
          case null:
            return this[i];
          case "order":
              // The order column is the 1-based position in the list, not a stored value, so it
              // changes after a removal.
              return i + 1;
          case "name":
            return this[i].Name;
          case "desc":
            return this[i].Desc;
          case "id_external":
            return this[i].IdExternal;
        }

        return null;
      }

      /// <summary>
      /// Counts every entry, including those whose Visible is false.
      /// </summary>
      public int RowCountAll
      {
        get { return this.Count; }
      }

      /// <summary>
      /// The setter does not check the value against Count, so a later Rows or Id call with it can
      /// still throw.
      /// </summary>
      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Passing a bool sets visibility and returns it; passing null only reads it. A non-bool
      /// value throws an InvalidCastException.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        // A null b leaves Visible unchanged, so the same method serves as both getter and setter.
        if (b != null)
          this[i].Visible = (bool)b;
        
        return this[i].Visible;
      }

      /// <summary>
      /// Maps a grid row index to the record id; an index out of range throws.
      /// </summary>
      public int Id(int i)
      {
        // The index comes from the grid row, not from an id; use GetIndexById to go the other way.
        return this[i].Id;
      }

      #endregion
    }

    /// <summary>
    /// Same shape and loading rules as COrderInLine, but backed by Sped_OrdersLine_Get.
    /// </summary>
    public class COrderOutLine
    {
      public int Id;
      public string Name;
      public string Desc;
      public string IdExternal;

      public bool Visible = true;

      public COrderOutLine()
      {
        this.Visible = true;
      }

      /// <summary>
      /// Throws when no row comes back, so a constructed instance always holds loaded data.
      /// </summary>
      public COrderOutLine(DB_CP DBCP, Localizer L, int IdOrderOutLine)
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_OrdersLine_Get @id = {0}", IdOrderOutLine);
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public COrderOutLine(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        this.Id = rd.GetInt32("id");
        // As in COrderInLine, Id -1 replaces Name and Desc with the localized text instead of the
        // stored values.
        if (this.Id == -1)
          this.Name = L.GetString(10388, "nezadano");
        else
          this.Name = rd.GetString("name");
        if (this.Id == -1)
          this.Desc = L.GetString(10388, "nezadano");
        else
          this.Desc = rd.GetString("desc");
        // IdExternal is read from the row even for the -1 row.
        this.IdExternal = rd.GetString("id_external");
      }

      public override string ToString()
      {
        return String.Format("{0} - {1}", this.Name, this.Desc);
      }
    }

    /// <summary>
    /// A list of COrderOutLine with the same selection tracking and grid interface as
    /// COrderInLines.
    /// </summary>
    public class COrderOutLines : List<COrderOutLine>, IColumnDefinition
    {
      private int m_iSelected;

      public COrderOutLines(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }

      /// <summary>
      /// The selection is reset before the list is cleared and reloaded, so an old index cannot
      /// point into the new contents.
      /// </summary>
      public void Load(DB_CP DBCP, Localizer L)
      {
        this.m_iSelected = -1;
        this.Clear();
        ETDataReader rd;
        ETSQLClass sel = new ETSQLClass();
        string str = String.Format("execute ETUser.Sped_OrdersLine_Get");
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        while (rd.Read())
          this.Add(new COrderOutLine(rd, L));
        rd.Close();
      }

      /// <summary>
      /// Removes only the first matching entry and shifts or clears the selection the same way
      /// COrderInLines.RemoveById does.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
          {
            if (i == this.m_iSelected)
              this.m_iSelected = -1;
            else if (i < this.m_iSelected)
              this.m_iSelected--;
            this.RemoveAt(i);
            return;
          }
      }

      /// <summary>
      /// Returns -1 when the id is not present.
      /// </summary>
      public int GetIndexById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
            return i;
        return -1;
      }

      /// <summary>
      /// An unknown id gives a new COrderOutLine with Id 0 rather than null.
      /// </summary>
      public COrderOutLine Find(int Id)
      {
        foreach (COrderOutLine OOL in this)
          if (OOL.Id == Id)
            return OOL;
        return new COrderOutLine();
      }

      #region IColumnDefinition Members

      /// <summary>
      /// Keys must match the cases in Rows below; the keys and types are identical to those of
      /// COrderInLines.
      /// </summary>
      public List<CColumnDefinition> Columns
      {
        get
        {
          return new List<CColumnDefinition> {
        new CColumnDefinition("order",        null,   10301,   40, typeof(int)),
        new CColumnDefinition("name",         null,   10304,   50, typeof(string)),
        new CColumnDefinition("desc",         null,   -1,      250, typeof(string)),
        new CColumnDefinition("id_external",  null,   10238,   100, typeof(string))
        };
        }
      }

      /// <summary>
      /// A null name returns the whole record, and the "order" column returns the 1-based position
      /// rather than a stored value.
      /// </summary>
      public object Rows(int i, string name)
      {
        switch (name)
        {
          case null:
            return this[i];
          case "order":
            return i + 1;
          case "name":
            return this[i].Name;
          case "desc":
            return this[i].Desc;
          case "id_external":
            return this[i].IdExternal;
        }

        return null;
      }

      public int RowCountAll
      {
        get { return this.Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Passing a non-bool value throws InvalidCastException; passing null only reads the flag.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;

        return this[i].Visible;
      }
      /// <summary>
      /// Throws ArgumentOutOfRangeException when i is outside the list.
      /// </summary>
      public int Id(int i)
      {
        return this[i].Id;
      }
      #endregion
    }

    /// <summary>
    /// A lookup record of the same shape as COrderInLine, backed by Sped_DeadlineType_Get.
    /// </summary>
    public class CDeadlineType
    {
      public int Id;
      public string Name;
      public string Desc;
      public string IdExternal;

      public bool Visible = true;

      public CDeadlineType()
      {
        this.Visible = true;
      }

      /// <summary>
      /// Throws "Record not found" when the procedure returns no row for IdCDeadline.
      /// </summary>
      public CDeadlineType(DB_CP DBCP, Localizer L, int IdCDeadline)
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_DeadlineType_Get @id = {0}", IdCDeadline);
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public CDeadlineType(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        this.Id = rd.GetInt32("id");
        // Id -1 swaps in the localized text for Name and Desc, as in the order line records.
        if (this.Id == -1)
          this.Name = L.GetString(10388, "nezadano");
        else
          this.Name = rd.GetString("name");
        if (this.Id == -1)
          this.Desc = L.GetString(10388, "nezadano");
        else
          this.Desc = rd.GetString("desc");
        this.IdExternal = rd.GetString("id_external");
      }

      public override string ToString()
      {
        return String.Format("{0} - {1}", this.Name, this.Desc);
      }
    }

    /// <summary>
    /// A list of CDeadlineType using the same Load, RemoveById, Find and grid members as the order
    /// line lists.
    /// </summary>
    public class CDeadlineTypes : List<CDeadlineType>, IColumnDefinition
    {
      private int m_iSelected;

      public CDeadlineTypes(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }

      /// <summary>
      /// Resets the selection, clears the list, then adds one CDeadlineType per row returned by
      /// Sped_DeadlineType_Get.
      /// </summary>
      public void Load(DB_CP DBCP, Localizer L)
      {
        this.m_iSelected = -1;
        this.Clear();
        ETDataReader rd;
        ETSQLClass sel = new ETSQLClass();
        string str = String.Format("execute ETUser.Sped_DeadlineType_Get");
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        while (rd.Read())
          this.Add(new CDeadlineType(rd, L));
        rd.Close();
      }

      /// <summary>
      /// With the selection at 2, removing index 0 moves it to 1; removing a later index leaves it
      /// unchanged.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
          {
            if (i == this.m_iSelected)
              this.m_iSelected = -1;
            else if (i < this.m_iSelected)
              this.m_iSelected--;
            this.RemoveAt(i);
            return;
          }
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
            return i;
        return -1;
      }

      /// <summary>
      /// Never returns null; check the Id of the result, which is 0 for an unknown id.
      /// </summary>
      public CDeadlineType Find(int Id)
      {
        foreach (CDeadlineType DdL in this)
          if (DdL.Id == Id)
            return DdL;
        return new CDeadlineType();
      }

      #region IColumnDefinition Members

      public List<CColumnDefinition> Columns
      {
        get
        {
          return new List<CColumnDefinition> {
        new CColumnDefinition("order",        null,   10301,   40, typeof(int)),
        new CColumnDefinition("name",         null,   10304,   50, typeof(string)),
        new CColumnDefinition("desc",         null,   -1,      250, typeof(string)),
        new CColumnDefinition("id_external",  null,   10238,   100, typeof(string))
        };
        }
      }

      /// <summary>
      /// A null name returns the whole record; any key not in Columns returns null.
      /// </summary>
      public object Rows(int i, string name)
      {
        switch (name)
        {
          case null:
            return this[i];
          case "order":
            return i + 1;
          case "name":
            return this[i].Name;
          case "desc":
            return this[i].Desc;
          case "id_external":
            return this[i].IdExternal;
        }

        return null;
      }

      public int RowCountAll
      {
        get { return this.Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Changes the Visible flag on the stored record, so it affects every holder of that
      /// instance.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;

        return this[i].Visible;
      }

      public int Id(int i)
      {
        return this[i].Id;
      }

      #endregion
    }

    #region Dopravci

    /// <summary>
    /// A record with ids, dates, texts and a one-character State, plus restriction and address
    /// fields that Load fills only when the row carries a restriction or a location.
    /// </summary>
    public class CHaulier
    {
      public int Id;
      public int IdUser;
      public int IdRestriction;
      public int IdLocation;
      public int Flag;
      public int IdCountry;

      public DateTime LastUsage;
      public DateTime Stamp;

      public string Name;
      public string Ic;
      public string Dic;
      public string IdExternal;
      public string Restriction;
      public string RestrictionExternal;
      public string Relation;
      public string City;
      public string Street;
      public string PostCode;

      /// <summary>
      /// Holds only the first character of the state column.
      /// </summary>
      public char State;

      public bool Visible = true;

      /// <summary>
      /// Find returns this for unknown ids, so Id is 0, strings are null and State is '\0'.
      /// </summary>
      public CHaulier()
      {
        this.Visible = true;
      }

      public CHaulier(DB_CP DBCP, Localizer L, int IdHaulier)
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_Haulier_Get @id = {0}", IdHaulier);
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public CHaulier(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        this.Id = rd.GetInt32("id");
        this.IdUser = rd.GetInt32("id_user");
        // Both timestamps arrive in UTC and are converted to local time.
        this.LastUsage = rd.GetDateTime("date_last_usage").ToLocalTime();
        this.Stamp = rd.GetDateTime("stamp").ToLocalTime();
        this.Name = rd.GetString("name");
        this.Ic = rd.GetString("ic");
        this.Dic = rd.GetString("dic");
        this.IdExternal = rd.GetString("id_external");
        // Only the first character of the state text is kept; an empty string here throws
        // IndexOutOfRangeException.
        this.State = rd.GetString("state")[0];
        this.Relation = rd.GetString("relation");
        this.Flag = rd.GetInt32("flag");
        
        // Restriction id -1 means no restriction is joined, so its texts are set to empty instead
        // of reading the restriction columns.
        this.IdRestriction = rd.GetInt32("r_id");
        if (this.IdRestriction == -1)
          this.Restriction = this.RestrictionExternal = String.Empty;
        else
        {
          // The restriction name is looked up by message id, with the stored name passed as the
          // fallback text.
          this.Restriction = L.GetString(rd.GetInt32("r_id_msg"), rd.GetString("r_name"));
          this.RestrictionExternal = rd.GetString("r_id_external");
        }
        // IdCountry is only read from the row when a location is present, so it depends on this
        // value.
        this.IdLocation = rd.GetInt32("id_location");
        // Location id -1 means no address; the address strings become empty and the country id is
        // set to -1 as well.
        if (this.IdLocation == -1)
        {
          this.City = this.Street = this.PostCode = String.Empty;
          this.IdCountry = -1;
        }
        else
        {
          // The address columns are read only in this branch, so rows without a location need not
          // carry usable values for them.
          this.City = rd.GetString("city");
          this.Street = rd.GetString("street");
          this.PostCode = rd.GetString("postcode");
          this.IdCountry = rd.GetInt32("id_country");
        }
      }

      /// <summary>
      /// Shows only Name, without the "Name - Desc" form the other records use.
      /// </summary>
      public override string ToString()
      {
        return this.Name;
      }
    }

    /// <summary>
    /// A list of CHaulier for grid display, with the same selection tracking as the order line
    /// lists but its own column set.
    /// </summary>
    public class CHauliers : List<CHaulier>, IColumnDefinition
    {
      private int m_iSelected;

      public CHauliers(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }

      /// <summary>
      /// Resets the selection to -1 before reloading every row of Sped_Haulier_Get.
      /// </summary>
      public void Load(DB_CP DBCP, Localizer L)
      {
        this.m_iSelected = -1;
        this.Clear();
        ETDataReader rd;
        ETSQLClass sel = new ETSQLClass();
        string str = String.Format("execute ETUser.Sped_Haulier_Get");
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        while (rd.Read())
          this.Add(new CHaulier(rd, L));
        rd.Close();
      }

      /// <summary>
      /// Removes only the first entry with a matching Id and keeps the selection aligned with the
      /// shifted rows.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
          {
            if (i == this.m_iSelected)
              this.m_iSelected = -1;
            else if (i < this.m_iSelected)
              this.m_iSelected--;
            this.RemoveAt(i);
            return;
          }
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
            return i;
        return -1;
      }

      /// <summary>
      /// Returns a new empty CHaulier, not null, when no entry matches.
      /// </summary>
      public CHaulier Find(int Id)
      {
        foreach (CHaulier H in this)
          if (H.Id == Id)
            return H;
        return new CHaulier();
      }

      #region IColumnDefinition Members

      /// <summary>
      /// This list uses the key "idexternal" rather than "id_external", and Rows must use the same
      /// spelling; PostCode, State and Flag have no column here.
      /// </summary>
      public List<CColumnDefinition> Columns
      {
        get
        {
          return new List<CColumnDefinition> {
            new CColumnDefinition("order",       null,  10301,  40,  typeof(int)),
            new CColumnDefinition("name",        null,  10304,  200, typeof(string)),
            new CColumnDefinition("idexternal",  null,  10238,  100,  typeof(string)),
            new CColumnDefinition("ic",          null,  15027,  100,  typeof(string)),
            new CColumnDefinition("restriction", null,  40437,  150, typeof(string)),
            new CColumnDefinition("T",           null,  -1,     20, typeof(string)),
            new CColumnDefinition("city",        null,  10363,  80, typeof(string)),
            new CColumnDefinition("street",      null,  10362,  80, typeof(string))
          };
        }
      }

      /// <summary>
      /// Cell values are looked up by column key; any key not listed in Columns returns null.
      /// </summary>
      public object Rows(int i, string name)
      {
        switch (name)
        {
          // Unlike the order line lists, there is no null case here, so asking for the whole
          // record returns null.
          case "order":
              return i + 1;
          case "name":
            return this[i].Name;
          case "idexternal":
            return this[i].IdExternal;
          case "ic":
            return this[i].Ic;
          case "restriction":
            return this[i].Restriction;
          case "T":
            // The column keyed T shows the Relation field.
            return this[i].Relation;
          case "city":
            return this[i].City;
          case "street":
            return this[i].Street;
        }

        return null;
      }

      public int RowCountAll
      {
        get { return this.Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Passing null only reads Visible; a bool sets it first.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;

        return this[i].Visible;
      }

      /// <summary>
      /// Throws ArgumentOutOfRangeException when i is outside the list.
      /// </summary>
      public int Id(int i)
      {
        return this[i].Id;
      }

      #endregion
    }

    #endregion

    #region Spediticni vozidla

    /// <summary>
    /// A vehicle record linked to a haulier through IdHaulier, with two plate-like fields, Spz and
    /// SpzN, kept as separate strings.
    /// </summary>
    public class CHaulierCar
    {
      public int Id;
      public int IdUser;
      public int IdHaulier;
      public int Flag;

      public string Spz;
      public string SpzN;
      public string Name;
      public string Desc;
      public string IdExternal;

      public DateTime Stamp;

      public bool Visible = true;

      public CHaulierCar()
      {
        this.Visible = true;
      }

      public CHaulierCar(DB_CP DBCP, Localizer L, int IdHaulierCar)
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_HaulierCar_Get @id = {0}", IdHaulierCar);
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public CHaulierCar(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        this.Id = rd.GetInt32("id");
        this.IdUser = rd.GetInt32("id_user");
        // The owning haulier id is read from the id_sped_customers column.
        this.IdHaulier = rd.GetInt32("id_sped_customers");
        this.Flag = rd.GetInt32("flag");
        this.Spz = rd.GetString("spz");
        this.SpzN = rd.GetString("spzn");
        this.Name = rd.GetString("name");
        this.Desc = rd.GetString("desc");
        this.IdExternal = rd.GetString("id_external");
        // Stamp arrives in UTC and is converted to local time, like the other records' stamps.
        this.Stamp = rd.GetDateTime("stamp").ToLocalTime();
      }

      /// <summary>
      /// Formats as "Name - Desc"; Spz is not part of the text.
      /// </summary>
      public override string ToString()
      {
        return String.Format("{0} - {1}", this.Name, this.Desc);
      }
    }

    /// <summary>
    /// A list of CHaulierCar exposed to a grid through IColumnDefinition, with the same selection
    /// handling as the other lists.
    /// </summary>
    public class CHaulierCars : List<CHaulierCar>, IColumnDefinition
    {
      private int m_iSelected;

      public CHaulierCars(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }

      /// <summary>
      /// Clears the list and resets the selection before reading every row of Sped_HaulierCar_Get.
      /// </summary>
      public void Load(DB_CP DBCP, Localizer L)
      {
        this.m_iSelected = -1;
        this.Clear();
        ETDataReader rd;
        ETSQLClass sel = new ETSQLClass();
        string str = String.Format("execute ETUser.Sped_HaulierCar_Get");
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        while (rd.Read())
          this.Add(new CHaulierCar(rd, L));
        rd.Close();
      }

      /// <summary>
      /// Selection rule: removing the selected row gives -1, and removing an earlier row shifts the
      /// selection down by one.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
          {
            if (i == this.m_iSelected)
              this.m_iSelected = -1;
            else if (i < this.m_iSelected)
              this.m_iSelected--;
            this.RemoveAt(i);
            return;
          }
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < this.Count; i++)
          if (this[i].Id == id)
            return i;
        return -1;
      }

      /// <summary>
      /// Unknown ids give a new CHaulierCar with Id 0; it is not added to the list.
      /// </summary>
      public CHaulierCar Find(int Id)
      {
        foreach (CHaulierCar HC in this)
          if (HC.Id == Id)
            return HC;
        return new CHaulierCar();
      }

      #region IColumnDefinition Members

      /// <summary>
      /// Keys here must match the cases in Rows; Flag, IdUser and Stamp are not shown as columns.
      /// </summary>
      public List<CColumnDefinition> Columns
      {
        get
        {
          return new List<CColumnDefinition> {
            new CColumnDefinition("order",       null,  10301,  40,  typeof(int)),
            new CColumnDefinition("spz",         null,  -1,     75, typeof(string)),
            new CColumnDefinition("spzn",        null,  -1,     75, typeof(string)),
            new CColumnDefinition("name",        null,  10304,  75, typeof(string)),
            new CColumnDefinition("desc",        null,  -1,     100, typeof(string)),
            new CColumnDefinition("idhaulier",   null,  -1,     100,  typeof(string)),
            new CColumnDefinition("idexternal",  null,  10238,  100,  typeof(string))
          };
        }
      }

      /// <summary>
      /// As in CHauliers, there is no null case, so asking for the whole record returns null.
      /// </summary>
      public object Rows(int i, string name)
      {
        switch (name)
        {
          case "order":
              return i + 1;
          case "spz":
            return this[i].Spz;
          case "spzn":
            return this[i].SpzN;
          case "name":
            return this[i].Name;
          case "desc":
            return this[i].Desc;
          case "idhaulier":
            // The haulier id is returned as an int although the column is declared with type
            // string.
            return this[i].IdHaulier;
          case "idexternal":
            return this[i].IdExternal;
        }

        return null;
      }

      public int RowCountAll
      {
        get { return this.Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// A non-null b must be a boxed bool or the cast throws.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;

        return this[i].Visible;
      }

      /// <summary>
      /// Throws ArgumentOutOfRangeException when i is outside the list.
      /// </summary>
      public int Id(int i)
      {
        return this[i].Id;
      }

      #endregion
    }

    #endregion

    #region Spediticni privesy

    /// <summary>
    /// A record linked to a CHaulierCar through IdHaulierCar, with the usual name, description,
    /// external id and stamp.
    /// </summary>
    public class CHaulierCarWrap
    {
      public int Id;
      public int IdHaulierCar;
      public int Flag;
      public string Name;
      public string Desc;
      public string IdExternal;
      public DateTime Stamp;
      public bool Visible = true;

      public CHaulierCarWrap()
      {
        this.Visible = true;
      }

      public CHaulierCarWrap(DB_CP DBCP, Localizer L, int IdHaulierCarWrap)
      {
        ETSQLClass sel = new ETSQLClass();
        ETDataReader rd;
        string str = String.Format("execute ETUser.Sped_HaulierCarWrap_Get @id = {0}", IdHaulierCarWrap);
        rd = sel.GetDr(DBCP, str, ProcType.OutputReturnTable);
        if (rd.Read())
          this.Load(rd, L);
        else
          throw new Exception("Record not found");
        rd.Close();
      }

      public CHaulierCarWrap(ETDataReader rd, Localizer L)
      {
        this.Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        this.Id = rd.GetInt32("id");
        // Links the trailer to its vehicle through id_sped_haulier_car.
        this.IdHaulierCar = rd.GetInt32("id_sped_haulier_car");
        this.Flag = rd.GetInt32("flag");
        this.Name = rd.GetString("name");
        this.Desc = rd.GetString("desc");
        this.IdExternal = rd.GetString("id_external");
        // Stamp is converted from UTC to local time.
        this.Stamp = rd.GetDateTime("stamp").ToLocalTime();
      }

      /// <summary>
      /// Formats as "Name - Desc", like the other lookup records.
      /// </summary>
      public override string ToString()
      {
        return String.Format("{0} - {1}", this.Name, this.Desc);
      }
    }

    public partial class CHaulierCarWraps : List<CHaulierCarWrap>, IColumnDefinition
    {
      /// <summary>
      /// Holds the selected row index for this list.
      /// </summary>
      private int m_iSelected;

      /// <summary>
      /// Loads from the database right away, so every instance starts out filled.
      /// </summary>
      public CHaulierCarWraps(DB_CP DBCP, Localizer L)
      {
        this.Load(DBCP, L);
      }
    }

    #endregion
  }
}
