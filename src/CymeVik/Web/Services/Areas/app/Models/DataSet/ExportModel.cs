/*
 * Carries the options, filter choices and preview rows of a dataset export form, with the filter
 * id kept as a string and read back as a nullable int.
 */
namespace CymeVik.Web.Services.Areas.app.Models.DataSet {
	using System.Collections.Generic;

	using CymeVik.Common.Core;
	using CymeVik.Web.App._mvc.Models;
	using CymeVik.Web.UI.Core.Mvc.Model;
	using CymeVik.Web.Services.Areas.app.Models.Entities;

	public class ExportModel : FormModelBase {

		#region Accessors

		public string Command { get; set; }

		public bool CanCollapse { get; set; }

		public bool Collapse { get; set; }

		public int DataSetId { get; set; }

		public string DataSetName { get; set; }

		public string FileDownloadToken { get; set; }

		public string FilterId { get; set; }

		/// <summary>
		/// Passes FilterId through TypeConvert.ChangeType on every read, so the value always
		/// follows the current string and is never stored.
		/// </summary>
		public int? FilterIdInt => TypeConvert.ChangeType<int?>(FilterId);

		public IEnumerable<EntityModel> Filters { get; set; }

		public int MaxRows { get; set; }

		/// <summary>
		/// Holds preview rows as nested string lists, and MaxRows caps how many of them are shown.
		/// </summary>
		public List<List<string>> PreviewData { get; set; }

		public int ProjectId { get; set; }

		public ProjectValue ProjectValue { get; set; }

		public bool SeparateCodeAndData { get; set; }

		public bool ShowCategoricalValue { get; set; }

		public bool UseCode { get; set; }

		public bool ValidatedDataOnly { get; set; }

		public bool ZipFile { get; set; }

		public string ZipPassword { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Starts MaxRows at 10, and any value set later by a caller or by model binding replaces
		/// it.
		/// </summary>
		public ExportModel() {
			MaxRows = 10;
		}

		#endregion

	}
}
