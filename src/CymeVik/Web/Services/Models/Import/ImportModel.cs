/*
 * Describes an import request: what to import and its scope, plus the page codes and email
 * templates to leave out. The nullable fields may be left unset.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.ImportExport;

namespace CymeVik.Web.Services.Models.Import
{
	public class ImportModel
	{
		public ImportType ImportType { get; set; }
		public bool? AnalyzeOnly { get; set; }
		public int CustomerId { get; set; }
		public int? ProjectId { get; set; }
		public int? PortalId { get; set; }
		public string FileId { get; set; }
		public IEnumerable<string> PageCodesToExclude { get; set; }
		public IEnumerable<EmailTemplateType> EmailTemplatesToExclude { get; set; }
	}
}
