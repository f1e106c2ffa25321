/*
 * Builds a SubjectReportTemplate for the project the caller names from one
 * SubjectReportTemplateExt element. DisplayName comes from its Name attribute, AvailableToSubjects
 * defaults to false when absent, and the template text comes from its Template child. The
 * element's OID is ignored, so the template takes no id from the file.
 */
using System.Xml;
using CymeVik.Business.ProjectsNS.ReportTemplates;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscSubjectReportTemplateImporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscSubjectReportTemplateImporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (1)

        public SubjectReportTemplate CreateSubjectReportTemplate(int userId, int customerId, int projectId, XmlElement subjectReportTemplateExt)
        {
            return new SubjectReportTemplate(userId, customerId, projectId)
            {
                DisplayName = GetNodeAttributeString(subjectReportTemplateExt, "Name"),
                AvailableToSubjects = GetNodeAttributeBoolean(subjectReportTemplateExt, "AvailableToSubjects", false),
                TemplateForEditing = GetNodeTextString(subjectReportTemplateExt, "Template")
            };
        }

        #endregion Methods
    }
}
