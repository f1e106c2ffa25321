/*
 * Maps rows of dbo.ReportDefinitionCode to a LINQ to SQL entity that ties a varchar code to a
 * workspace and report definition, with four optional ids for chart, data view, file or table
 * definitions. The database generates both the identity key and the timestamp row version, and the
 * row version doubles as the new-or-saved marker: IsInsert reports true while it is null,
 * MarkAsNew clears it and the Binary constructor sets it. Setters raise PersistenceBase change
 * events only on a real change, and Code normalises its input first. ClassMetadata is a shared
 * singleton describing each column.
 */
namespace CymeVik.Business.Workspaces {
    using System;
    using System.Data;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Data.SqlClient;
    using System.Diagnostics;
    using CymeVik.Business.Core;
    using CymeVik.Business.Type;
    using CymeVik.Business.Security;
    using CymeVik.Common.Core.Entities;


    [Table(Name = "dbo.ReportDefinitionCode")]
    public class ReportDefinitionCode : PersistenceBase {

        private static readonly Type _type = typeof(ReportDefinitionCode);

        private int _reportDefinitionCodeId;

        private int _workspaceId;

        private int _reportDefinitionId;

        private int? _chartDefinitionId;

        private int? _dataViewDefinitionId;

        private int? _fileDefinitionId;

        private int? _tableDefinitionId;

        private string _code;

        /// <summary>
        /// Mapped on the private field itself, with no public property; LINQ to SQL fills it from
        /// the database and, as the version column, uses it to detect rows changed by someone else
        /// since they were read.
        /// </summary>
        [Column(Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", CanBeNull = false,
            IsDbGenerated = true, IsVersion = true)]
        private Binary _rowVersion;

