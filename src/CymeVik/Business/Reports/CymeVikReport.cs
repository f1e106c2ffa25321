/*
 * Carries a rendered report as PDF document data, adding a description and the id of its report
 * template. The longer constructor sets the fields through the shorter one, then appends the given
 * script and style sheet URLs to the inherited lists.
 */
using System.Collections.Generic;
using CymeVik.Business.Pdf;

namespace CymeVik.Business.Reports
{
    public class CymeVikReport : PdfDocumentData
    {
        public string Description { get; set; }
        public int ReportTemplateId { get; set; }

        public CymeVikReport(int id, string name, string description, string body, string header, string footer,
            PageLayout layout, IEnumerable<string> scripts, IEnumerable<string> styleSheets) : this(id, name, description, body, header, footer, layout)
        {
            StyleSheetUrls.AddRange(styleSheets);
            ScriptUrls.AddRange(scripts);
        }

        public CymeVikReport(int id, string name, string description, string body, string header, string footer,
            PageLayout layout)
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
