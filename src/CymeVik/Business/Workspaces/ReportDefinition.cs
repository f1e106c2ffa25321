/*
 * Maps one report row to the database through LINQ to SQL, holding page layout, header and footer
 * settings, and the report template text. Assigning a different Template through its property
 * passes the text through a ReportExecutableTemplateProcessor into ExecutableTemplate. It also
 * re-reads the report codes from the template and makes the child ReportDefinitionCode set match
 * them. The children live in an EntitySet whose add and remove callbacks stamp each child's keys
 * and record removed, already-saved children in a deleted list; Reset clears that list. The same
 * entity also serves as its own PDF options, header and footer, with each interface member backed
 * by a stored column.
 */
#pragma warning disable 1591

namespace CymeVik.Business.Workspaces {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Data.Linq;
	using System.Data.Linq.Mapping;
	using System.Diagnostics;
	using System.Linq;
	using System.Xml.Serialization;
	using CymeVik.Business.Core;
	using CymeVik.Business.Reports;
	using CymeVik.Business.Workspaces.Reports;
	using CymeVik.Common.Core.Entities;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Data.Core;
	using CymeVik.Common.Core.Workspaces;
	using CymeVik.Business.Pdf;

	/// <summary>
	/// Every persisted column below carries a Column attribute whose Storage names a private field,
	/// so LINQ to SQL writes loaded values into those fields directly and the property setters,
	/// including the Template hook, run only for assignments made in code.
	/// </summary>
	[Table(Name="dbo.ReportDefinition")]
	public class ReportDefinition : PersistenceBase, IPublishableEntity, IDescriptiveEntity, IPdfOptions, IPdfHeader, IPdfFooter {

		/// <summary>
		/// Built on the first read and then cached in a static field, so every instance returns the
		/// same array.
		/// </summary>
		public static string[] StyleSheets
		{
			get
			{
				if (_styleSheets == null)
				{
					_styleSheets = new string[]
					{
						UrlUtils.CreateExternalUrl("~/_content/css/WorkspaceReports.css", null)
					};
				}

				return _styleSheets;
			}
		}
		/// <summary>
		/// Stays null until StyleSheets is first read.
		/// </summary>
		private static string[] _styleSheets;

		/// <summary>
		/// Exposes the same list object as the internal DeletedReportDefinitionCodeList.
		/// ReportDefinitionCodeList_OnRemove fills it, and Reset empties it.
		/// </summary>
		public IList<ReportDefinitionCode> DeletedReportDefinitionCodes
		{
			get { return _deletedReportDefinitionCodeList; }
		}
		private List<ReportDefinitionCode> _deletedReportDefinitionCodeList = new List<ReportDefinitionCode>();

		/// <summary>
		/// Satisfies the entity interfaces with the database identity, which stays 0 until the row
		/// has been inserted and the generated key assigned.
		/// </summary>
		public int EntityId
		{
			get { return ReportDefinitionId; }
		}

		/// <summary>
		/// Casts between the enum and the stored integer column. An integer with no matching enum
		/// member is returned as that raw value without any check.
		/// </summary>
		public HorizontalTextAlign FooterHorizontalTextAlignment
		{
			get{ return (HorizontalTextAlign)FooterHorizontalTextAlignmentId; }
			set{ FooterHorizontalTextAlignmentId = (int)value; }
		}

		/// <summary>
		/// Reading returns the header with template delimiters escaped for display. Writing stores
		/// the given text unchanged.
		/// </summary>
		public string HeaderTemplateForEditing
		{
			get { return PreProcessReportTemplateForEditingGet(HeaderTemplate); }
			set { HeaderTemplate = value; }
		}

		// This is for interface IPdfFooter
		public HorizontalTextAlign HorizontalTextAlignment
		{
			get { return FooterHorizontalTextAlignment; }
			set { FooterHorizontalTextAlignment = value; }
		}

		public string Name
		{
			get { return ReportDefinitionName; }
		}

