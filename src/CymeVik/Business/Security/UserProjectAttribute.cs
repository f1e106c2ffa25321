/*
 * Maps a LINQ to SQL entity to the dbo.UserProjectAttribute table, holding one user's per-project
 * notification flag and last-update stamp. Rows are keyed by the pair of user id and project id.
 * Each setter raises changing and changed notifications through PersistenceBase only when the
 * value differs, and a nested singleton exposes a PropertyMetadata for each column.
 */
using CymeVik.Business.Core;
using CymeVik.Common.Core.Enums;
using System;
using System.Data.Linq.Mapping;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;



namespace CymeVik.Business.Security
{
  [Table(Name = "dbo.UserProjectAttribute")]
  public class UserProjectAttribute : PersistenceBase
  {
    private int _userId;
    private int _projectId;
    private bool _sendNotifications;
    private int _lastUpdateUserId;
    private DateTime _lastUpdateDate;

    /// <summary>
    /// Returns the one shared ClassMetadata instance, so every entity sees the same metadata
    /// objects.
    /// </summary>
    public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
    private static readonly Type _type = typeof(UserProjectAttribute);
    public override Type GetEntityType() { return _type; }

    public class ClassMetadata
    {
      private ClassMetadata() { }
      private static readonly ClassMetadata _instance = new ClassMetadata();

      public static ClassMetadata Instance { get { return _instance; } }

      /// <summary>
      /// The name strings here match the property names used in the change notifications below.
      /// </summary>
      public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
      public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(int), false);
      public PropertyMetadata SendNotifications = new PropertyMetadata("SendNotifications", true, null, typeof(bool), false);
      public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
      public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
    }

    [System.Diagnostics.DebuggerStepThrough]
    public UserProjectAttribute()
    {
    }

    public void Reset()
    {
      // Only the modified flag is cleared; field values are left as they are.
      IsModified = false;
    }
    public UserProjectAttribute Clone()
    {
      // MemberwiseClone copies fields shallowly, so the clone shares any reference-typed state
      // inherited from PersistenceBase.
      UserProjectAttribute result = (UserProjectAttribute)MemberwiseClone();
      return result;
    }
    /// <summary>
    /// Storage names the backing field, so LINQ to SQL loads values straight into it without
    /// running the setter or its notifications.
    /// </summary>
    [Column(Name = "UserId", Storage = "_userId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
    public int UserId
    {
      get { return _userId; }
      set
      {
        // Assigning the current value does nothing, and no notifications fire.
        if (_userId != value)
        {
          OnPropertyChanging("UserId");
          _userId = value;
          OnPropertyChanged("UserId");
        }
      }
    }
    /// <summary>
    /// Second half of the composite key with UserId; both are needed to identify a row.
    /// </summary>
    [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
    public int ProjectId
    {
      get { return _projectId; }
      set
      {
        if (_projectId != value)
        {
          OnPropertyChanging("ProjectId");
          _projectId = value;
          OnPropertyChanged("ProjectId");
        }
      }
    }
    [Column(Name = "SendNotifications", Storage = "_sendNotifications", DbType = "bit NOT NULL", CanBeNull = false)]
    public bool SendNotifications
    {
      get { return _sendNotifications; }
      set
      {
        if (_sendNotifications != value)
        {
          OnPropertyChanging("SendNotifications");
          _sendNotifications = value;
          OnPropertyChanged("SendNotifications");
        }
      }
    }
    [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
    public int LastUpdateUserId
    {
      get { return _lastUpdateUserId; }
      set
      {
        if (_lastUpdateUserId != value)
        {
          OnPropertyChanging("LastUpdateUserId");
          _lastUpdateUserId = value;
          OnPropertyChanged("LastUpdateUserId");
        }
      }
    }
    [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
    public DateTime LastUpdateDate
    {
      get { return _lastUpdateDate; }
      set
      {
        // The DateTime comparison is exact to the tick, so any difference in time raises the
        // notifications.
        if (_lastUpdateDate != value)
        {
          OnPropertyChanging("LastUpdateDate");
          _lastUpdateDate = value;
          OnPropertyChanged("LastUpdateDate");
        }
      }
    }
  }
}
