/*
 * Holds the in-memory models for driver evaluation grades, per-driver evaluation records,
 * lockouts, and order and itinerary groups, plus shared enums, interfaces and a callback delegate.
 * Each list's Load clears the list and runs one stored procedure through ETSQLClass.GetDr. It
 * wraps every reader row in an item whose Load maps named columns, then closes the reader.
 * CLockouts and DriverEvaluations also implement IColumnDefinition: Columns names the fields, Rows
 * returns a cell by one of those names, and RowVisible and SelectedRow carry display state kept on
 * the items and the list. The Find methods return a new default item, not null, when no id
 * matches.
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
    /// List of lockouts shown in a filterable grid.
    /// </summary>
    public partial class CLockouts : List<CLockout>, IColumnDefinition
    {
      /// <summary>
      /// Linear search by Id. When no lockout matches, it returns a newly constructed CLockout
      /// instead of null, so callers must check the returned Id rather than test for null.
      /// </summary>
      public CLockout Find(int Id)
      {
        foreach (CLockout lockout in this)
        {
          if (lockout.Id == Id)
            return lockout;
        }
        return new CLockout();
      }

      public List<CColumnDefinition> Columns
      {
        get
        {
          // The name given to each column here is the key that Rows switches on; renaming only one
          // side makes that cell come back as null.
          List<CColumnDefinition> columns = new List<CColumnDefinition>();
          // The id and valid columns are created hidden, so they stay reachable through Rows but
          // are not displayed.
          CColumnDefinition column = new CColumnDefinition("id", null, -1, 50, typeof(int));
          column.Visible = false;
          columns.Add(column);
          column = new CColumnDefinition("valid", null, -1, 50, typeof(bool));
          column.Visible = false;
          columns.Add(column);
          columns.Add(new CColumnDefinition("id_external", null, 43036, 125, typeof(string)));
          columns.Add(new CColumnDefinition("date_from", null, 43011, 125, typeof(DateTime)));
          columns.Add(new CColumnDefinition("date_to", null, 43012, 125, typeof(DateTime)));
          columns.Add(new CColumnDefinition("type", null, 43766, 200, typeof(string)));
          columns.Add(new CColumnDefinition("note", null, 43014, 200, typeof(string)));
          return columns;
        }
      }

      /// <summary>
      /// Returns one cell of row i. A null name returns the whole CLockout, a known column name
      /// returns that property, and an unknown name returns null; i must be a valid index or the
      /// list indexer throws.
      /// </summary>
      public object Rows(int i, string name)
      {
        if (name == null)
          return this[i];
        switch (name)
        {
          case "id":
            return this[i].Id;
          case "valid":
            return this[i].Valid;
          case "id_external":
            return this[i].IdExternal;
          case "date_from":
            return this[i].DateFrom;
          case "date_to":
            return this[i].DateTo;
          case "type":
            return this[i].Type;
          case "note":
            return this[i].Note;
          default:
            return null;
        }
      }

      public int RowCountAll
      {
        // Counts every lockout, including those that RowVisible reports as hidden.
        get { return Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Works as both setter and query. A non-null b must be a boxed bool and overwrites the row's
      /// Visible flag, while null leaves it unchanged. Either way a row shows only when it is both
      /// Visible and Valid, so an invalid lockout stays hidden even after b = true.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;
        return this[i].Visible && this[i].Valid;
      }

      public int Id(int i)
      {
        return this[i].Id;
      }
    }

    /// <summary>
    /// Evaluation grade of a driver.
    /// </summary>
    public class DriverEvaluation
    {
      /// <summary>
      /// IdEvaluation is the record key used by Find and the list lookups; Evaluation is the grade
      /// value that the grid displays.
      /// </summary>
      public int IdEvaluation;
      public int Evaluation;
      public string Name;
      private DB_CP m_DBCP;
      public bool Visible = true;

      public DriverEvaluation()
      {
      }

      public DriverEvaluation(DB_CP DBCP)
      {
        m_DBCP = DBCP;
      }

      /// <summary>
      /// Loads a single grade by id through DriverEvaluation_Get. If the reader returns no row, it
      /// throws, so this constructor never yields an empty object.
      /// </summary>
      public DriverEvaluation(DB_CP DBCP, int Id) : this(DBCP)
      {
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.DriverEvaluation_Get @id = {0}", Id);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        if (rd.Read())
          Load(rd);
        else
          throw new Exception("DriverEvaluation: Record not found");
        rd.Close();
      }

      public DriverEvaluation(ETDataReader rd)
      {
        Load(rd);
      }

      /// <summary>
      /// Maps the id, evaluation and name columns of the current reader row; the caller must
      /// already have advanced the reader with Read.
      /// </summary>
      public void Load(ETDataReader rd)
      {
        IdEvaluation = rd.GetInt32("id");
        Evaluation = rd.GetInt32("evaluation");
        Name = rd.GetString("name");
      }

      public override string ToString()
      {
        // Right-aligns the grade in a width of 4, then adds three spaces and the name: grade 7
        // named X gives "   7   X", which keeps names aligned in a list.
        return string.Format("{0, 4}   {1}", Evaluation, Name);
      }
    }

    /// <summary>
    /// List of driver evaluation grades shown in a filterable grid.
    /// </summary>
    public class DriverEvaluations : List<DriverEvaluation>, IColumnDefinition
    {
      private int m_iSelected;

      /// <summary>
      /// Builds the list and queries the database immediately, so construction needs a working
      /// DB_CP.
      /// </summary>
      public DriverEvaluations(DB_CP DBCP)
      {
        Load(DBCP);
      }

      /// <summary>
      /// Resets the selection to -1 and clears existing items before reading, so rows do not
      /// accumulate across reloads and an old selected index cannot point into the new data.
      /// </summary>
      public void Load(DB_CP DBCP)
      {
        ETSQLClass sql = new ETSQLClass();
        m_iSelected = -1;
        Clear();
        string cmd = "exec etuser.DriverEvaluation_Get";
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        while (rd.Read())
          Add(new DriverEvaluation(rd));
        rd.Close();
      }

      /// <summary>
      /// Returns the first grade with that IdEvaluation, or a new DriverEvaluation whose
      /// IdEvaluation is 0 when none matches.
      /// </summary>
      public DriverEvaluation Find(int Id)
      {
        foreach (DriverEvaluation evaluation in this)
        {
          if (evaluation.IdEvaluation == Id)
            return evaluation;
        }
        return new DriverEvaluation();
      }

      /// <summary>
      /// Returns the position of the first match, or -1; unlike Find, this tells the caller whether
      /// anything was found.
      /// </summary>
      public int GetIndexById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdEvaluation == id)
            return i;
        }
        return -1;
      }

      /// <summary>
      /// Removes only the first match. Any removal clears the selection, even when a different row
      /// was selected, unlike the group lists, which shift the selection.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdEvaluation == id)
          {
            m_iSelected = -1;
            RemoveAt(i);
            return;
          }
        }
      }

      public List<CColumnDefinition> Columns
      {
        get
        {
          // Three columns; order is not a stored field but is computed by Rows from the row
          // position.
          return new List<CColumnDefinition>()
          {
            new CColumnDefinition("order", null, 10301, 40, typeof(int)),
            new CColumnDefinition("evaluation", null, 43779, 80, typeof(int)),
            new CColumnDefinition("name", null, 10304, 150, typeof(string))
          };
        }
      }

      public object Rows(int i, string name)
      {
        if (name == null)
          return this[i];
        switch (name)
        {
          case "order":
            // Gives a one-based display position: index 0 shows 1 and index 4 shows 5. It follows
            // list order, not IdEvaluation.
            return i + 1;
          case "evaluation":
            return this[i].Evaluation;
          case "name":
            return this[i].Name;
          default:
            return null;
        }
      }

      public int RowCountAll
      {
        get { return Count; }
      }

      public int SelectedRow
      {
        get { return m_iSelected; }
        set { m_iSelected = value; }
      }

      /// <summary>
      /// Same setter-and-query contract as CLockouts.RowVisible, but with no validity flag the
      /// result is just Visible.
      /// </summary>
      public bool RowVisible(int i, object b)
      {
        if (b != null)
          this[i].Visible = (bool)b;
        return this[i].Visible;
      }

      public int Id(int i)
      {
        return this[i].IdEvaluation;
      }
    }

    /// <summary>
    /// One evaluation record of a driver.
    /// </summary>
    public class DriverEvaluationHistory
    {
      /// <summary>
      /// These fields mirror the columns read in Load; status and boFromDB are set by Load and hold
      /// editing state for callers.
      /// </summary>
      public int IdZpv;
      public int IdDriver;
      public int IdEvaluation;
      public int Evaluation;
      public string EvaluationName;
      public string Note;
      public int IdUser;
      public string UserName;
      public string ZpvndName;
      public DBStatus status;
      public bool boFromDB;
      private DB_CP m_DBCP;
      public int Id = -1;
      /// <summary>
      /// DateTime.MinValue stands for no closing date, because Load assigns this field only when
      /// date_closing is not DB null.
      /// </summary>
      public DateTime DateClosing = DateTime.MinValue;
      public bool Visible = true;

      public DriverEvaluationHistory()
      {
      }

      public DriverEvaluationHistory(DB_CP DBCP)
      {
        m_DBCP = DBCP;
      }

      /// <summary>
      /// Reads one record by id, like the single-grade DriverEvaluation constructor, and throws
      /// when the reader has no row.
      /// </summary>
      public DriverEvaluationHistory(DB_CP DBCP, int Id) : this(DBCP)
      {
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.DriverEvaluationHistory_Get @id = {0}", Id);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        if (rd.Read())
          Load(rd);
        else
          throw new Exception("DriverEvaluation: Record not found");
        rd.Close();
      }

      /// <summary>
      /// The list loaders use this constructor and pass their DB_CP, so each loaded record can
      /// later run Save or Delete itself.
      /// </summary>
      public DriverEvaluationHistory(ETDataReader rd, DB_CP DBCP) : this(DBCP)
      {
        Load(rd);
      }

      /// <summary>
      /// Maps every column of the current row, then marks the object as unchanged (DBStatus.None)
      /// and as coming from the database.
      /// </summary>
      public void Load(ETDataReader rd)
      {
        Id = rd.GetInt32("id");
        IdZpv = rd.GetInt32("id_zpv");
        IdDriver = rd.GetInt32("id_driver");
        IdEvaluation = rd.GetInt32("id_evaluation");
        Evaluation = rd.GetInt32("evaluation");
        EvaluationName = rd.GetString("evaluation_name");
        Note = rd.GetString("note");
        IdUser = rd.GetInt32("id_user");
        UserName = rd.GetString("user_name");
        // date_closing may be null in the result set; this check keeps DateClosing at its MinValue
        // default in that case.
        if (!rd.IsDBNull("date_closing"))
          DateClosing = rd.GetDateTime("date_closing");
        ZpvndName = rd.GetString("zpvnd_name");
        status = DBStatus.None;
        boFromDB = true;
      }

      public override string ToString()
      {
        return EvaluationName;
      }

      /// <summary>
      /// Runs on m_DBCP, so it needs an instance built with a DB_CP. Only the id, order,
      /// evaluation, driver, note and user values are sent; DateClosing, the names and status are
      /// not.
      /// </summary>
      public void Save()
      {
        ETSQLClass sql = new ETSQLClass();
        // Doubles single quotes because the note goes inside a quoted SQL literal, so it's becomes
        // it''s. A null Note stays null, and string.Format renders it as nothing between the
        // quotes.
        string note = Note == null ? null : Note.Replace("'", "''");
        string cmd = string.Format("exec etuser.DriverEvaluationHistory_Save @id = {0}, @id_zpv = {1}, @id_evaluation = {2}, @id_driver = {3}, @note = '{4}', @id_user = {5}",
          Id, IdZpv, IdEvaluation, IdDriver, note, IdUser);
        sql.Exec(m_DBCP, cmd, ProcType.OutputReturn);
      }

      /// <summary>
      /// Deletes by the current Id on m_DBCP; it does not remove this object from any list that
      /// holds it.
      /// </summary>
      public void Delete()
      {
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.DriverEvaluationHistory_Delete @id = {0}", Id);
        sql.Exec(m_DBCP, cmd, ProcType.OutputReturn);
      }
    }

    /// <summary>
    /// List of driver evaluation records.
    /// </summary>
    public class DriverEvaluationHistories : List<DriverEvaluationHistory>
    {
      public DriverEvaluationHistories()
      {
      }

      public DriverEvaluationHistories(DB_CP DBCP, int IdZpv)
      {
        Load(DBCP, IdZpv);
      }

      public void Load(DB_CP DBCP, int IdZpv)
      {
        ETSQLClass sql = new ETSQLClass();
        Clear();
        string cmd = string.Format("exec etuser.DriverEvaluationHistory_Get @id_zpv = {0}", IdZpv);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        while (rd.Read())
          Add(new DriverEvaluationHistory(rd, DBCP));
        rd.Close();
      }

      public void LoadReport(DB_CP DBCP, int IdDriver, DateTime DateFrom, DateTime DateTo)
      {
        ETSQLClass sql = new ETSQLClass();
        Clear();
        // Both bounds are written in quotes as an eight-digit year-month-day, a space and a
        // 24-hour time, so their time of day is passed along with the date.
        string cmd = string.Format("exec etuser.DriverEvaluationHistory_GetReport @id_driver = {0}, @date_from = '{1:yyyyMMdd HH:mm:ss}', @date_to = '{2:yyyyMMdd HH:mm:ss}'", IdDriver, DateFrom, DateTo);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        while (rd.Read())
          Add(new DriverEvaluationHistory(rd, DBCP));
        rd.Close();
      }

      /// <summary>
      /// Returns the first record with that Id, or a new DriverEvaluationHistory whose Id is -1.
      /// </summary>
      public DriverEvaluationHistory Find(int Id)
      {
        foreach (DriverEvaluationHistory history in this)
        {
          if (history.Id == Id)
            return history;
        }
        return new DriverEvaluationHistory();
      }

      /// <summary>
      /// Collects one driver's records, skipping those whose status is Delete; records straight
      /// from Load have status None and are included. The result is a new array, so changing it
      /// does not change which records this list holds.
      /// </summary>
      public DriverEvaluationHistory[] FindAllActiveDrivers(int IdDriver)
      {
        List<DriverEvaluationHistory> result = new List<DriverEvaluationHistory>();
        foreach (DriverEvaluationHistory history in this)
        {
          if (history.IdDriver == IdDriver && history.status != DBStatus.Delete)
            result.Add(history);
        }
        return result.ToArray();
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Id == id)
            return i;
        }
        return -1;
      }

      /// <summary>
      /// Returns the index of the driver's first record, or -1; later records for the same driver
      /// are not reported.
      /// </summary>
      public int GetIndexByIdDriver(int IdDriver)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdDriver == IdDriver)
            return i;
        }
        return -1;
      }

      /// <summary>
      /// Removes the first record with that Id; this list has no selection to adjust.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].Id == id)
          {
            RemoveAt(i);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Holds an id and name pair from a group query; like OrderGroup, it reads its id from the
    /// id_order column.
    /// </summary>
    public class ItiGroup
    {
      public int IdIti;
      public string Name;

      public ItiGroup()
      {
      }

      public ItiGroup(ETDataReader rd, Localizer L)
      {
        Load(rd, L);
      }

      /// <summary>
      /// Reads id_order into IdIti and trims the name, so padding from the result set does not
      /// reach ToString.
      /// </summary>
      public void Load(ETDataReader rd, Localizer L)
      {
        IdIti = rd.GetInt32("id_order");
        Name = rd.GetString("name").Trim();
      }

      public override string ToString()
      {
        return Name;
      }
    }

    public class ItiGroups : List<ItiGroup>
    {
      /// <summary>
      /// Selected row index, kept in line by RemoveById when rows shift; it becomes -1 when the
      /// selected row itself is removed.
      /// </summary>
      private int m_iSelected;

      public ItiGroups(DB_CP DBCP, Localizer L, int IdIti)
      {
        Load(DBCP, L, IdIti);
      }

      public void Load(DB_CP DBCP, Localizer L, int IdIti)
      {
        Clear();
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.Sped_OrderGetGroup @id_order = {0}", IdIti);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputTable);
        while (rd.Read())
          Add(new ItiGroup(rd, L));
        rd.Close();
      }

      /// <summary>
      /// For example, with the selection at 3, removing index 1 moves it to 2, while removing index
      /// 5 leaves it at 3.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdIti == id)
          {
            // The selection is cleared only when the removed row was the selected one; a selection
            // after it shifts down with its row.
            if (i == m_iSelected)
              m_iSelected = -1;
            else if (i < m_iSelected)
              m_iSelected--;
            RemoveAt(i);
            return;
          }
        }
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdIti == id)
            return i;
        }
        return -1;
      }

      /// <summary>
      /// Returns the first group with that IdIti, or a new ItiGroup with IdIti 0 when none matches.
      /// </summary>
      public ItiGroup Find(int Id)
      {
        foreach (ItiGroup group in this)
        {
          if (group.IdIti == Id)
            return group;
        }
        return new ItiGroup();
      }
    }

    /// <summary>
    /// Same shape as ItiGroup, keyed by IdOrder and filled from the same id_order column.
    /// </summary>
    public class OrderGroup
    {
      public int IdOrder;
      public string Name;

      public OrderGroup()
      {
      }

      public OrderGroup(ETDataReader rd, Localizer L)
      {
        Load(rd, L);
      }

      public void Load(ETDataReader rd, Localizer L)
      {
        IdOrder = rd.GetInt32("id_order");
        Name = rd.GetString("name").Trim();
      }

      public override string ToString()
      {
        return Name;
      }
    }

    public class OrderGroups : List<OrderGroup>
    {
      private int m_iSelected;

      public OrderGroups(DB_CP DBCP, Localizer L, int IdIti)
      {
        Load(DBCP, L, IdIti);
      }

      public void Load(DB_CP DBCP, Localizer L, int IdIti)
      {
        Clear();
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.Sped_OrderInGetGroup @id_order = {0}", IdIti);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputTable);
        while (rd.Read())
          Add(new OrderGroup(rd, L));
        rd.Close();
      }

      /// <summary>
      /// For example, removing index 0 while index 0 is selected sets the selection to -1; removing
      /// it while index 2 is selected moves the selection to 1.
      /// </summary>
      public void RemoveById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdOrder == id)
          {
            // The selection is cleared only when the removed row was the selected one; a selection
            // after it shifts down with its row.
            if (i == m_iSelected)
              m_iSelected = -1;
            else if (i < m_iSelected)
              m_iSelected--;
            RemoveAt(i);
            return;
          }
        }
      }

      public int GetIndexById(int id)
      {
        for (int i = 0; i < Count; i++)
        {
          if (this[i].IdOrder == id)
            return i;
        }
        return -1;
      }

      /// <summary>
      /// Returns the first group with that IdOrder, or a new OrderGroup with IdOrder 0.
      /// </summary>
      public OrderGroup Find(int Id)
      {
        foreach (OrderGroup group in this)
        {
          if (group.IdOrder == Id)
            return group;
        }
        return new OrderGroup();
      }
    }

    /// <summary>
    /// Counts of orders and itineraries linked together, classified by ItiType.
    /// </summary>
    public class OrderItiRelation
    {
      public int OrderCount;
      public int ItiCount;

      /// <summary>
      /// Classifies the relation from both counts. 1 and 1 is Simple, 3 orders with 1 itinerary is
      /// Joined, 1 with 3 is Divided, and 2 with 2 is Combined. Any zero or negative count is
      /// Unknown, including the 0 and 0 left when the query returns no rows.
      /// </summary>
      public ITIType ItiType
      {
        get
        {
          if (OrderCount == 1 && ItiCount == 1)
            return ITIType.Simple;
          if (OrderCount > 1 && ItiCount == 1)
            return ITIType.Joined;
          if (OrderCount == 1 && ItiCount > 1)
            return ITIType.Divided;
          if (OrderCount > 1 && ItiCount > 1)
            return ITIType.Combined;
          return ITIType.Unknown;
        }
      }

      /// <summary>
      /// Runs Sped_OrderInOutRelation for the itinerary. The loop overwrites both counts on every
      /// row, so with several rows only the last row's values remain.
      /// </summary>
      public OrderItiRelation(DB_CP DBCP, Localizer L, int IdIti)
      {
        ETSQLClass sql = new ETSQLClass();
        string cmd = string.Format("exec etuser.Sped_OrderInOutRelation @id_iti = {0}", IdIti);
        ETDataReader rd = sql.GetDr(DBCP, cmd, ProcType.OutputReturnTable);
        while (rd.Read())
        {
          OrderCount = rd.GetInt32("order_count");
          ItiCount = rd.GetInt32("iti_count");
        }
        rd.Close();
      }
    }

    /// <summary>
    /// The explicit numbers keep each change code fixed if members are reordered; Clear is set
    /// apart at 99.
    /// </summary>
    public enum CHANGE_TYPE
    {
      None = 0,
      Car = 1,
      Order = 2,
      Driver = 3,
      Filter = 4,
      UserRight = 5,
      CarRemove = 6,
      OrderRemove = 7,
      DriverRemove = 8,
      Job = 9,
      DriverHoliday = 10,
      DriverHolidayRemove = 11,
      Customer = 12,
      CustomerRemove = 13,
      OrderIn = 14,
      OrderInRemove = 15,
      ZPVND = 16,
      ZPVNDRemove = 17,
      Bianco = 18,
      BiancoRemove = 19,
      Invoice = 20,
      InvoiceRemove = 21,
      DayRecord = 22,
      DayRecordRemove = 23,
      Aetr = 24,
      ATRCar = 25,
      Clear = 99,
    }

    public enum DriverJobType
    {
      None = 0,
      Other = 1,
      Holiday = 2,
      Malady = 3,
      Free = 4,
      NoWork = 5,
      OnCar = 6,
    }

    /// <summary>
    /// Each nonzero value is a separate bit, so flags can be combined and tested bitwise: NoDelete
    /// | Load gives 5, and 5 &amp; NoMove is 0.
    /// </summary>
    public enum FLAGS
    {
      Empty = 0,
      NoDelete = 1,
      NoMove = 2,
      Load = 4,
      Unload = 8,
    }

    /// <summary>
    /// Implementers expose a count and coordinates by index; callers address points by their
    /// position.
    /// </summary>
    public interface IAllPoints
    {
      int Count { get; }
      MelnoVo.MG_lPoint Coordinates(int i);
    }

    public interface IInvPoints
    {
      int Count { get; }
      int IdWP(int i);
      MelnoVo.MG_lPoint Coordinates(int i);
    }

    public interface ILocation
    {
      string Location { get; }
      string CountryCode { get; }
      string Country { get; }
      string Street { get; }
      string StreetNumber { get; }
      string City { get; }
      string Postcode { get; }
    }

    /// <summary>
    /// Route point accessors; every member except Count takes the point's position i.
    /// </summary>
    public interface IRoutePoints
    {
      int Count { get; }
      EtCommonConstants.TRASY_POINT_TYPE pType(int i);
      int IdMP(int i);
      MelnoVo.MG_lPoint Coordinates(int i);
      long dist(int i);
      long radius(int i);
      TimeSpan ts(int i);
      TimeSpan tsStand(int i);
      string Name(int i);
      int iWP(int i);
    }

    public interface ITolls
    {
      int Count { get; }
      string Country(int i);
      MelnoVo.XRoute.Currency Currency(int i);
      int Price(int i);
      int Distance(int i);
    }

    /// <summary>
    /// Way point accessors; Flags returns the FLAGS bits set for point i.
    /// </summary>
    public interface IWayPoints
    {
      int Count { get; }
      string CountryCode(int i);
      string Description(int i);
      WGS Wgs(int i);
      byte LinkType(int i);
      FLAGS Flags(int i);
      DateTime DateStart(int i);
      TimeSpan TimeFromBegin(int i);
    }

    /// <summary>
    /// Callback that receives a ParentTypes code plus any number of extra arguments, and returns
    /// whatever object the handler chooses.
    /// </summary>
    public delegate object ParentDelegate(ParentTypes type, params object[] pars);

    public enum ParentTypes
    {
      Nothing = 0,
      Close = 1,
      ChangeView = 2,
      DragDropBegin = 3,
      DragDropEnd = 4,
      LinkCarsMapGetCars = 5,
      LinkCarsMapClearLink = 6,
      LinkCarsMapSetLink = 7,
    }

    public enum PlantFormat
    {
      Default = 0,
      Location = 1,
      PostCode = 2,
      Firm = 3,
      City = 4,
      LocationOrCityStreet = 5,
    }

    /// <summary>
    /// Each right has an explicit number, so its value does not depend on member order. Related
    /// rights share a hundreds block, for example 801 to 810 for the driver rights.
    /// </summary>
    public enum USER_RIGHT
    {
      CarEdit = 102,
      CarDetailes = 103,
      CarSendMessage = 104,
      CarAssignCentre = 105,
      CarEditCentre = 106,
      OrderReserveET = 201,
      OrderConfirmET = 202,
      OrderFinishET = 203,
      OrderReserveOther = 204,
      OrderConfirmOther = 205,
      OrderFinishOther = 206,
      OrderAddEdit = 301,
      TemplateOrderAddRemove = 302,
      OrderDelete = 303,
      OrderToArchive = 304,
      OrderFromArchive = 305,
      OrderCopy = 306,
      OrderChangeLocationFinished = 307,
      OrderSendSmsT = 308,
      OrderAccept = 309,
      OrderReject = 310,
      OrderTransportPlanning = 311,
      OrderSendSmsM = 312,
      OrderSendTerm = 313,
      OrderResetStatus = 314,
      ForcedOrderExport = 315,
      SpeditionOrderExport = 316,
      CarJobAdd = 401,
      CarJobEdit = 402,
      CarJobDelete = 403,
      FilterCarAddGroup = 501,
      FilterCarEditGroup = 502,
      FilterCarDeleteGroup = 503,
      FilterOrderAddGroup = 601,
      FilterOrderEditGroup = 602,
      FilterOrderDeleteGroup = 603,
      SpedEnable = 701,
      LogView = 702,
      UserAccountEdit = 703,
      MyAccountEdit = 704,
      CustomerListEdit = 705,
      LocationListEdit = 706,
      CentreListEdit = 707,
      GroupEdit = 708,
      OrderTypeListEdit = 709,
      LorlalorCars = 710,
      ScoreSettings = 711,
      LimitsSettings = 712,
      ACTSRequests = 713,
      SycadaRequests = 714,
      TransportSystemListEdit = 715,
      CarGroupListEdit = 716,
      ActionListEdit = 717,
      AdrListEdit = 718,
      BoschRequests = 719,
      ConfigureMU = 720,
      GHTrackRequests = 721,
      s3cRequests = 722,
      DriverAdd = 801,
      DriverEdit = 802,
      DriverDelete = 803,
      DriverHide = 804,
      DriverRestore = 805,
      DriverSet = 806,
      DriverUnset = 807,
      DriverEditNote = 808,
      DriverEditRemainHoliday = 809,
      DriverEvaluation = 810,
      DriverJobAdd = 901,
      DriverJobEdit = 902,
      DriverJobStart = 903,
      DriverJobStartBack = 904,
      DriverJobFinish = 905,
      DriverJobFinishBack = 906,
      DriverJobDelete = 907,
      DriverJobTypeFree = 908,
      DriverJobTypeOther = 909,
      DriverJobList = 910,
      DriverJobTypeNoWork = 911,
      InvoiceView = 1001,
      InvoiceEdit = 1002,
      InvoiceExportIS = 1003,
      InvoiceExportISStorno = 1004,
      BankAccountEdit = 1101,
      InvoiceLineEdit = 1102,
      PriceItemEdit = 1103,
      CommodityEdit = 1104,
      DriverEdit2 = 1105,
      CarEdit2 = 1106,
      UserEdit2 = 1107,
      TrailerEdit2 = 1108,
      ZpvndView = 1201,
      ZpvndEdit = 1202,
      ZpvndDelete = 1203,
      ZpvndCheckStacionaryDistance = 1204,
      NoRouteInsert = 1301,
      NoRouteOverwrite = 1302,
      NoMappointSave = 1303,
      AllowSetDb = 1304,
      PatternRoutes = 1305,
    }
  }
}