		public PageOrientation PageOrientation
		{
			get{ return (PageOrientation)PageOrientationId; }
			set{ PageOrientationId = (int)value; }
		}

		public PageSize PageSize
		{
			get{ return (PageSize)PageSizeId; }
			set{ PageSizeId = (int)value; }
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the child EntitySet and its callbacks
		/// exist before anything else runs.
		/// </summary>
		public ReportDefinition(int workspaceId)
			: this()
		{
			// Writes the field directly, so no PropertyChanging or PropertyChanged events are
			// raised for the workspace id during construction.
			this._workspaceId = workspaceId;
			// Each cast picks the ApplyDefaults overload for one interface, so options, header and
			// footer defaults are applied separately, in that order.
			PdfDocument.ApplyDefaults((IPdfOptions)this);
			PdfDocument.ApplyDefaults((IPdfHeader)this);
			PdfDocument.ApplyDefaults((IPdfFooter)this);
		}

		public string ProjectName { get; set; }

		/// <summary>
		/// Uses two set differences under a comparer that matches codes by upper-cased Code only.
		/// For example, with stored codes ABC and DEF and a new template holding abc and GHI, DEF
		/// is removed, GHI is added, and the stored ABC entity is kept while the new abc object is
		/// discarded.
		/// </summary>
		public void SynchronizeReportDefinitionCodeList(List<ReportDefinitionCode> codesInNewTemplate)
		{
			/*
			 * NOTE: This method should be in SQL land.  It is here because LINQ is not providing the functionality we need for proving
			 * a list of things to insert AND a list of things to delete all at once. 
			 */

			// Get a list of what needs deleting and drop them.
			List<ReportDefinitionCode> codesToDelete = GetCodesToDelete(codesInNewTemplate);
			// Each removal goes through the EntitySet, so ReportDefinitionCodeList_OnRemove
			// records removed children that were already saved.
			RemoveReportDefinitionCodes(codesToDelete);

			// Get a list of things to add and insert them.
			List<ReportDefinitionCode> codesToAdd = GetCodesToAdd(codesInNewTemplate);
			// AddRange fires ReportDefinitionCodeList_OnAdd for every new code, which stamps this
			// report's id and workspace id on it.
			ReportDefinitionCodeList.AddRange(codesToAdd);
			
		}

		/// <summary>
		/// Takes a map of RedCode IDs to new names they should be, finds and replaces these in the template.
		/// </summary>
		/// <param name="outdatedCodes"></param>
		public void UpdateReportDefinitionCodes(IDictionary<int, string> outdatedCodes)
		{
			// The updater receives the current child codes along with the map of ids to new names,
			// and it uses them to rewrite the template text.
			var reportTemplateCodeUpdater = new CymeVik.Business.Workspaces.Reports.ReportTemplateCodeUpdater(ReportDefinitionCodeList, outdatedCodes);

			// Because the result is assigned through the Template property, any change to the text
			// also regenerates ExecutableTemplate and resynchronizes the code list.
			this.Template = reportTemplateCodeUpdater.ProcessTemplate(this.Template);
		}

		// Build an object that will give us a list of things to insert.
		private List<ReportDefinitionCode> GetCodesToAdd(List<ReportDefinitionCode> codesInNewTemplate)
		{
			// Enumerable.Except returns only distinct items, so a code that appears twice in the
			// new template is added once.
			var codesToAdd = codesInNewTemplate.Except(ReportDefinitionCodeList, new ReportDefinitionCodeIdAndCodeComparer()).ToList();
			return codesToAdd;
		}

		// Build an object that will give us a list of things to delete.
		private List<ReportDefinitionCode> GetCodesToDelete(List<ReportDefinitionCode> codesInNewTemplate)
		{
			// Computed before any add takes place, so the list compares the stored codes against
			// the incoming ones only.
			var codesToDelete = ReportDefinitionCodeList.Except(codesInNewTemplate, new ReportDefinitionCodeIdAndCodeComparer()).ToList();
			return codesToDelete;
		}

		/// <summary>
		/// Despite its name, this comparer ignores ids. Two codes are equal when their Code strings
		/// match after ToUpper, so "abc" and "ABC" count as one code.
		/// </summary>
		private sealed class ReportDefinitionCodeIdAndCodeComparer : IEqualityComparer<ReportDefinitionCode>
		{
			public bool Equals(ReportDefinitionCode first, ReportDefinitionCode second)
			{
				// Equals and GetHashCode apply the same upper-casing, which keeps equal items in
				// the same hash bucket for Except.
				return first.Code.ToUpper() == second.Code.ToUpper();
			}

			public int GetHashCode(ReportDefinitionCode obj)
			{
				return obj.Code.ToUpper().GetHashCode();
			}
		}

		/// <summary>
		/// Filled lazily by the WorkspaceEntityProvider property.
		/// </summary>
		WorkspaceEntityProvider _workspaceEntityProvider;

		string IPdfHeader.Height
		{
			get { return HeaderHeight; }
			set { HeaderHeight = value; }
		}

		string IPdfFooter.Height
		{
			get { return FooterHeight; }
			set { FooterHeight = value; }
		}

		string IPdfHeader.Html
		{
			// Header HTML handed to PDF output is the raw stored template, not the escaped editing
			// form.
			get { return HeaderTemplate; }
		}

		/// <summary>
		/// Mirrors HeaderTemplateForEditing: reads the escaped form and writes the raw value into
		/// HeaderTemplate.
		/// </summary>
		string IPdfHeader.HtmlTemplate
		{
			get { return PreProcessReportTemplateForEditingGet(HeaderTemplate); }
			set { HeaderTemplate = value; }
		}

		/// <summary>
		/// Created on first access from the WorkspaceId at that moment and reused afterwards. A
		/// later change to WorkspaceId does not reach an existing provider, and a memberwise Clone
		/// shares the same provider.
		/// </summary>
		public WorkspaceEntityProvider WorkspaceEntityProvider
		{
			get
			{
				// Template processing reads this property, so the first Template assignment is the
				// point at which the provider gets created.
				if (_workspaceEntityProvider == null)
				{
					_workspaceEntityProvider = new WorkspaceEntityProvider(this.WorkspaceId);
				}

				return _workspaceEntityProvider;
			}
		}

		/// <summary>
		/// Both ShowOnFirstPage implementations always report true and ignore assignments, so
		/// defaults or callers cannot turn them off.
		/// </summary>
		bool IPdfFooter.ShowOnFirstPage
		{
			get { return true; }
			set {}
		}

		bool IPdfHeader.ShowOnFirstPage
		{
			get { return true; }
			set {}
		}

		string IPdfFooter.Text
		{
			get { return FooterTemplate; }
			set { FooterTemplate = value; }
		}

		public CymeVik.Common.Core.Workspaces.WorkspaceEntityType Type
		{
			get { return WorkspaceEntityType.Report; }
		}

		/// <summary>
		/// Shared by HeaderTemplateForEditing and IPdfHeader.HtmlTemplate. Only the read path
		/// escapes, and the matching setters store whatever text they receive.
		/// </summary>
		static string PreProcessReportTemplateForEditingGet(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return "";
			}

			// Escapes template delimiters as HTML entities so an editor shows "<% x %>" as literal
			// text, for example "&lt;% x %&gt;". Null or empty input returns "".
			value = value.Replace("<%", "&lt;%");
			value = value.Replace("%>", "%&gt;");
			return value;
		}

