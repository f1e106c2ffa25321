namespace CymeVik.Business.Imports.Cdisc {
	/// <summary>
	/// Summary description for CdiscOIDType
	/// </summary>
	public enum CdiscOIDType {
		/// <summary>
		/// CodeList
		/// </summary>
		CodeList,

		/// <summary>
		/// Form
		/// </summary>
		Form,

		/// <summary>
		/// ItemGroup
		/// </summary>
		ItemGroup,

		/// <summary>
		/// Item
		/// </summary>
		Item,

		/// <summary>
		/// Location
		/// </summary>
		Location,

		/// <summary>
		/// MetaData
		/// </summary>
		MetaData,

		/// <summary>
		/// Study
		/// </summary>
		Study,

		/// <summary>
		/// StudyEvent
		/// </summary>
		StudyEvent,

		/// <summary>
		/// SubjectReportTemplate
		/// </summary>
		SubjectReportTemplate,

		/// <summary>
		/// User
		/// </summary>
		User
	}
}
