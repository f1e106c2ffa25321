/*
 * Writes one subject report template into a CDISC metadata element as a SubjectReportTemplateExt
 * child, using the element, attribute and OID helpers inherited from CdiscBase on the document
 * given to the constructor.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using System.Xml;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscSubjecReportTemplateExporter : CdiscBase
    {
        public CdiscSubjecReportTemplateExporter(XmlDocument document) : base(document)
        {
        }

        public void CreateSubjectReportTemplateExt(SubjectReportTemplate template, XmlElement metaDataVersion)
        {
            var node  = CreateElement(metaDataVersion, ConstantsCdiscExt.SubjectReportTemplateExt);
            SetAttribute(node, "OID", GetOID(CdiscOIDType.SubjectReportTemplate, template.SubjectReportTemplateId));
            SetAttribute(node, "Name", template.DisplayName);
            SetAttribute(node, "AvailableToSubjects", template.AvailableToSubjects);
            // The editable template text goes into a child element rather than an attribute.
            CreateElement(node, "Template", template.TemplateForEditing);
        }
    }
}