		/// <summary>
		/// Regenerates only ExecutableTemplate and leaves the child code list as it is.
		/// </summary>
		internal void RecreateExecutableTemplate(SqlContext sqlContext)
		{
			var executableTemplateProcessor = new ReportExecutableTemplateProcessor(this.WorkspaceEntityProvider);

			ExecutableTemplate = executableTemplateProcessor.ProcessTemplate(Template, sqlContext);

		}

		/// <summary>
		/// The sqlContext is optional, and OnTemplateChanged always passes null. The executable
		/// template is built first, then the codes are read from the same Template and
		/// synchronized.
		/// </summary>
		internal void RecreateExecutableTemplateAndSynchronizedCodes(SqlContext sqlContext = null)
		{
			// Handle <% ... %> Executable Template
			var executableTemplateProcessor = new ReportExecutableTemplateProcessor(this.WorkspaceEntityProvider);

			ExecutableTemplate = executableTemplateProcessor.ProcessTemplate(Template, sqlContext);

			// Handle Report Codes
			var codeProcessor = new ReportTemplateCodeProcessor(WorkspaceEntityProvider);
			// The processor returns new code objects found in the template.
			// SynchronizeReportDefinitionCodeList keeps existing entities wherever the Code
			// matches.
			List<ReportDefinitionCode> codesInNewTemplate = codeProcessor.GetReportDefinitionCodes(Template, sqlContext);

			// This runs from inside the Template setter, so the child set changes as a side effect
			// of assigning Template.
			SynchronizeReportDefinitionCodeList(codesInNewTemplate);
		}

