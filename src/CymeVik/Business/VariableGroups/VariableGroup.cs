/*
 * Maps one row of the dbo.VariableGroup table to an object for LINQ to SQL. Each column has a
 * private field, a property guarding it and a Column attribute that names the field as storage.
 * Every setter assigns only when the new value differs, and wraps that assignment between
 * OnPropertyChanging and OnPropertyChanged from PersistenceBase, so reassigning the current value
 * raises neither. The four string setters pass input through StringUtils before that comparison. A
 * nested singleton, ClassMetadata, carries one PropertyMetadata per column, while Reset, Clone and
 * IsInsert give callers state, copy and insert-or-update helpers.
 */
using System;
using System.Diagnostics;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.VariableGroups {
	/// <summary>
	/// LINQ to SQL takes the table name from this attribute, so it and each Column Name below must
	/// match the schema for queries and writes to reach the right table and columns.
	/// </summary>
	[Table( Name = "dbo.VariableGroup" )]
	public class VariableGroup : PersistenceBase {
		/// <summary>
		/// Every Column attribute names one of these fields as Storage, so LINQ to SQL writes the
		/// fields directly when it loads a row. Setter logic such as string normalization and
		/// change notification therefore does not run for loaded values.
		/// </summary>
		private int _variableGroupIdentity;
		private int _variableGroupId;
		private int _revision;
		private int _customerId;
		private int? _projectId;
		private string _variableGroupName;
		private bool _isPublished;
		private int _categoryId;
		private string _description;
		private int _layoutTemplateTypeId;
		private string _layout;
		private bool _isActive;
		private bool _isNameDisplayed;
		private bool _hasPageBreakBefore;
		private bool _isElectronicSignatureRequired;
		private bool _allowOtherProjectsToCopy;
		private bool _allowSubjectsToEnterData;
		private bool _allowDoubleDataEntry;
		private int _defaultAnswerWidth;
		private int _defaultPromptWidth;
		private int? _defaultLeftColumnWidth;
		private int? _defaultRightColumnWidth;
		private bool _displayRequiredFieldIndicators;
		private bool _displayVariableNumbers;
		private string _cssClass;
		/// <summary>
		/// Each new instance starts with a fresh Guid, including one LINQ to SQL creates before
		/// filling it from a row; a loaded row's GlobalId then replaces it through this storage
		/// field. Clone keeps the source's value because MemberwiseClone runs no field
		/// initializers.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		private int _lastUpdateUserId;
		private DateTime _lastUpdateDate;
		/// <summary>
		/// Static, so all instances share the one Type object that GetEntityType hands out.
		/// </summary>
		private static readonly Type _type = typeof( VariableGroup );

		/// <summary>
		/// Returns VariableGroup through the static field, so code holding a PersistenceBase
		/// reference can learn the concrete entity type; a subclass would still report
		/// VariableGroup unless it overrides this.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		/// <summary>
		/// Returns the one shared ClassMetadata, so every VariableGroup sees the same
		/// PropertyMetadata objects.
		/// </summary>
		public ClassMetadata Metadata
		{
			get
			{
				return ClassMetadata.Instance;
			}
		}
		/// <summary>
		/// Holds one PropertyMetadata per mapped column, built once when the singleton is created.
		/// </summary>
		public class ClassMetadata {

			public static ClassMetadata Instance
			{
				get
				{
					return _instance;
				}
			}

			/// <summary>
			/// The static initializer creates this before Instance is first read, so Instance does
			/// not return null.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();

			/// <summary>
			/// The second argument is true exactly for NOT NULL columns and false for the six
			/// nullable ones (ProjectId, Description, Layout, DefaultLeftColumnWidth,
			/// DefaultRightColumnWidth, CssClass). The third repeats the varchar length, for
			/// example 80 for varchar(80), and is null for non-string columns.
			/// </summary>
			public PropertyMetadata VariableGroupIdentity = new PropertyMetadata("VariableGroupIdentity", true, null, typeof(int), false);
			public PropertyMetadata VariableGroupId = new PropertyMetadata("VariableGroupId", true, null, typeof(int), false);
			public PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int), false);
			public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), false);
			public PropertyMetadata VariableGroupName = new PropertyMetadata("VariableGroupName", true, 80, typeof(string), false);
			public PropertyMetadata IsPublished = new PropertyMetadata("IsPublished", true, null, typeof(bool), false);
			public PropertyMetadata CategoryId = new PropertyMetadata("CategoryId", true, null, typeof(int), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof(string), false);
			public PropertyMetadata LayoutTemplateTypeId = new PropertyMetadata("LayoutTemplateTypeId", true, null, typeof(int), false);
			/// <summary>
			/// Layout is the one string entry whose length argument is 0; this matches its
			/// varchar(Max) column, which has no fixed size.
			/// </summary>
			public PropertyMetadata Layout = new PropertyMetadata("Layout", false, 0, typeof(string), false);
			public PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof(bool), false);
			public PropertyMetadata IsNameDisplayed = new PropertyMetadata("IsNameDisplayed", true, null, typeof(bool), false);
			public PropertyMetadata HasPageBreakBefore = new PropertyMetadata("HasPageBreakBefore", true, null, typeof(bool), false);
			public PropertyMetadata IsElectronicSignatureRequired = new PropertyMetadata("IsElectronicSignatureRequired", true, null, typeof(bool), false);
			public PropertyMetadata AllowOtherProjectsToCopy = new PropertyMetadata("AllowOtherProjectsToCopy", true, null, typeof(bool), false);
			public PropertyMetadata AllowSubjectsToEnterData = new PropertyMetadata("AllowSubjectsToEnterData", true, null, typeof(bool), false);
			public PropertyMetadata AllowDoubleDataEntry = new PropertyMetadata("AllowDoubleDataEntry", true, null, typeof(bool), false);
			public PropertyMetadata DefaultAnswerWidth = new PropertyMetadata("DefaultAnswerWidth", true, null, typeof(int), false);
			public PropertyMetadata DefaultPromptWidth = new PropertyMetadata("DefaultPromptWidth", true, null, typeof(int), false);
			public PropertyMetadata DefaultLeftColumnWidth = new PropertyMetadata("DefaultLeftColumnWidth", false, null, typeof(int), false);
			public PropertyMetadata DefaultRightColumnWidth = new PropertyMetadata("DefaultRightColumnWidth", false, null, typeof(int), false);
			public PropertyMetadata DisplayRequiredFieldIndicators =new PropertyMetadata("DisplayRequiredFieldIndicators", true, null, typeof(bool), false);
			public PropertyMetadata DisplayVariableNumbers = new PropertyMetadata("DisplayVariableNumbers", true, null, typeof(bool), false);
			public PropertyMetadata CssClass = new PropertyMetadata("CssClass", false, 80, typeof(string), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
			public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
			public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);

			/// <summary>
			/// Private, so the metadata is reached only through Instance. The PropertyMetadata
			/// fields above are public and assignable on that shared instance, so reassigning one
			/// changes what every VariableGroup's Metadata returns.
			/// </summary>
			private ClassMetadata() {
			}
		}

		/// <summary>
		/// Does nothing beyond the field initializers. A new entity therefore has zero ids, false
		/// flags, null strings and nullable ints, DateTime.MinValue as LastUpdateDate, and a fresh
		/// GlobalId. DebuggerStepThrough makes the debugger step over it.
		/// </summary>
		[DebuggerStepThrough]
		public VariableGroup()
		{
		}

		/// <summary>
		/// Clears only the IsModified flag inherited from PersistenceBase; field values stay as
		/// they are.
		/// </summary>
		public void Reset()
		{
			IsModified = false;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy. Every field declared here is a value type or an
		/// immutable string, so the copy shares no mutable data of this class, but any reference
		/// fields held by PersistenceBase point to the same objects in both. The copy keeps
		/// VariableGroupIdentity and GlobalId, so IsInsert gives it the same answer as the source.
		/// </summary>
		public VariableGroup Clone()
		{
			return (VariableGroup) MemberwiseClone();
		}

		/// <summary>
		/// True when EntityIdManager does not count VariableGroupIdentity as the id of a persisted
		/// entity. Because the key is database-generated, a new object keeps its initial identity
		/// until LINQ to SQL writes the generated value back after an insert.
		/// </summary>
		public bool IsInsert()
		{
			return !EntityIdManager.IsIdForPersistedEntity(VariableGroupIdentity);
		}
		
		/// <summary>
		/// IsDbGenerated keeps LINQ to SQL from sending this value on insert; after the insert the
		/// generated key is written back through the storage field.
		/// </summary>
		[Column( Name = "VariableGroupIdentity", Storage = "_variableGroupIdentity", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
		public int VariableGroupIdentity {
			get { return _variableGroupIdentity; }
			set {
				// Same-value assignments fall through, so no change events fire; every setter
				// below repeats this guard.
				if( _variableGroupIdentity != value ) {
					OnPropertyChanging("VariableGroupIdentity");
					_variableGroupIdentity = value;
					OnPropertyChanged("VariableGroupIdentity");
				}
			}
		}

		/// <summary>
		/// Not the primary key; a separate required int, and the number ToString shows.
		/// </summary>
		[Column( Name = "VariableGroupId", Storage = "_variableGroupId", DbType = "int NOT NULL", CanBeNull = false )]
		public int VariableGroupId {
			get { return _variableGroupId; }
			set {
				if( _variableGroupId != value ) {
					OnPropertyChanging("VariableGroupId");
					_variableGroupId = value;
					OnPropertyChanged("VariableGroupId");
				}
			}
		}

		/// <summary>
		/// Nothing in this class changes Revision, so code creating a new revision must set it.
		/// </summary>
		[Column( Name = "Revision", Storage = "_revision", DbType = "int NOT NULL", CanBeNull = false )]
		public int Revision {
			get { return _revision; }
			set {
				if( _revision != value ) {
					OnPropertyChanging("Revision");
					_revision = value;
					OnPropertyChanged("Revision");
				}
			}
		}

		[Column( Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false )]
		public int CustomerId {
			get { return _customerId; }
			set {
				if( _customerId != value ) {
					OnPropertyChanging("CustomerId");
					_customerId = value;
					OnPropertyChanged("CustomerId");
				}
			}
		}

		/// <summary>
		/// Nullable column. The int? comparison treats two nulls as equal, so setting null over
		/// null raises nothing, while null over 5 or 5 over null raises both events.
		/// </summary>
		[Column( Name = "ProjectId", Storage = "_projectId", DbType = "int" )]
		public int? ProjectId {
			get { return _projectId; }
			set {
				if( _projectId != value ) {
					OnPropertyChanging("ProjectId");
					_projectId = value;
					OnPropertyChanged("ProjectId");
				}
			}
		}

		[Column( Name = "VariableGroupName", Storage = "_variableGroupName", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
		public string VariableGroupName {
			get { return _variableGroupName; }
			set {
				// Normalizing before the comparison means the change check and the stored field
				// both use the normalized form. Whether two inputs count as equal depends on what
				// StringUtils.TrimAndNullOutEmptyString returns for them.
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if( _variableGroupName != value ) {
					OnPropertyChanging("VariableGroupName");
					_variableGroupName = value;
					OnPropertyChanged("VariableGroupName");
				}
			}
		}

		[Column( Name = "IsPublished", Storage = "_isPublished", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsPublished {
			get { return _isPublished; }
			set {
				if( _isPublished != value ) {
					OnPropertyChanging("IsPublished");
					_isPublished = value;
					OnPropertyChanged("IsPublished");
				}
			}
		}

		[Column( Name = "CategoryId", Storage = "_categoryId", DbType = "int NOT NULL", CanBeNull = false )]
		public int CategoryId {
			get { return _categoryId; }
			set {
				if( _categoryId != value ) {
					OnPropertyChanging("CategoryId");
					_categoryId = value;
					OnPropertyChanged("CategoryId");
				}
			}
		}

		/// <summary>
		/// Optional column up to 500 characters, normalized the same way as VariableGroupName.
		/// </summary>
		[Column( Name = "Description", Storage = "_description", DbType = "varchar(500)")]
		public string Description {
			get { return _description; }
			set {
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if( _description != value ) {
					OnPropertyChanging("Description");
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		[Column( Name = "LayoutTemplateTypeId", Storage = "_layoutTemplateTypeId", DbType = "int NOT NULL", CanBeNull = false )]
		public int LayoutTemplateTypeId {
			get { return _layoutTemplateTypeId; }
			set {
				if( _layoutTemplateTypeId != value ) {
					OnPropertyChanging("LayoutTemplateTypeId");
					_layoutTemplateTypeId = value;
					OnPropertyChanged("LayoutTemplateTypeId");
				}
			}
		}

		/// <summary>
		/// The varchar(Max) column holds the layout text with no fixed limit; it is normalized
		/// before comparing, like the other strings.
		/// </summary>
		[Column( Name = "Layout", Storage = "_layout", DbType = "varchar(Max)")]
		public string Layout {
			get { return _layout; }
			set {
				value = StringUtils.TrimAndNullOutEmptyString(value);
				if (_layout != value) {
					OnPropertyChanging("Layout");
					_layout = value;
					OnPropertyChanged("Layout");
				}
			}
		}

		[Column( Name = "IsActive", Storage = "_isActive", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsActive {
			get { return _isActive; }
			set {
				if( _isActive != value ) {
					OnPropertyChanging("IsActive");
					_isActive = value;
					OnPropertyChanged("IsActive");
				}
			}
		}

		[Column( Name = "IsNameDisplayed", Storage = "_isNameDisplayed", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsNameDisplayed {
			get { return _isNameDisplayed; }
			set {
				if( _isNameDisplayed != value ) {
					OnPropertyChanging("IsNameDisplayed");
					_isNameDisplayed = value;
					OnPropertyChanged("IsNameDisplayed");
				}
			}
		}

		[Column( Name = "HasPageBreakBefore", Storage = "_hasPageBreakBefore", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool HasPageBreakBefore {
			get { return _hasPageBreakBefore; }
			set {
				if( _hasPageBreakBefore != value ) {
					OnPropertyChanging("HasPageBreakBefore");
					_hasPageBreakBefore = value;
					OnPropertyChanged("HasPageBreakBefore");
				}
			}
		}

		[Column( Name = "IsElectronicSignatureRequired", Storage = "_isElectronicSignatureRequired", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool IsElectronicSignatureRequired {
			get { return _isElectronicSignatureRequired; }
			set {
				if( _isElectronicSignatureRequired != value ) {
					OnPropertyChanging("IsElectronicSignatureRequired");
					_isElectronicSignatureRequired = value;
					OnPropertyChanged("IsElectronicSignatureRequired");
				}
			}
		}

		[Column( Name = "AllowOtherProjectsToCopy", Storage = "_allowOtherProjectsToCopy", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool AllowOtherProjectsToCopy {
			get { return _allowOtherProjectsToCopy; }
			set {
				if( _allowOtherProjectsToCopy != value ) {
					OnPropertyChanging("AllowOtherProjectsToCopy");
					_allowOtherProjectsToCopy = value;
					OnPropertyChanged("AllowOtherProjectsToCopy");
				}
			}
		}

		[Column( Name = "AllowSubjectsToEnterData", Storage = "_allowSubjectsToEnterData", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool AllowSubjectsToEnterData {
			get { return _allowSubjectsToEnterData; }
			set {
				if( _allowSubjectsToEnterData != value ) {
					OnPropertyChanging("AllowSubjectsToEnterData");
					_allowSubjectsToEnterData = value;
					OnPropertyChanged("AllowSubjectsToEnterData");
				}
			}
		}

		[Column( Name = "AllowDoubleDataEntry", Storage = "_allowDoubleDataEntry", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool AllowDoubleDataEntry {
			get { return _allowDoubleDataEntry; }
			set {
				if( _allowDoubleDataEntry != value ) {
					OnPropertyChanging("AllowDoubleDataEntry");
					_allowDoubleDataEntry = value;
					OnPropertyChanged("AllowDoubleDataEntry");
				}
			}
		}

		/// <summary>
		/// Required widths; no range check here, so zero or negative values reach the database
		/// unchanged.
		/// </summary>
		[Column( Name = "DefaultAnswerWidth", Storage = "_defaultAnswerWidth", DbType = "int NOT NULL", CanBeNull = false )]
		public int DefaultAnswerWidth {
			get { return _defaultAnswerWidth; }
			set {
				if( _defaultAnswerWidth != value ) {
					OnPropertyChanging("DefaultAnswerWidth");
					_defaultAnswerWidth = value;
					OnPropertyChanged("DefaultAnswerWidth");
				}
			}
		}

		[Column( Name = "DefaultPromptWidth", Storage = "_defaultPromptWidth", DbType = "int NOT NULL", CanBeNull = false )]
		public int DefaultPromptWidth {
			get { return _defaultPromptWidth; }
			set {
				if( _defaultPromptWidth != value ) {
					OnPropertyChanging("DefaultPromptWidth");
					_defaultPromptWidth = value;
					OnPropertyChanged("DefaultPromptWidth");
				}
			}
		}

		/// <summary>
		/// Optional widths: null stays distinct from 0 and is stored as a database NULL.
		/// </summary>
		[Column( Name = "DefaultLeftColumnWidth", Storage = "_defaultLeftColumnWidth", DbType = "int" )]
		public int? DefaultLeftColumnWidth {
			get { return _defaultLeftColumnWidth; }
			set {
				if( _defaultLeftColumnWidth != value ) {
					OnPropertyChanging("DefaultLeftColumnWidth");
					_defaultLeftColumnWidth = value;
					OnPropertyChanged("DefaultLeftColumnWidth");
				}
			}
		}

		[Column( Name = "DefaultRightColumnWidth", Storage = "_defaultRightColumnWidth", DbType = "int" )]
		public int? DefaultRightColumnWidth {
			get { return _defaultRightColumnWidth; }
			set {
				if( _defaultRightColumnWidth != value ) {
					OnPropertyChanging("DefaultRightColumnWidth");
					_defaultRightColumnWidth = value;
					OnPropertyChanged("DefaultRightColumnWidth");
				}
			}
		}

		[Column( Name = "DisplayRequiredFieldIndicators", Storage = "_displayRequiredFieldIndicators", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool DisplayRequiredFieldIndicators {
			get { return _displayRequiredFieldIndicators; }
			set {
				if( _displayRequiredFieldIndicators != value ) {
					OnPropertyChanging("DisplayRequiredFieldIndicators");
					_displayRequiredFieldIndicators = value;
					OnPropertyChanged("DisplayRequiredFieldIndicators");
				}
			}
		}

		[Column( Name = "DisplayVariableNumbers", Storage = "_displayVariableNumbers", DbType = "bit NOT NULL", CanBeNull = false )]
		public bool DisplayVariableNumbers {
			get { return _displayVariableNumbers; }
			set {
				if( _displayVariableNumbers != value ) {
					OnPropertyChanging("DisplayVariableNumbers");
					_displayVariableNumbers = value;
					OnPropertyChanged("DisplayVariableNumbers");
				}
			}
		}

		/// <summary>
		/// Optional, varchar(80) like the name, and normalized before comparing.
		/// </summary>
		[Column( Name = "CssClass", Storage = "_cssClass", DbType = "varchar(80)" )]
		public string CssClass {
			get { return _cssClass; }
			set {
				value = StringUtils.TrimAndNullOutEmptyString( value );
				if( _cssClass != value ) {
					OnPropertyChanging("CssClass");
					_cssClass = value;
					OnPropertyChanged("CssClass");
				}
			}
		}

		/// <summary>
		/// A new object already holds a generated value from the field initializer, so this setter
		/// matters only when that value must be overwritten.
		/// </summary>
		[Column( Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false )]
		public Guid GlobalId {
			get { return _globalId; }
			set {
				if( _globalId != value ) {
					OnPropertyChanging("GlobalId");
					_globalId = value;
					OnPropertyChanged("GlobalId");
				}
			}
		}

		/// <summary>
		/// Nothing in this class fills in the audit fields; callers set them before saving.
		/// </summary>
		[Column( Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false )]
		public int LastUpdateUserId {
			get { return _lastUpdateUserId; }
			set {
				if( _lastUpdateUserId != value ) {
					OnPropertyChanging("LastUpdateUserId");
					_lastUpdateUserId = value;
					OnPropertyChanged("LastUpdateUserId");
				}
			}
		}

		/// <summary>
		/// Must be set before a save, since its default DateTime.MinValue lies before the earliest
		/// value a SQL Server datetime column accepts.
		/// </summary>
		[Column( Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false )]
		public DateTime LastUpdateDate {
			get { return _lastUpdateDate; }
			set {
				if( _lastUpdateDate != value ) {
					OnPropertyChanging("LastUpdateDate");
					_lastUpdateDate = value;
					OnPropertyChanged("LastUpdateDate");
				}
			}
		}

	    /// <summary>
	    /// With VariableGroupId 12 and name "Vitals" this gives "12 - Vitals"; string.Format
	    /// renders a null name as empty, giving "12 - ".
	    /// </summary>
	    public override string ToString()
	    {
	        return string.Format("{0} - {1}", VariableGroupId, VariableGroupName);
	    }
	}
}
