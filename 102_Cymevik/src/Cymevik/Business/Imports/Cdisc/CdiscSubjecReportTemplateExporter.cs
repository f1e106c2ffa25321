/*
 * Writes a subject report template as a SubjectReportTemplateExt element directly under the
 * MetaDataVersion. The name and subject availability become attributes, and the editable template
 * text becomes a child element, the layout CdiscSubjectReportTemplateImporter reads; the OID
 * written here is not read on import.
 */
using System.Xml;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscSubjecReportTemplateExporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscSubjecReportTemplateExporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (1)

        public void CreateSubjectReportTemplateExt(SubjectReportTemplate template, XmlElement metaDataVersion)
        {
            XmlElement elm = CreateElement(metaDataVersion, "SubjectReportTemplateExt");

            SetAttribute(elm, "OID", GetOID(CdiscOIDType.SubjectReportTemplate, template.SubjectReportTemplateId));
            SetAttribute(elm, "Name", template.DisplayName);
            SetAttribute(elm, "AvailableToSubjects", template.AvailableToSubjects);

            CreateElement(elm, "Template", template.TemplateForEditing);
        }

        #endregion Methods
    }
}