		/// <summary>
		/// Removing one item at a time through the EntitySet makes the remove callback fire for
		/// each code.
		/// </summary>
		void RemoveReportDefinitionCodes(List<ReportDefinitionCode> codes)
		{
			foreach (ReportDefinitionCode code in codes)
			{
				ReportDefinitionCodeList.Remove(code);
			}
		}

		#region Initialize

		/// <summary>
		/// Each new instance receives a fresh GlobalId, and loading a row overwrites it with the
		/// stored value.
		/// </summary>
		private Guid _globalId = Guid.NewGuid();
		/// <summary>
		/// Starting at DefaultRowVersion makes IsInsert report true until a real version is loaded
		/// or saved.
		/// </summary>
		private Binary _rowVersion = DefaultRowVersion;

		[DebuggerStepThrough]
		public ReportDefinition()
		{
			// The callbacks keep child keys and the deleted list in step with the collection.
			// CreateNewReportDefinitionCodeList builds an identical set for clones.
			this._reportDefinitionCodeList = new EntitySet<ReportDefinitionCode>(new Action<ReportDefinitionCode>(this.ReportDefinitionCodeList_OnAdd), new Action<ReportDefinitionCode>(this.ReportDefinitionCodeList_OnRemove));
		}

		#endregion

		#region Generated Code

		/// <summary>
		/// Returns a cached typeof result instead of calling GetType, so subclasses still report
		/// ReportDefinition.
		/// </summary>
		public override Type GetEntityType()
		{
			return _type;
		}

		static readonly Type _type = typeof(ReportDefinition);
	

		// Our class metadata
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// Singleton holder with one PropertyMetadata entry per mapped column, using the same
		/// column names as the Column attributes below.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			private ClassMetadata()
			{
			}

