using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Diagnostics;
using System.Web;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data.SqlClient;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Business;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.SubjectReports
{
	///<summary>
	/// There are no comments for CymeVik.Business.SubjectReports.SubjectReportTemplate in the schema.
	///</summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SubjectReportTemplate")]
	public class SubjectReportTemplate : PersistenceBase
	{
		#region Private Fields

		private int _subjectReportTemplateId;

		private int _projectId;

		private string _displayName;

		private string _description;

		private bool _availableToSubjects;

		private bool _hasEncountersCollection;

		private int _pageSizeId;

		private int _pageOrientationId;

		private string _marginTop;

		private string _marginBottom;

		private string _marginLeft;

		private string _marginRight;

		private string _headerHeight;

		private string _footerHeight;

		private string _script;

		private string _headerTemplate;

		private string _executableHeaderTemplate;

		private string _template;

		private string _executableTemplate;

		private string _footerTemplate;

		private string _executableFooterTemplate;

		private global::System.Guid _globalId = global::System.Guid.NewGuid();
		
		private int _lastUpdateUserId;
		
		private System.DateTime _lastUpdateDate;

		#endregion Private Fields

		#region Constructors

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public SubjectReportTemplate()
		{
		}

		#endregion Constructors

		#region Methods

		public SubjectReportTemplate.ClassMetadata Metadata
		{
			get
			{
				return SubjectReportTemplate.ClassMetadata.Instance;
			}
		}

		public override Type GetEntityType()
		{
			return _type;
		}
		
		public void Reset()
		{
			this.IsModified = false;
		}
		
		public SubjectReportTemplate Clone()
		{
			return (SubjectReportTemplate)MemberwiseClone();
		}

		public bool IsInsert()
		{
			return !EntityIdManager.IsIdForPersistedEntity(SubjectReportTemplateId);
		}

        #endregion Methods
        #region Columns

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_subjectReportTemplateId", Name="SubjectReportTemplateId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int SubjectReportTemplateId
        {
            get
            {
                return this._subjectReportTemplateId;
            }
            set
            {
                if ((this._subjectReportTemplateId != value))
                {
					this.OnPropertyChanging("SubjectReportTemplateId");
                    this._subjectReportTemplateId = value;
					this.OnPropertyChanged("SubjectReportTemplateId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_projectId", Name="ProjectId", DbType="int NOT NULL", CanBeNull=false)]
        public int ProjectId
        {
            get
            {
                return this._projectId;
            }
            set
            {
                if ((this._projectId != value))
                {
					this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
					this.OnPropertyChanged("ProjectId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_displayName", Name="DisplayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
        public string DisplayName
        {
            get
            {
                return this._displayName;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._displayName != value))
                {
					this.OnPropertyChanging("DisplayName");
                    this._displayName = value;
					this.OnPropertyChanged("DisplayName");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_description", Name="Description", DbType="varchar(500)")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._description != value))
                {
					this.OnPropertyChanging("Description");
                    this._description = value;
					this.OnPropertyChanged("Description");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_availableToSubjects", Name="AvailableToSubjects", DbType="bit NOT NULL", CanBeNull=false)]
        public bool AvailableToSubjects
        {
            get
            {
                return this._availableToSubjects;
            }
            set
            {
                if ((this._availableToSubjects != value))
                {
					this.OnPropertyChanging("AvailableToSubjects");
                    this._availableToSubjects = value;
					this.OnPropertyChanged("AvailableToSubjects");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_hasEncountersCollection", Name="HasEncountersCollection", DbType="bit NOT NULL", CanBeNull=false)]
        public bool HasEncountersCollection
        {
            get
            {
                return this._hasEncountersCollection;
            }
            set
            {
                if ((this._hasEncountersCollection != value))
                {
					this.OnPropertyChanging("HasEncountersCollection");
                    this._hasEncountersCollection = value;
					this.OnPropertyChanged("HasEncountersCollection");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pageSizeId", Name="PageSizeId", DbType="int NOT NULL", CanBeNull=false)]
        public int PageSizeId
        {
            get
            {
                return this._pageSizeId;
            }
            set
            {
                if ((this._pageSizeId != value))
                {
					this.OnPropertyChanging("PageSizeId");
                    this._pageSizeId = value;
					this.OnPropertyChanged("PageSizeId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_pageOrientationId", Name="PageOrientationId", DbType="int NOT NULL", CanBeNull=false)]
        public int PageOrientationId
        {
            get
            {
                return this._pageOrientationId;
            }
            set
            {
                if ((this._pageOrientationId != value))
                {
					this.OnPropertyChanging("PageOrientationId");
                    this._pageOrientationId = value;
					this.OnPropertyChanged("PageOrientationId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_marginTop", Name="MarginTop", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string MarginTop
        {
            get
            {
                return this._marginTop;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._marginTop != value))
                {
					this.OnPropertyChanging("MarginTop");
                    this._marginTop = value;
					this.OnPropertyChanged("MarginTop");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_marginBottom", Name="MarginBottom", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string MarginBottom
        {
            get
            {
                return this._marginBottom;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._marginBottom != value))
                {
					this.OnPropertyChanging("MarginBottom");
                    this._marginBottom = value;
					this.OnPropertyChanged("MarginBottom");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_marginLeft", Name="MarginLeft", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string MarginLeft
        {
            get
            {
                return this._marginLeft;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._marginLeft != value))
                {
					this.OnPropertyChanging("MarginLeft");
                    this._marginLeft = value;
					this.OnPropertyChanged("MarginLeft");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_marginRight", Name="MarginRight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string MarginRight
        {
            get
            {
                return this._marginRight;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._marginRight != value))
                {
					this.OnPropertyChanging("MarginRight");
                    this._marginRight = value;
					this.OnPropertyChanged("MarginRight");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_headerHeight", Name="HeaderHeight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string HeaderHeight
        {
            get
            {
                return this._headerHeight;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._headerHeight != value))
                {
					this.OnPropertyChanging("HeaderHeight");
                    this._headerHeight = value;
					this.OnPropertyChanged("HeaderHeight");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_footerHeight", Name="FooterHeight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
        public string FooterHeight
        {
            get
            {
                return this._footerHeight;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._footerHeight != value))
                {
					this.OnPropertyChanging("FooterHeight");
                    this._footerHeight = value;
					this.OnPropertyChanged("FooterHeight");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_script", Name="Script", DbType="varchar(Max)")]
        public string Script
        {
            get
            {
                return this._script;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._script != value))
                {
					this.OnPropertyChanging("Script");
                    this._script = value;
					this.OnPropertyChanged("Script");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_headerTemplate", Name="HeaderTemplate", DbType="varchar(Max)")]
        public string HeaderTemplate
        {
            get
            {
                return this._headerTemplate;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._headerTemplate != value))
                {
					this.OnPropertyChanging("HeaderTemplate");
                    this._headerTemplate = value;
					this.OnPropertyChanged("HeaderTemplate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_executableHeaderTemplate", Name="ExecutableHeaderTemplate", DbType="varchar(Max)")]
        public string ExecutableHeaderTemplate
        {
            get
            {
                return this._executableHeaderTemplate;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._executableHeaderTemplate != value))
                {
					this.OnPropertyChanging("ExecutableHeaderTemplate");
                    this._executableHeaderTemplate = value;
					this.OnPropertyChanged("ExecutableHeaderTemplate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_template", Name="Template", DbType="varchar(Max) NOT NULL", CanBeNull=false)]
        public string Template
        {
            get
            {
                return this._template;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._template != value))
                {
					this.OnPropertyChanging("Template");
                    this._template = value;
					this.OnPropertyChanged("Template");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_executableTemplate", Name="ExecutableTemplate", DbType="varchar(Max)")]
        public string ExecutableTemplate
        {
            get
            {
                return this._executableTemplate;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._executableTemplate != value))
                {
					this.OnPropertyChanging("ExecutableTemplate");
                    this._executableTemplate = value;
					this.OnPropertyChanged("ExecutableTemplate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_footerTemplate", Name="FooterTemplate", DbType="varchar(Max)")]
        public string FooterTemplate
        {
            get
            {
                return this._footerTemplate;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._footerTemplate != value))
                {
					this.OnPropertyChanging("FooterTemplate");
                    this._footerTemplate = value;
					this.OnPropertyChanged("FooterTemplate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_executableFooterTemplate", Name="ExecutableFooterTemplate", DbType="varchar(Max)")]
        public string ExecutableFooterTemplate
        {
            get
            {
                return this._executableFooterTemplate;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._executableFooterTemplate != value))
                {
					this.OnPropertyChanging("ExecutableFooterTemplate");
                    this._executableFooterTemplate = value;
					this.OnPropertyChanged("ExecutableFooterTemplate");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_globalId", Name="GlobalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public global::System.Guid GlobalId
        {
            get
            {
                return this._globalId;
            }
            set
            {
                if ((this._globalId != value))
                {
					this.OnPropertyChanging("GlobalId");
                    this._globalId = value;
					this.OnPropertyChanged("GlobalId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_lastUpdateUserId", Name="LastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
        public int LastUpdateUserId
        {
            get
            {
                return this._lastUpdateUserId;
            }
            set
            {
                if ((this._lastUpdateUserId != value))
                {
					this.OnPropertyChanging("LastUpdateUserId");
                    this._lastUpdateUserId = value;
					this.OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_lastUpdateDate", Name="LastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return this._lastUpdateDate;
            }
            set
            {
                if ((this._lastUpdateDate != value))
                {
					this.OnPropertyChanging("LastUpdateDate");
                    this._lastUpdateDate = value;
					this.OnPropertyChanged("LastUpdateDate");
                }
            }
        }

		#endregion Columns

        #region Children

        #endregion Children

        #region Metadata

        private static readonly Type _type = typeof(SubjectReportTemplate);

        public class ClassMetadata
        {
            private ClassMetadata()
            {
                
            }

            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #region Metadata Definitions

            public PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId",true,null,typeof(int),false);
            public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId",true,null,typeof(int),false);
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName",true,120,typeof(string),false);
            public PropertyMetadata Description = new PropertyMetadata("Description",false,500,typeof(string),false);
            public PropertyMetadata AvailableToSubjects = new PropertyMetadata("AvailableToSubjects",true,null,typeof(bool),false);
            public PropertyMetadata HasEncountersCollection = new PropertyMetadata("HasEncountersCollection",true,null,typeof(bool),false);
            public PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId",true,null,typeof(int),false);
            public PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId",true,null,typeof(int),false);
            public PropertyMetadata MarginTop = new PropertyMetadata("MarginTop",true,20,typeof(string),false);
            public PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom",true,20,typeof(string),false);
            public PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft",true,20,typeof(string),false);
            public PropertyMetadata MarginRight = new PropertyMetadata("MarginRight",true,20,typeof(string),false);
            public PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight",true,20,typeof(string),false);
            public PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight",true,20,typeof(string),false);
            public PropertyMetadata Script = new PropertyMetadata("Script",false,0,typeof(string),false);
            public PropertyMetadata HeaderTemplate = new PropertyMetadata("HeaderTemplate",false,0,typeof(string),false);
            public PropertyMetadata ExecutableHeaderTemplate = new PropertyMetadata("ExecutableHeaderTemplate",false,0,typeof(string),false);
            public PropertyMetadata Template = new PropertyMetadata("Template",true,0,typeof(string),false);
            public PropertyMetadata ExecutableTemplate = new PropertyMetadata("ExecutableTemplate",false,0,typeof(string),false);
            public PropertyMetadata FooterTemplate = new PropertyMetadata("FooterTemplate",false,0,typeof(string),false);
            public PropertyMetadata ExecutableFooterTemplate = new PropertyMetadata("ExecutableFooterTemplate",false,0,typeof(string),false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId",true,null,typeof(global::System.Guid),false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId",true,null,typeof(int),false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate",true,null,typeof(System.DateTime),false);
     
            #endregion
        }
        #endregion
	}
}
#pragma warning restore 1591
