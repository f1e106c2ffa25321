/*
 * Builds report document data from a template's id, name, description, header, body, footer and
 * page layout. The longer constructor first runs the shorter one, then appends the given script
 * and stylesheet URLs to the inherited lists.
 */
using System.Collections.Generic;
using CymeVik.Business.Pdf;

namespace CymeVik.Business.Reports
{
	public class CymeVikReport : PdfDocumentData
	{
		public string Description { get; set; }
		public int ReportTemplateId { get; set; }

		public CymeVikReport( int id, string name, string description, string body, string header, string footer,
						 PageLayout layout, IEnumerable<string> scripts, IEnumerable<string> styleSheets )
			: this( id, name, description, body, header, footer, layout )
		{
			StyleSheetUrls.AddRange( styleSheets );
			ScriptUrls.AddRange( scripts );
		}

		public CymeVikReport( int id, string name, string description, string body, string header, string footer,
						 PageLayout layout )
		{
			ReportTemplateId = id;
			Name = name;
			Description = description;
			Body = body;
			Footer = footer;
			Header = header;
			Layout = layout;
		}
	}
}
