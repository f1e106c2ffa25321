namespace CymeVik.Business.ImportExport {
	/// <summary>
	/// Import options for project data that has not been previously transformed into data tables that can be imported as usual.
	/// i.e.  Medications
	/// </summary>
	public class ProjectRawImportOptions : ImportOptions {
		public ProjectRawImportOptions(int userId, int customerId) : base(userId, customerId) {}
	}

	public class SubjectDataImportOptions : ImportOptions {
		public SubjectDataImportOptions(int userId, int customerId) : base(userId, customerId) {}
	}

	public class VariableGroupImportOptions : ImportOptions {
		/// <summary>
		/// If true, then the VariableGroup will allow double data entry regardless of its current setting.
		/// If false, then we use the setting stored in the VariableGroup.
		/// </summary>
		public bool? AllowDoubleDataEntryOverride { get; private set; }

		/// <summary>
		/// If true, use the Category specified in the import options,
		/// If false, then we use the category or what is specified in the import documents.
		/// </summary>
		public CymeVik.Common.Core.Enums.VariableGroupCategory? CategoryOverride { get; private set; }

		/// <summary>
		/// To the project being imported for.  Null if this is not a project import.  (Custom Import Objects).
		/// </summary>
		public int? ProjectId { get; private set; }

		/// <summary>
		/// If this is a project import, specify whether the project uses versioning. 
		/// </summary>
		public bool? ProjectUsesVersioning { get; set; }

		public VariableGroupImportOptions(
			ImportOptions options,
			int? projectId,
			bool? projectUsesVersioning
		) : base(options) {
			this.ProjectId = projectId;
			this.ProjectUsesVersioning = projectUsesVersioning;
		}

		/// <summary>
		/// Use this constructor for empty or custom subject imports when versioning is relevant.
		/// </summary>
		public VariableGroupImportOptions(int userId, int customerId, int? projectId,
																			bool allowDoubleDataEntryOverride,
																			bool? projectUsesVersioning, CymeVik.Common.Core.Enums.VariableGroupCategory? categoryOverride)
			: base(userId, customerId)
		{
			this.ProjectId = projectId;
			this.AllowDoubleDataEntryOverride = allowDoubleDataEntryOverride;
			this.CategoryOverride = categoryOverride;
			this.ProjectUsesVersioning = projectUsesVersioning;
		}
	}
}
