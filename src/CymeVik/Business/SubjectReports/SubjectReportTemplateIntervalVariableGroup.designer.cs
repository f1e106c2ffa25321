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
	/// There are no comments for CymeVik.Business.SubjectReports.SubjectReportTemplateIntervalVariableGroup in the schema.
	///</summary>
	[global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.SubjectReportTemplateIntervalVariableGroup")]
	public class SubjectReportTemplateIntervalVariableGroup : PersistenceBase
	{
		#region Private Fields

		private int _subjectReportTemplateId;

		private int _intervalId;

		private int _variableGroupId;

		#endregion Private Fields

		#region Constructors

		[global::System.Diagnostics.DebuggerStepThroughAttribute()]
		public SubjectReportTemplateIntervalVariableGroup()
		{
		}

		#endregion Constructors

		#region Methods

		public SubjectReportTemplateIntervalVariableGroup.ClassMetadata Metadata
		{
			get
			{
				return SubjectReportTemplateIntervalVariableGroup.ClassMetadata.Instance;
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
		
		public SubjectReportTemplateIntervalVariableGroup Clone()
		{
			return (SubjectReportTemplateIntervalVariableGroup)MemberwiseClone();
		}

        #endregion Methods
        #region Columns

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_subjectReportTemplateId", Name="SubjectReportTemplateId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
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

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_intervalId", Name="IntervalId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int IntervalId
        {
            get
            {
                return this._intervalId;
            }
            set
            {
                if ((this._intervalId != value))
                {
					this.OnPropertyChanging("IntervalId");
                    this._intervalId = value;
					this.OnPropertyChanged("IntervalId");
                }
            }
        }

        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_variableGroupId", Name="VariableGroupId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int VariableGroupId
        {
            get
            {
                return this._variableGroupId;
            }
            set
            {
                if ((this._variableGroupId != value))
                {
					this.OnPropertyChanging("VariableGroupId");
                    this._variableGroupId = value;
					this.OnPropertyChanged("VariableGroupId");
                }
            }
        }

		#endregion Columns

        #region Children

        #endregion Children

        #region Metadata

        private static readonly Type _type = typeof(SubjectReportTemplateIntervalVariableGroup);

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
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId",true,null,typeof(int),false);
            public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId",true,null,typeof(int),false);
     
            #endregion
        }
        #endregion
	}
}
#pragma warning restore 1591
