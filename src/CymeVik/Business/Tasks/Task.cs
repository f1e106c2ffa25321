/*
 * Holds one dbo.Task row as a LINQ to SQL entity. Each mapped property writes to the private field
 * named in its Column attribute, and raises OnPropertyChanging and OnPropertyChanged only when the
 * value differs. A second group of unmapped properties gives the same columns other names and
 * types, so a write through UserId, DueDate, Priority, Status or StatusId changes the underlying
 * mapped column and fires that column's notifications. The display properties at the end have no
 * Column attribute, so LINQ to SQL neither loads nor saves them.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Tasks
{
    /// <summary>
    /// A scheduled study task (dbo.Task), read and saved by TaskDAO. It belongs to a project and,
    /// for subject and workspace tasks, to a subject or a workspace; AssignedToUserId null means
    /// unassigned. RowVersion is the concurrency token, and a task still holding DefaultRowVersion
    /// (or null) counts as not yet inserted. A new task has normal priority and is due today, as the
    /// DataSet-era task was.
    /// </summary>
    [Table(Name = "dbo.Task")]
    public class Task : PersistenceBase
    {
        private static readonly Type _type = typeof(Task);

        private int _taskId;
        private int _customerId;
        private int _projectId;
        private int? _subjectId;
        private int? _workspaceId;
        private int? _assignedToUserId;
        private string _taskName;
        private string _description;
        /// <summary>
        /// Kept as an int. Priority casts it without a range check, so a number that no
        /// TaskPriority member has becomes an undefined enum value rather than an error.
        /// </summary>
        private int _priorityId = (int)TaskPriority.Normal;
        private bool _isComplete;
        private bool _isLocked;
        private bool _isDeleted;
        private bool _isForEntireDay;
        /// <summary>
        /// DateTime.Today is read when the object is constructed: the local date at midnight, with
        /// no time part. A task created just before midnight therefore keeps the earlier day even
        /// if it is saved after midnight.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        /// <summary>
        /// Starts as DefaultRowVersion, which is the value IsInsert tests for.
        /// </summary>
        private Binary _rowVersion = DefaultRowVersion;
        /// <summary>
        /// Holds the Project association declared on the Project property. It is a struct, so it
        /// needs no initialisation in the constructor.
        /// </summary>
        private EntityRef<Projects.Project> _project;

        [DebuggerStepThrough]
        public Task()
        {
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// True while RowVersion is null or still equals DefaultRowVersion. It turns false only
        /// once some other timestamp is stored in RowVersion.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null || _rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Clears only the modified flag; the column values are left unchanged.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        #region Persistence Properties

        /// <summary>
        /// An identity column marked IsDbGenerated, so the database assigns the value; before
        /// insert the field holds 0.
        /// </summary>
        [Column(Name = "TaskId", Storage = "_taskId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int TaskId
        {
            get { return _taskId; }
            // Like every mapped setter here, it does nothing when the value is unchanged, so
            // assigning the same value raises no change events.
            set
            {
                if (_taskId != value)
                {
                    OnPropertyChanging("TaskId");
                    _taskId = value;
                    OnPropertyChanged("TaskId");
                }
            }
        }

        [Column(Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CustomerId
        {
            get { return _customerId; }
            set
            {
                if (_customerId != value)
                {
                    OnPropertyChanging("CustomerId");
                    _customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }

        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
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

        /// <summary>
        /// Set for subject tasks only.
        /// </summary>
        [Column(Name = "SubjectId", Storage = "_subjectId", DbType = "int")]
        public int? SubjectId
        {
            get { return _subjectId; }
            set
            {
                if (_subjectId != value)
                {
                    OnPropertyChanging("SubjectId");
                    _subjectId = value;
                    OnPropertyChanged("SubjectId");
                }
            }
        }

        /// <summary>
        /// Set for workspace tasks only.
        /// </summary>
        [Column(Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int")]
        public int? WorkspaceId
        {
            get { return _workspaceId; }
            set
            {
                if (_workspaceId != value)
                {
                    OnPropertyChanging("WorkspaceId");
                    _workspaceId = value;
                    OnPropertyChanged("WorkspaceId");
                }
            }
        }

        [Column(Name = "AssignedToUserId", Storage = "_assignedToUserId", DbType = "int")]
        public int? AssignedToUserId
        {
            get { return _assignedToUserId; }
            set
            {
                if (_assignedToUserId != value)
                {
                    OnPropertyChanging("AssignedToUserId");
                    _assignedToUserId = value;
                    OnPropertyChanged("AssignedToUserId");
                }
            }
        }

        /// <summary>
        /// The column allows at most 80 characters and no null. The setter itself checks neither
        /// rule.
        /// </summary>
        [Column(Name = "TaskName", Storage = "_taskName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string TaskName
        {
            get { return _taskName; }
            set
            {
                if (_taskName != value)
                {
                    OnPropertyChanging("TaskName");
                    _taskName = value;
                    OnPropertyChanged("TaskName");
                }
            }
        }

        /// <summary>
        /// Nullable, with up to 500 characters in the column.
        /// </summary>
        [Column(Name = "Description", Storage = "_description", DbType = "varchar(500)")]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    OnPropertyChanging("Description");
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        [Column(Name = "PriorityId", Storage = "_priorityId", DbType = "int NOT NULL", CanBeNull = false)]
        public int PriorityId
        {
            get { return _priorityId; }
            set
            {
                if (_priorityId != value)
                {
                    OnPropertyChanging("PriorityId");
                    _priorityId = value;
                    OnPropertyChanged("PriorityId");
                }
            }
        }

        [Column(Name = "IsComplete", Storage = "_isComplete", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsComplete
        {
            get { return _isComplete; }
            set
            {
                if (_isComplete != value)
                {
                    OnPropertyChanging("IsComplete");
                    _isComplete = value;
                    OnPropertyChanged("IsComplete");
                }
            }
        }

        [Column(Name = "IsLocked", Storage = "_isLocked", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                if (_isLocked != value)
                {
                    OnPropertyChanging("IsLocked");
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }

        [Column(Name = "IsDeleted", Storage = "_isDeleted", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsDeleted
        {
            get { return _isDeleted; }
            set
            {
                if (_isDeleted != value)
                {
                    OnPropertyChanging("IsDeleted");
                    _isDeleted = value;
                    OnPropertyChanged("IsDeleted");
                }
            }
        }

        /// <summary>
        /// True: the task applies to the entire day (StartDate holds the date only); false: it is
        /// due at the time of StartDate.
        /// </summary>
        [Column(Name = "IsForEntireDay", Storage = "_isForEntireDay", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsForEntireDay
        {
            get { return _isForEntireDay; }
            set
            {
                if (_isForEntireDay != value)
                {
                    OnPropertyChanging("IsForEntireDay");
                    _isForEntireDay = value;
                    OnPropertyChanged("IsForEntireDay");
                }
            }
        }

        /// <summary>
        /// When the task is due; the task lists are ordered by it and the due-date lists return it.
        /// </summary>
        [Column(Name = "StartDate", Storage = "_startDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate != value)
                {
                    OnPropertyChanging("StartDate");
                    _startDate = value;
                    OnPropertyChanged("StartDate");
                }
            }
        }

        /// <summary>
        /// A timestamp column marked IsVersion and IsDbGenerated. LINQ to SQL uses it as the
        /// concurrency token when updating the row, and the database, not this class, produces its
        /// value.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true)]
        public Binary RowVersion
        {
            get { return _rowVersion; }
            set
            {
                if (_rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        /// <summary>
        /// Joins Task.ProjectId to Project.ProjectId. The getter and setter touch only the
        /// EntityRef; the setter leaves the ProjectId column as it is.
        /// </summary>
        [Association(Name = "Project_Task", Storage = "_project", ThisKey = "ProjectId", OtherKey = "ProjectId", IsForeignKey = true)]
        public Projects.Project Project
        {
            get { return _project.Entity; }
            set { _project.Entity = value; }
        }

        #endregion

        #region Other names of the columns above (not mapped)

        /// <summary>
        /// The assignee under the name the pages and the web API use; 0 when unassigned.
        /// </summary>
        public int UserId
        {
            // The getter turns null into 0. The setter stores the value as given, so writing 0
            // stores 0, not null.
            get { return AssignedToUserId ?? 0; }
            set { AssignedToUserId = value; }
        }

        /// <summary>
        /// Read-only; TaskName can only be changed through TaskName itself.
        /// </summary>
        public string Name
        {
            get { return TaskName; }
        }

        /// <summary>
        /// Reads and writes the StartDate column, so it shares StartDate's change notifications.
        /// </summary>
        public DateTime DueDate
        {
            get { return StartDate; }
            set { StartDate = value; }
        }

        public TaskPriority Priority
        {
            get { return (TaskPriority)PriorityId; }
            set { PriorityId = (int)value; }
        }

        /// <summary>
        /// Reads back only Complete or Open. Any written value other than Complete, including All,
        /// sets IsComplete to false; for example, writing All and reading again gives Open.
        /// </summary>
        public TaskStatus Status
        {
            get { return IsComplete ? TaskStatus.Complete : TaskStatus.Open; }
            set { IsComplete = value == TaskStatus.Complete; }
        }

        /// <summary>
        /// The TaskStatus number: 0 open, 1 complete.
        /// </summary>
        public int StatusId
        {
            // Goes through Status: writing 1 gives Complete and IsComplete true, and any other
            // number leaves IsComplete false.
            get { return (int)Status; }
            set { Status = (TaskStatus)value; }
        }

        /// <summary>
        /// Subject when SubjectId is set, Workspace when WorkspaceId is set, otherwise Project.
        /// </summary>
        public TaskType Type
        {
            // SubjectId is checked first, so a task that has both a SubjectId and a WorkspaceId
            // counts as Subject.
            get
            {
                if (SubjectId.HasValue)
                    return TaskType.Subject;
                if (WorkspaceId.HasValue)
                    return TaskType.Workspace;
                return TaskType.Project;
            }
        }

        #endregion

        #region Display values (not mapped; filled by the data layer for lists)

        /// <summary>
        /// The assigned user, for display.
        /// </summary>
        public DisplayUser User { get; set; }

        /// <summary>
        /// ReferenceId, ProjectName and WorkspaceName stay null until something sets them; nothing
        /// in this class derives them from the mapped ids.
        /// </summary>
        public string ReferenceId { get; set; }

        public string ProjectName { get; set; }

        public string WorkspaceName { get; set; }

        #endregion
    }
}
