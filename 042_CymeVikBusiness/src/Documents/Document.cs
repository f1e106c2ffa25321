/*
 * Maps one row of dbo.Document to a LINQ to SQL entity and keeps each column in the private field
 * named by its Column attribute's Storage. Every setter compares the new value with the stored one
 * and calls OnPropertyChanging and OnPropertyChanged around the assignment only when they differ.
 * ClassMetadata is one shared instance describing each property. GetEntityType lets code that
 * holds a PersistenceBase, such as DeleteEntityList, find the table for this type.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.Documents
{
	[System.Data.Linq.Mapping.Table(Name="dbo.Document")]	
	public class Document : PersistenceBase 
	{
		/// <summary>
		/// Cached so GetEntityType returns Document without calling GetType on the instance; a
		/// subclass would still report Document.
		/// </summary>
		private static readonly Type _type = typeof(Document);

		private int _documentId;
		private int? _fileDefinitionId;
		private int? _encounterId;
		private int? _projectProjectId;
		private int? _projectSubjectProjectId;
		private int? _projectSubjectSubjectId;
		private int? _subjectSubjectId;
		private int? _variableId;
		private string _fileName;
		private byte[] _contents;
		
		#region Metadata
		/// <summary>
		/// Every Document returns the same ClassMetadata.Instance.
		/// </summary>
		public ClassMetadata Metadata 
		{ 
			get  { return ClassMetadata.Instance; }
		}

		public override System.Type GetEntityType()
		{
			return _type;
		}
		
		#region Property Metadata Class
		/// <summary>
		/// Each PropertyMetadata names a property and its type. The boolean is true for exactly the
		/// NOT NULL columns (DocumentId, FileName and Contents), and the 80 matches FileName's
		/// varchar(80).
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{ 
				get { return _instance; }
			}
			
			public PropertyMetadata DocumentId = new PropertyMetadata("DocumentId", true, null, typeof(int)); 
			public PropertyMetadata FileDefinitionId = new PropertyMetadata("FileDefinitionId", false, null, typeof(int)); 
			public PropertyMetadata EncounterId = new PropertyMetadata("EncounterId", false, null, typeof(int)); 
			public PropertyMetadata ProjectProjectId = new PropertyMetadata("ProjectProjectId", false, null, typeof(int)); 
			public PropertyMetadata ProjectSubjectProjectId = new PropertyMetadata("ProjectSubjectProjectId", false, null, typeof(int)); 
			public PropertyMetadata ProjectSubjectSubjectId = new PropertyMetadata("ProjectSubjectSubjectId", false, null, typeof(int)); 
			public PropertyMetadata SubjectSubjectId = new PropertyMetadata("SubjectSubjectId", false, null, typeof(int)); 
			public PropertyMetadata VariableId = new PropertyMetadata("VariableId", false, null, typeof(int)); 
			public PropertyMetadata FileName = new PropertyMetadata("FileName", true, 80, typeof(string)); 
			public PropertyMetadata Contents = new PropertyMetadata("Contents", true, null, typeof(byte[])); 
			
			private ClassMetadata()
			{
				
			}
			
			/// <summary>
			/// Created once when the class is initialised; the private constructor keeps it the
			/// only instance.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}
		#endregion
		#endregion

		#region Clone and Reset Methods
		[System.Diagnostics.DebuggerStepThrough]
		public Document() 
		{ 
		} 
		
		/// <summary>
		/// Clears only IsModified and leaves every field value as it is.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}
		
		/// <summary>
		/// MemberwiseClone makes a shallow copy, so Contents still refers to the same byte array
		/// and editing its bytes affects both objects.
		/// </summary>
		public Document Clone()
		{
			Document theClone = (Document)this.MemberwiseClone();
			return theClone;
		}
		#endregion
		#region Property Accessors
	
		/// <summary>
		/// The database generates this identity column, so a new Document gets its value filled in
		/// on insert instead of from callers.
		/// </summary>
		[System.Data.Linq.Mapping.Column(Name="DocumentId", Storage="_documentId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int DocumentId
		{
			get { return _documentId; }
			set
			{
				if (_documentId != value)
				{
					OnPropertyChanging("DocumentId");
					_documentId = value;
					UpdateChildrensPrimaryKey();
					OnPropertyChanged("DocumentId");
				}
			}
		}

		/// <summary>
		/// Nullable comparison: null to null raises no events, while null to 5 or 5 to null does.
		/// The other int? columns work the same way.
		/// </summary>
		[System.Data.Linq.Mapping.Column(Name="FileDefinitionId", Storage="_fileDefinitionId", DbType="int")]
		public int? FileDefinitionId
		{
			get { return _fileDefinitionId; }
			set
			{
				if (_fileDefinitionId != value)
				{
					OnPropertyChanging("FileDefinitionId");
					_fileDefinitionId = value;
					OnPropertyChanged("FileDefinitionId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="EncounterId", Storage="_encounterId", DbType="int")]
		public int? EncounterId
		{
			get { return _encounterId; }
			set
			{
				if (_encounterId != value)
				{
					OnPropertyChanging("EncounterId");
					_encounterId = value;
					OnPropertyChanged("EncounterId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="ProjectProjectId", Storage="_projectProjectId", DbType="int")]
		public int? ProjectProjectId
		{
			get { return _projectProjectId; }
			set
			{
				if (_projectProjectId != value)
				{
					OnPropertyChanging("ProjectProjectId");
					_projectProjectId = value;
					OnPropertyChanged("ProjectProjectId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="ProjectSubjectProjectId", Storage="_projectSubjectProjectId", DbType="int")]
		public int? ProjectSubjectProjectId
		{
			get { return _projectSubjectProjectId; }
			set
			{
				if (_projectSubjectProjectId != value)
				{
					OnPropertyChanging("ProjectSubjectProjectId");
					_projectSubjectProjectId = value;
					OnPropertyChanged("ProjectSubjectProjectId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="ProjectSubjectSubjectId", Storage="_projectSubjectSubjectId", DbType="int")]
		public int? ProjectSubjectSubjectId
		{
			get { return _projectSubjectSubjectId; }
			set
			{
				if (_projectSubjectSubjectId != value)
				{
					OnPropertyChanging("ProjectSubjectSubjectId");
					_projectSubjectSubjectId = value;
					OnPropertyChanged("ProjectSubjectSubjectId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="SubjectSubjectId", Storage="_subjectSubjectId", DbType="int")]
		public int? SubjectSubjectId
		{
			get { return _subjectSubjectId; }
			set
			{
				if (_subjectSubjectId != value)
				{
					OnPropertyChanging("SubjectSubjectId");
					_subjectSubjectId = value;
					OnPropertyChanged("SubjectSubjectId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="VariableId", Storage="_variableId", DbType="int")]
		public int? VariableId
		{
			get { return _variableId; }
			set
			{
				if (_variableId != value)
				{
					OnPropertyChanging("VariableId");
					_variableId = value;
					OnPropertyChanged("VariableId");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="FileName", Storage="_fileName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string FileName
		{
			get { return _fileName; }
			set
			{
				// The value is normalized by StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so events fire only when the normalized value differs from the
				// stored one.
				value = CymeVik.Common.Core.Utils.StringUtils.TrimAndNullOutEmptyString(value);
				if (_fileName != value)
				{
					OnPropertyChanging("FileName");
					_fileName = value;
					OnPropertyChanged("FileName");
				}
			}
		}

		[System.Data.Linq.Mapping.Column(Name="Contents", Storage="_contents", DbType="image NOT NULL", CanBeNull=false)]
		public byte[] Contents
		{
			get { return _contents; }
			set
			{
				// != on byte[] compares references. A new array with identical bytes raises change
				// events, while editing the current array in place raises none and goes unnoticed
				// by this setter.
				if (_contents != value)
				{
					OnPropertyChanging("Contents");
					_contents = value;
					OnPropertyChanged("Contents");
				}
			}
		}

		private void UpdateChildrensPrimaryKey()
		{
		}

		#endregion
    } // end of Document
} // end of namespace
