using System;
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
	/// There are no comments for CymeVik.Business.SubjectReports.SubjectReportTemplateAlias in the schema.
	///</summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SubjectReportTemplateAlias")]
	public class SubjectReportTemplateAlias : PersistenceBase
	{
		#region Private Fields

		private int _subjectReportTemplateAliasId;

		private int _subjectReportTemplateId;

		private global::System.Nullable<int> _variableId;

		private global::System.Nullable<int> _systemVariableId;

		private bool _isIntermediateVariable;

		private string _variableAlias;

		private bool _isPartOfEncounterCollection;

		#endregion Private Fields

		#region Constructors

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public SubjectReportTemplateAlias()
		{
		}

		#endregion Constructors

		#region Methods

		public SubjectReportTemplateAlias.ClassMetadata Metadata
		{
			get
			{
				return SubjectReportTemplateAlias.ClassMetadata.Instance;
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
		
		public SubjectReportTemplateAlias Clone()
		{
			return (SubjectReportTemplateAlias)MemberwiseClone();
		}

        #endregion Methods
        #region Columns

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_subjectReportTemplateAliasId", Name="SubjectReportTemplateAliasId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int SubjectReportTemplateAliasId
        {
            get
            {
                return this._subjectReportTemplateAliasId;
            }
            set
            {
                if ((this._subjectReportTemplateAliasId != value))
                {
					this.OnPropertyChanging("SubjectReportTemplateAliasId");
                    this._subjectReportTemplateAliasId = value;
					this.OnPropertyChanged("SubjectReportTemplateAliasId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_subjectReportTemplateId", Name="SubjectReportTemplateId", DbType="int NOT NULL", CanBeNull=false)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableId", Name="VariableId", DbType="int")]
        public global::System.Nullable<int> VariableId
        {
            get
            {
                return this._variableId;
            }
            set
            {
                if ((this._variableId != value))
                {
					this.OnPropertyChanging("VariableId");
                    this._variableId = value;
					this.OnPropertyChanged("VariableId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_systemVariableId", Name="SystemVariableId", DbType="int")]
        public global::System.Nullable<int> SystemVariableId
        {
            get
            {
                return this._systemVariableId;
            }
            set
            {
                if ((this._systemVariableId != value))
                {
					this.OnPropertyChanging("SystemVariableId");
                    this._systemVariableId = value;
					this.OnPropertyChanged("SystemVariableId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isIntermediateVariable", Name="IsIntermediateVariable", DbType="bit NOT NULL", CanBeNull=false)]
        public bool IsIntermediateVariable
        {
            get
            {
                return this._isIntermediateVariable;
            }
            set
            {
                if ((this._isIntermediateVariable != value))
                {
					this.OnPropertyChanging("IsIntermediateVariable");
                    this._isIntermediateVariable = value;
					this.OnPropertyChanged("IsIntermediateVariable");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableAlias", Name="VariableAlias", DbType="varchar(80) NOT NULL", CanBeNull=false)]
        public string VariableAlias
        {
            get
            {
                return this._variableAlias;
            }
            set
            {
				value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((this._variableAlias != value))
                {
					this.OnPropertyChanging("VariableAlias");
                    this._variableAlias = value;
					this.OnPropertyChanged("VariableAlias");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_isPartOfEncounterCollection", Name="IsPartOfEncounterCollection", DbType="bit NOT NULL", CanBeNull=false)]
        public bool IsPartOfEncounterCollection
        {
            get
            {
                return this._isPartOfEncounterCollection;
            }
            set
            {
                if ((this._isPartOfEncounterCollection != value))
                {
					this.OnPropertyChanging("IsPartOfEncounterCollection");
                    this._isPartOfEncounterCollection = value;
					this.OnPropertyChanged("IsPartOfEncounterCollection");
                }
            }
        }

		#endregion Columns

        #region Children

        #endregion Children

        #region Metadata

        private static readonly Type _type = typeof(SubjectReportTemplateAlias);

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

            public PropertyMetadata SubjectReportTemplateAliasId = new PropertyMetadata("SubjectReportTemplateAliasId",true,null,typeof(int),false);
            public PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId",true,null,typeof(int),false);
            public PropertyMetadata VariableId = new PropertyMetadata("VariableId",false,null,typeof(int),false);
            public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId",false,null,typeof(int),false);
            public PropertyMetadata IsIntermediateVariable = new PropertyMetadata("IsIntermediateVariable",true,null,typeof(bool),false);
            public PropertyMetadata VariableAlias = new PropertyMetadata("VariableAlias",true,80,typeof(string),false);
            public PropertyMetadata IsPartOfEncounterCollection = new PropertyMetadata("IsPartOfEncounterCollection",true,null,typeof(bool),false);
     
            #endregion
        }
        #endregion
	}
}
#pragma warning restore 1591
