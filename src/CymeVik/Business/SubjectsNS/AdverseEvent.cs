/*
 * Presents one row of an adverse event table as typed properties, backed by the table it lives in.
 * An instance is built either from a caller's table that holds exactly one row, or with a new
 * table holding one freshly added row. Every getter and setter goes through row helper methods
 * with the matching column of that same table. DataTable hands back that table, so edits made
 * through the properties stay in it for whoever saves it. ClassMetadata is one shared instance
 * that lists each column's name, type and extra settings.
 */
using CymeVik.Core;
using System;
using System.Data;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.SubjectsNS
{
  /// <summary>
  /// Wraps one row of an adverse event table; setters also stamp the row with the given user id as
  /// last updater.
  /// </summary>
  public sealed class AdverseEvent
  {
    /// <summary>
    /// Set once per wrapper, so every edit made through one instance is attributed to the same
    /// user, including the id written on a new row.
    /// </summary>
    private readonly int _userId;
    /// <summary>
    /// Both constructors point this at a row of _dataTable, so every property reads and writes that
    /// row and no other.
    /// </summary>
    private readonly AdverseEventDataSet.AdverseEventRow _thisRow;
    private readonly AdverseEventDataSet.AdverseEventDataTable _dataTable;

    /// <summary>
    /// The table reference is stored as given, so property edits show up in the caller's table and
    /// in DataTable.
    /// </summary>
    public AdverseEvent(int userId, AdverseEventDataSet.AdverseEventDataTable adverseEventDataTable)
    {
      _userId = userId;
      _dataTable = adverseEventDataTable;
      // With zero or several rows no row can be picked, so the table is refused.
      if (adverseEventDataTable.Count == 1)
      {
        _thisRow = adverseEventDataTable[0];
      }
      else
      {
        throw new ArgumentException("The table must hold exactly one adverse event row.", "adverseEventDataTable");
      }
    }

    public AdverseEvent(int userId)
    {
      _userId = userId;
      _dataTable = new AdverseEventDataSet.AdverseEventDataTable();

      // The row is still detached here; setting its fields before AddAdverseEventRow means it
      // joins the table already dated and attributed.
      var row = (AdverseEventDataSet.AdverseEventRow)_dataTable.NewRow();
      // A new event starts today, attributed to the creating user.
      row.BeginDate = DateTime.Today;
      row.LastUpdateUserId = _userId;
      _dataTable.AddAdverseEventRow(row);
      // Fields this constructor does not set, such as SubjectId and ProjectId, stay at the row's
      // defaults until a caller assigns them.
      _thisRow = row;
    }

    public AdverseEventDataSet.AdverseEventDataTable DataTable
    {
      get { return _dataTable; }
    }

    public int AdverseEventId
    {
      get { return _thisRow.GetIntValue(_dataTable.AdverseEventIdColumn); }
      set { _thisRow.SetIntValue(_dataTable.AdverseEventIdColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public int SubjectId
    {
      get { return _thisRow.GetIntValue(_dataTable.SubjectIdColumn); }
      set { _thisRow.SetIntValue(_dataTable.SubjectIdColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public int ProjectId
    {
      get { return _thisRow.GetIntValue(_dataTable.ProjectIdColumn); }
      set { _thisRow.SetIntValue(_dataTable.ProjectIdColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    /// <summary>
    /// The getter uses the nullable helper so an empty column reads as null, and a null assigned
    /// here is handed to SetIntValue as-is.
    /// </summary>
    public int? SeriousnessId
    {
      get { return _thisRow.GetNullableIntValue(_dataTable.SeriousnessIdColumn); }
      set { _thisRow.SetIntValue(_dataTable.SeriousnessIdColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public int? CausalityId
    {
      get { return _thisRow.GetNullableIntValue(_dataTable.CausalityIdColumn); }
      set { _thisRow.SetIntValue(_dataTable.CausalityIdColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public bool IsResolved
    {
      get { return _thisRow.GetBooleanValue(_dataTable.IsResolvedColumn); }
      set { _thisRow.SetBooleanValue(_dataTable.IsResolvedColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public bool IsRequired
    {
      get { return _thisRow.GetBooleanValue(_dataTable.IsRequiredColumn); }
      set { _thisRow.SetBooleanValue(_dataTable.IsRequiredColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public bool IsEventExpected
    {
      get { return _thisRow.GetBooleanValue(_dataTable.IsEventExpectedColumn); }
      set { _thisRow.SetBooleanValue(_dataTable.IsEventExpectedColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public string AdverseEventName
    {
      get { return _thisRow.GetStringValue(_dataTable.AdverseEventNameColumn); }
      set { _thisRow.SetStringValue(_dataTable.AdverseEventNameColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public string AdverseEventDescription
    {
      get { return _thisRow.GetStringValue(_dataTable.AdverseEventDescriptionColumn); }
      set { _thisRow.SetStringValue(_dataTable.AdverseEventDescriptionColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    /// <summary>
    /// Not nullable, unlike EndDate; a row built by the second constructor already has today's date
    /// here.
    /// </summary>
    public DateTime BeginDate
    {
      get { return _thisRow.GetDateTimeValue(_dataTable.BeginDateColumn); }
      set { _thisRow.SetDateTimeValue(_dataTable.BeginDateColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    /// <summary>
    /// Reads through the nullable helper, so an event with no end date comes back as null instead
    /// of a DateTime.
    /// </summary>
    public DateTime? EndDate
    {
      get { return _thisRow.GetNullableDateTimeValue(_dataTable.EndDateColumn); }
      set { _thisRow.SetDateTimeValue(_dataTable.EndDateColumn, value, _dataTable.LastUpdateUserIdColumn, _userId); }
    }

    public DateTime? LastUpdateDate
    {
      get { return _thisRow.GetNullableDateTimeValue(_dataTable.LastUpdateDateColumn); }
      // Unlike the other setters this one leaves the last-update user unchanged.
      set { _thisRow.SetDateTimeValue(_dataTable.LastUpdateDateColumn, value); }
    }

    /// <summary>
    /// Every AdverseEvent returns the same shared object, so the metadata describes the type and
    /// not this row.
    /// </summary>
    public ClassMetadata Metadata => ClassMetadata.Instance;

    public class ClassMetadata
    {
      public static ClassMetadata Instance => _instance;

      /// <summary>
      /// Created once when the type is first used; the private constructor below keeps it the only
      /// instance.
      /// </summary>
      private static readonly ClassMetadata _instance = new ClassMetadata();
      /// <summary>
      /// Arguments run in order: column name, a flag, an optional length (null where none applies),
      /// the column's type, and a second flag.
      /// </summary>
      public PropertyMetadata AdverseEventId = new PropertyMetadata("AdverseEventId", true, null, typeof(int), false);
      public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", true, null, typeof(int), false);
      public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
      public PropertyMetadata SeriousnessId = new PropertyMetadata("SeriousnessId", false, null, typeof(int), false);
      public PropertyMetadata CausalityId = new PropertyMetadata("CausalityId", false, null, typeof(int), false);
      public PropertyMetadata IsResolved = new PropertyMetadata("IsResolved", true, null, typeof(bool), false);
      public PropertyMetadata IsRequired = new PropertyMetadata("IsRequired", true, null, typeof(bool), false);
      public PropertyMetadata IsEventExpected = new PropertyMetadata("IsEventExpected", true, null, typeof(bool), false);
      /// <summary>
      /// Name and flags per column; the numbers are maximum lengths, e.g. description up to 2000
      /// characters.
      /// </summary>
      public PropertyMetadata AdverseEventName = new PropertyMetadata("AdverseEventName", true, 80, typeof(string), false);
      public PropertyMetadata AdverseEventDescription = new PropertyMetadata("AdverseEventDescription", false, 2000, typeof(string), false);
      public PropertyMetadata BeginDate = new PropertyMetadata("BeginDate", true, null, typeof(DateTime), false);
      public PropertyMetadata EndDate = new PropertyMetadata("EndDate", false, null, typeof(DateTime), false);
      /// <summary>
      /// LastUpdateUserId has metadata but no property of its own; it is written only as a side
      /// effect of the other setters.
      /// </summary>
      public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
      public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

      private ClassMetadata()
      {
      }
    }
  }
}