			public PropertyMetadata ReportDefinitionId = new PropertyMetadata("ReportDefinitionId", true, null, typeof (int), false);
			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof (int), false);
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof (int), false);
			public PropertyMetadata IsPublic = new PropertyMetadata("IsPublic", true, null, typeof (bool), false);
			public PropertyMetadata IsPublished = new PropertyMetadata("IsPublished", true, null, typeof (bool), false);
			public PropertyMetadata ReportDefinitionName = new PropertyMetadata("ReportDefinitionName", true, 80, typeof (string), false);
			public PropertyMetadata Description = new PropertyMetadata("Description", false, 500, typeof (string), false);
			public PropertyMetadata MarginBottom = new PropertyMetadata("MarginBottom", true, 20, typeof (string), false);
			public PropertyMetadata MarginLeft = new PropertyMetadata("MarginLeft", true, 20, typeof (string), false);
			public PropertyMetadata MarginRight = new PropertyMetadata("MarginRight", true, 20, typeof (string), false);
			public PropertyMetadata MarginTop = new PropertyMetadata("MarginTop", true, 20, typeof (string), false);
			public PropertyMetadata PageOrientationId = new PropertyMetadata("PageOrientationId", true, null, typeof (int), false);
			public PropertyMetadata PageSizeId = new PropertyMetadata("PageSizeId", true, null, typeof (int), false);
			public PropertyMetadata HeaderHeight = new PropertyMetadata("HeaderHeight", true, 20, typeof (string), false);
			public PropertyMetadata FooterHeight = new PropertyMetadata("FooterHeight", true, 20, typeof (string), false);
			public PropertyMetadata FooterHorizontalTextAlignmentId = new PropertyMetadata("FooterHorizontalTextAlignmentId", true, null, typeof (int), false);
			public PropertyMetadata HeaderTemplate = new PropertyMetadata("HeaderTemplate", false, 0, typeof (string), false);
			public PropertyMetadata Template = new PropertyMetadata("Template", true, 0, typeof (string), false);
			public PropertyMetadata ExecutableTemplate = new PropertyMetadata("ExecutableTemplate", true, 0, typeof (string), false);
			public PropertyMetadata FooterTemplate = new PropertyMetadata("FooterTemplate", false, 0, typeof (string), false);
			public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof (Guid), false);
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof (Binary), false);
		}

		#region Boiler Plate Code

		/// <summary>
		/// Treats a null version and the default version the same way, so an entity that was never
		/// saved and one reset by MarkAsNew both count as inserts.
		/// </summary>
		public bool IsInsert()
		{
			return _rowVersion == null || _rowVersion == DefaultRowVersion;
		}

		// Marks this entity as new. Used when deeply copying entities.
		public void MarkAsNew()
		{
			// Only the row versions are reset, here and in the children. ReportDefinitionId and
			// GlobalId keep their values.
			_rowVersion = DefaultRowVersion;

			// And mark all children as new
		foreach (var reportDefinitionCode in _reportDefinitionCodeList)
				{
					reportDefinitionCode.MarkAsNew();
				}
		}

		/// <summary>
		/// Clears only the change flag, the deleted-children list and each child's own state.
		/// Column values are left untouched.
		/// </summary>
		public void Reset()
		{
			IsModified = false;

			_deletedReportDefinitionCodeList.Clear();

		foreach (var reportDefinitionCode in _reportDefinitionCodeList)
				{
					reportDefinitionCode.Reset();
				}
		}

		/// <summary>
		/// MemberwiseClone copies references, so the clone shares this instance's strings and
		/// WorkspaceEntityProvider.
		/// </summary>
		public ReportDefinition Clone()
		{
			ReportDefinition clone = (ReportDefinition)this.MemberwiseClone();

			// A new list holding the same child objects, so later removals on either copy do not
			// show up in the other's list.
			clone._deletedReportDefinitionCodeList = new List<ReportDefinitionCode>(_deletedReportDefinitionCodeList);

			// Without this step the clone would share this instance's EntitySet, whose callbacks
			// are bound to the original.
			clone.CreateNewReportDefinitionCodeList();
			foreach (var item in this.ReportDefinitionCodeList)
			{
				// Adding through the clone's set fires its OnAdd, which stamps each cloned child
				// with the clone's id and workspace id.
				clone.ReportDefinitionCodeList.Add(item.Clone());
			}

			return clone;
		}

		#endregion

		private int _reportDefinitionId;
		private int _workspaceId;
		private global::System.Nullable<int> _projectId;
		private bool _isPublic;
		private bool _isPublished;
		private string _reportDefinitionName;
		private string _description;
		private string _marginBottom;
		private string _marginLeft;
		private string _marginRight;
		private string _marginTop;
		private int _pageOrientationId;
		private int _pageSizeId;
		private string _headerHeight;
		private string _footerHeight;
		private int _footerHorizontalTextAlignmentId;
		private string _headerTemplate;
		private string _template;
		private string _executableTemplate;
		private string _footerTemplate;

		/// <summary>
		/// Generated by the database as an identity and marked as the primary key. Its setter also
		/// pushes the value down to the children.
		/// </summary>
		[Column(Name="ReportDefinitionId", Storage="_reportDefinitionId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
		public int ReportDefinitionId
		{
			get
			{
				return this._reportDefinitionId;
			}
			set
			{
				if ((this._reportDefinitionId != value))
				{
					this.OnPropertyChanging("ReportDefinitionId");
					this._reportDefinitionId = value;

					// Runs between the changing and changed events, so after an insert assigns the
					// generated id, every child already carries it as its foreign key.
					UpdateChildrensPrimaryKey();

					this.OnPropertyChanged("ReportDefinitionId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="WorkspaceId", Storage="_workspaceId", DbType="int NOT NULL", CanBeNull=false)]
		public int WorkspaceId
		{
			get
			{
				return this._workspaceId;
			}
			set
			{
				if ((this._workspaceId != value))
				{
					this.OnPropertyChanging("WorkspaceId");
					this._workspaceId = value;
					this.OnPropertyChanged("WorkspaceId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ProjectId", Storage="_projectId", DbType="int")]
		public global::System.Nullable<int> ProjectId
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsPublic", Storage="_isPublic", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsPublic
		{
			get
			{
				return this._isPublic;
			}
			set
			{
				if ((this._isPublic != value))
				{
					this.OnPropertyChanging("IsPublic");
					this._isPublic = value;
					this.OnPropertyChanged("IsPublic");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="IsPublished", Storage="_isPublished", DbType="bit NOT NULL", CanBeNull=false)]
		public bool IsPublished
		{
			get
			{
				return this._isPublished;
			}
			set
			{
				if ((this._isPublished != value))
				{
					this.OnPropertyChanging("IsPublished");
					this._isPublished = value;
					this.OnPropertyChanged("IsPublished");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ReportDefinitionName", Storage="_reportDefinitionName", DbType="varchar(80) NOT NULL", CanBeNull=false)]
		public string ReportDefinitionName
		{
			get
			{
				return this._reportDefinitionName;
			}
			set
			{
				// The value is normalized by StringUtils.TrimAndNullOutEmptyString before the
				// comparison, so events fire only when the normalized value differs. The other
				// string setters in this class follow the same pattern.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._reportDefinitionName != value))
				{
					this.OnPropertyChanging("ReportDefinitionName");
					this._reportDefinitionName = value;
					this.OnPropertyChanged("ReportDefinitionName");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Description", Storage="_description", DbType="varchar(500)")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MarginBottom", Storage="_marginBottom", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MarginLeft", Storage="_marginLeft", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MarginRight", Storage="_marginRight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="MarginTop", Storage="_marginTop", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PageOrientationId", Storage="_pageOrientationId", DbType="int NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="PageSizeId", Storage="_pageSizeId", DbType="int NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="HeaderHeight", Storage="_headerHeight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="FooterHeight", Storage="_footerHeight", DbType="varchar(20) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="FooterHorizontalTextAlignmentId", Storage="_footerHorizontalTextAlignmentId", DbType="int NOT NULL", CanBeNull=false)]
		public int FooterHorizontalTextAlignmentId
		{
			get
			{
				return this._footerHorizontalTextAlignmentId;
			}
			set
			{
				if ((this._footerHorizontalTextAlignmentId != value))
				{
					this.OnPropertyChanging("FooterHorizontalTextAlignmentId");
					this._footerHorizontalTextAlignmentId = value;
					this.OnPropertyChanged("FooterHorizontalTextAlignmentId");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="HeaderTemplate", Storage="_headerTemplate", DbType="varchar(Max)")]
		public string HeaderTemplate
		{
			get
			{
				return this._headerTemplate;
			}
			set
			{
				// HeaderTemplate allows null in the database, unlike Template and
				// ExecutableTemplate.
				value = StringUtils.TrimAndNullOutEmptyString(value);

				if ((this._headerTemplate != value))
				{
					this.OnPropertyChanging("HeaderTemplate");
					this._headerTemplate = value;
					this.OnPropertyChanged("HeaderTemplate");
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="Template", Storage="_template", DbType="varchar(Max) NOT NULL", CanBeNull=false)]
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

					// Called after PropertyChanged, so listeners see the new template before
					// ExecutableTemplate and the code list are rebuilt.
					OnTemplateChanged();
				}
			}
		}

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="ExecutableTemplate", Storage="_executableTemplate", DbType="varchar(Max) NOT NULL", CanBeNull=false)]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="FooterTemplate", Storage="_footerTemplate", DbType="varchar(Max)")]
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

		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
		public Guid GlobalId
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
		
		/// <summary>
		/// LINQ to SQL uses this timestamp for optimistic concurrency and refreshes it after each
		/// write. IsInsert compares it against DefaultRowVersion.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		public Binary RowVersion
		{
			get
			{
				return this._rowVersion;
			}
			set
			{
				if ((this._rowVersion != value))
				{
					this.OnPropertyChanging("RowVersion");
					this._rowVersion = value;
					this.OnPropertyChanged("RowVersion");
				}
			}
		}

		/// <summary>
		/// Called whenever ReportDefinitionId changes, so children added while the id was still 0
		/// get the real value once it is known.
		/// </summary>
		void UpdateChildrensPrimaryKey()
		{
			foreach (var reportDefinitionCode in this.ReportDefinitionCodeList)
			{
				reportDefinitionCode.ReportDefinitionId = ReportDefinitionId;
			}
		}

		void CreateNewReportDefinitionCodeList()
		{
			this._reportDefinitionCodeList = new EntitySet<ReportDefinitionCode>(new Action<ReportDefinitionCode>(this.ReportDefinitionCodeList_OnAdd), new Action<ReportDefinitionCode>(this.ReportDefinitionCodeList_OnRemove));
		}

		[global::System.Data.Linq.Mapping.AssociationAttribute(Name="FK_ReportDefinitionCode_ReportDefinition", Storage="_reportDefinitionCodeList", ThisKey="ReportDefinitionId", OtherKey="ReportDefinitionId")]
		public EntitySet<ReportDefinitionCode> ReportDefinitionCodeList
		{
			get
			{
				return this._reportDefinitionCodeList;
			}
			set
			{
				// Assign fills the existing EntitySet instead of replacing it, so the add and
				// remove callbacks stay attached.
				this._reportDefinitionCodeList.Assign(value);
			}
		}
		private EntitySet<ReportDefinitionCode> _reportDefinitionCodeList;

		internal List<ReportDefinitionCode> DeletedReportDefinitionCodeList
		{
			get { return _deletedReportDefinitionCodeList; }
		}

		[DebuggerStepThrough()]
		private void ReportDefinitionCodeList_OnAdd(ReportDefinitionCode entity)
		{
			// A child added before this report is saved gets id 0 here and is corrected later by
			// UpdateChildrensPrimaryKey.
			entity.ReportDefinitionId = this._reportDefinitionId;
			OnReportDefinitionCodeAdded(entity);
		}
		
		[DebuggerStepThrough()]
		private void ReportDefinitionCodeList_OnRemove(ReportDefinitionCode entity)
		{
			// Only children that were already saved are recorded for deletion. A child that was
			// added and then removed before saving is simply dropped.
			if (!entity.IsInsert())
			{
				this._deletedReportDefinitionCodeList.Add(entity);
			}
		}

		#endregion
		
	
		/// <summary>
		/// Passes no SQL context, so template processing runs with a null sqlContext.
		/// </summary>
		void OnTemplateChanged()
		{
			RecreateExecutableTemplateAndSynchronizedCodes(null);
		}

		/// <summary>
		/// Holds no script entries.
		/// </summary>
		public static string[] Scripts = new string[]{
			
		};

		void OnReportDefinitionCodeAdded(ReportDefinitionCode entity)
		{
			// Copies the parent's current WorkspaceId. A later change to the parent does not
			// update children that were already added.
			entity.WorkspaceId = WorkspaceId;
		}
	}
}
#pragma warning restore 1591