        public ClassMetadata Metadata {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType() {
            return _type;
        }

        [DebuggerStepThrough()]
        public ReportDefinitionCode() {
        }

        /// <summary>
        /// Relies on _rowVersion being set only by the database, the Binary constructor or
        /// MarkAsNew; a freshly built entity holds null and so counts as an insert.
        /// </summary>
        public bool IsInsert() {
            return _rowVersion == null;
        }

        /// <summary>
        /// Nulling the version makes IsInsert report true again, for example on a copy made by
        /// Clone, without touching any other column.
        /// </summary>
        public void MarkAsNew() {
            _rowVersion = null;
        }

        public void Reset() {
            IsModified = false;
        }

        /// <summary>
        /// The clone shares the original's Binary row version and Code string, so both report the
        /// same IsInsert; MarkAsNew on the clone reassigns only the clone's field and leaves the
        /// original as it was.
        /// </summary>
        public ReportDefinitionCode Clone() {
            ReportDefinitionCode clone;
            clone = (ReportDefinitionCode) (MemberwiseClone());
            return clone;
        }

        /// <summary>
        /// Identity key filled by the database on insert; before saving it holds whatever was
        /// assigned, 0 by default.
        /// </summary>
        [Column(Name = "ReportDefinitionCodeId", Storage = "_reportDefinitionCodeId", DbType = "int NOT NULL IDENTITY",
            IsPrimaryKey = true, IsDbGenerated = true)]
        public int ReportDefinitionCodeId {
            get { return this._reportDefinitionCodeId; }
            set {
                if ((this._reportDefinitionCodeId != value)) {
                    this.OnPropertyChanging("ReportDefinitionCodeId");
                    this._reportDefinitionCodeId = value;
                    this.UpdateChildrensPrimaryKey();
                    this.OnPropertyChanged("ReportDefinitionCodeId");
                }
            }
        }

        [Column(Name = "WorkspaceId", Storage = "_workspaceId", DbType = "int NOT NULL")]
        public int WorkspaceId {
            get { return this._workspaceId; }
            set {
                if ((this._workspaceId != value)) {
                    this.OnPropertyChanging("WorkspaceId");
                    this._workspaceId = value;
                    this.OnPropertyChanged("WorkspaceId");
                }
            }
        }

        [Column(Name = "ReportDefinitionId", Storage = "_reportDefinitionId", DbType = "int NOT NULL")]
        public int ReportDefinitionId {
            get { return this._reportDefinitionId; }
            set {
                if ((this._reportDefinitionId != value)) {
                    this.OnPropertyChanging("ReportDefinitionId");
                    this._reportDefinitionId = value;
                    this.OnPropertyChanged("ReportDefinitionId");
                }
            }
        }

        /// <summary>
        /// The four definition ids are each nullable and independent; nothing here checks how many
        /// of them are set.
        /// </summary>
        [Column(Name = "ChartDefinitionId", Storage = "_chartDefinitionId", DbType = "int")]
        public int? ChartDefinitionId {
            get { return this._chartDefinitionId; }
            set {
                if ((this._chartDefinitionId != value)) {
                    this.OnPropertyChanging("ChartDefinitionId");
                    this._chartDefinitionId = value;
                    this.OnPropertyChanged("ChartDefinitionId");
                }
            }
        }

        [Column(Name = "DataViewDefinitionId", Storage = "_dataViewDefinitionId", DbType = "int")]
        public int? DataViewDefinitionId {
            get { return this._dataViewDefinitionId; }
            set {
                if ((this._dataViewDefinitionId != value)) {
                    this.OnPropertyChanging("DataViewDefinitionId");
                    this._dataViewDefinitionId = value;
                    this.OnPropertyChanged("DataViewDefinitionId");
                }
            }
        }

        [Column(Name = "FileDefinitionId", Storage = "_fileDefinitionId", DbType = "int")]
        public int? FileDefinitionId {
            get { return this._fileDefinitionId; }
            set {
                if ((this._fileDefinitionId != value)) {
                    this.OnPropertyChanging("FileDefinitionId");
                    this._fileDefinitionId = value;
                    this.OnPropertyChanged("FileDefinitionId");
                }
            }
        }

        [Column(Name = "TableDefinitionId", Storage = "_tableDefinitionId", DbType = "int")]
        public int? TableDefinitionId {
            get { return this._tableDefinitionId; }
            set {
                if ((this._tableDefinitionId != value)) {
                    this.OnPropertyChanging("TableDefinitionId");
                    this._tableDefinitionId = value;
                    this.OnPropertyChanged("TableDefinitionId");
                }
            }
        }

        [Column(Name = "Code", Storage = "_code", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Code {
            get { return this._code; }
            set {
                // The incoming string passes through StringUtils.TrimAndNullOutEmptyString before
                // the comparison, so events fire only when the normalised value differs from the
                // stored one, and this setter stores only the normalised form.
                value = Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._code != value)) {
                    this.OnPropertyChanging("Code");
                    this._code = value;
                    this.OnPropertyChanged("Code");
                }
            }
        }

        private void UpdateChildrensPrimaryKey() {
        }

        /// <summary>
        /// Lets a caller rebuild an already saved entity with its known row version, so IsInsert
        /// returns false; passing null gives the same state as the parameterless constructor.
        /// </summary>
        public ReportDefinitionCode(Binary rowVersion )
        {
            _rowVersion = rowVersion;
        }

        public class ClassMetadata {

            private ClassMetadata() {}

            private static readonly ClassMetadata _instance = new ClassMetadata();

            public static ClassMetadata Instance {
                get { return _instance; }
            }

            public PropertyMetadata ReportDefinitionCodeId =
                new PropertyMetadata("ReportDefinitionCodeId", true, null, typeof (Int32));

            public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof (Int32));

            public PropertyMetadata ReportDefinitionId = new PropertyMetadata("ReportDefinitionId", true, null,
                typeof (Int32));

            public PropertyMetadata ChartDefinitionId = new PropertyMetadata("ChartDefinitionId", false, null,
                typeof (Int32));

            public PropertyMetadata DataViewDefinitionId = new PropertyMetadata("DataViewDefinitionId", false, null,
                typeof (Int32));

            public PropertyMetadata FileDefinitionId = new PropertyMetadata("FileDefinitionId", false, null,
                typeof (Int32));

            public PropertyMetadata TableDefinitionId =
                new PropertyMetadata("TableDefinitionId", false, null, typeof (Int32));

            /// <summary>
            /// The size argument carries 80 to match varchar(80), and the flag is true for exactly
            /// the NOT NULL columns, including RowVersion, whose type is recorded as Byte[] rather
            /// than Binary.
            /// </summary>
            public PropertyMetadata Code = new PropertyMetadata("Code", true, 80, typeof (String));

            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof (Byte[]));
        }
    }
}
