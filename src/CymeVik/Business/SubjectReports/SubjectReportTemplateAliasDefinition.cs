/*
 * Maps one row of the dbo.SubjectReportTemplateAliasDefinition table through LINQ to SQL
 * attributes. Each row pairs a report template id with a text alias and two optional ids. Each
 * property setter compares the new value with its storage field and raises OnPropertyChanging
 * before and OnPropertyChanged after the write only when they differ. The nested ClassMetadata
 * singleton describes the same five columns apart from the attributes, so a column change must be
 * made in both places.
 */
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.SubjectReports
{
	[Table(Name="dbo.SubjectReportTemplateAliasDefinition")]
	public class SubjectReportTemplateAliasDefinition : PersistenceBase
	{
		public class ClassMetadata
		{
			public static ClassMetadata Instance { get { return _instance; } }

			/// <summary>
			/// The second argument is true exactly for the columns the Column attributes mark NOT
			/// NULL, and the third carries a length only for the varchar(80) alias.
			/// </summary>
			public PropertyMetadata SubjectReportTemplateAliasDefinitionId = new PropertyMetadata("SubjectReportTemplateAliasDefinitionId", true, null, typeof(int));
			public PropertyMetadata SubjectReportTemplateId = new PropertyMetadata("SubjectReportTemplateId", true, null, typeof(int));
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int));
			public PropertyMetadata SystemVariableId = new PropertyMetadata("SystemVariableId", false, null, typeof(int));
			public PropertyMetadata VariableAlias = new PropertyMetadata("VariableAlias", true, 80, typeof(string));

			private ClassMetadata() { }
			/// <summary>
			/// Built once when the type initialises, and the private constructor keeps it the only
			/// instance.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		/// <summary>
		/// Returning this cached typeof rather than GetType() means a subclass instance would still
		/// report this entity type.
		/// </summary>
		private static readonly System.Type _type = typeof(SubjectReportTemplateAliasDefinition);
		public ClassMetadata Metadata	{ get { return ClassMetadata.Instance; }}
		
		public override System.Type GetEntityType()
		{   
			return _type;
		}

		[System.Diagnostics.DebuggerStepThrough]
		public SubjectReportTemplateAliasDefinition()
		{
		}

		private int _subjectReportTemplateAliasDefinitionId;
		/// <summary>
		/// LINQ to SQL assigns the identity on insert and writes it through Storage straight into
		/// the field, so no change notification fires for it.
		/// </summary>
		[Column(Name="SubjectReportTemplateAliasDefinitionId", Storage="_subjectReportTemplateAliasDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int SubjectReportTemplateAliasDefinitionId 
		{
			get { return _subjectReportTemplateAliasDefinitionId; }
			set	
			{
				if (_subjectReportTemplateAliasDefinitionId != value)
				{
					OnPropertyChanging("SubjectReportTemplateAliasDefinitionId");
					_subjectReportTemplateAliasDefinitionId = value;
					OnPropertyChanged("SubjectReportTemplateAliasDefinitionId");
				}
			}
		}

		private int _subjectReportTemplateId;
		[Column(Name="SubjectReportTemplateId", Storage="_subjectReportTemplateId", DbType="int NOT NULL", CanBeNull=false)]
		public int SubjectReportTemplateId 
		{
			get { return _subjectReportTemplateId; }
			set	
			{
				if (_subjectReportTemplateId != value)
				{
					OnPropertyChanging("SubjectReportTemplateId");
					_subjectReportTemplateId = value;
					OnPropertyChanged("SubjectReportTemplateId");
				}
			}
		}

		private int? _variableId;
		[Column(Name="VariableId", Storage="_variableId", DbType="int")]
		public int? VariableId 
		{
			get { return _variableId; }
			set	
			{
				// Lifted int? comparison: null against 5 counts as a change, while null against
				// null does not.
				if (_variableId != value)
				{
					OnPropertyChanging("VariableId");
					_variableId = value;
					OnPropertyChanged("VariableId");
				}
			}
		}

		private int? _systemVariableId;
		[Column(Name="SystemVariableId", Storage="_systemVariableId", DbType="int")]
		public int? SystemVariableId 
		{
			get { return _systemVariableId; }
			set	
			{
				if (_systemVariableId != value)
				{
					OnPropertyChanging("SystemVariableId");
					_systemVariableId = value;
					OnPropertyChanged("SystemVariableId");
				}
			}
		}

		private string _variableAlias;
		[Column(Name="VariableAlias", Storage="_variableAlias", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string VariableAlias 
		{
			get { return _variableAlias; }
			set	
			{
				// The value is normalised before the comparison, so the equality check runs
				// against the normalised form, not the raw input.
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (this._variableAlias != value)
				{
					OnPropertyChanging("VariableAlias");
					_variableAlias = value;
					OnPropertyChanged("VariableAlias");
				}
			}
		}

		/// <summary>
		/// Only the modified flag is cleared, and every property value stays as it is.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		public SubjectReportTemplateAliasDefinition Clone()
		{
			// Copies every instance field, those declared in PersistenceBase included, without
			// running a constructor.
			SubjectReportTemplateAliasDefinition clone = (SubjectReportTemplateAliasDefinition)this.MemberwiseClone();
			
			return clone;
		}
	}
}
