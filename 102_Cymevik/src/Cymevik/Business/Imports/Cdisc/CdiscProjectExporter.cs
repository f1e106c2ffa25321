/*
 * Writes a project into an ODM document as a Study element with GlobalVariables and a
 * MetaDataVersion, and returns that MetaDataVersion so that exporters such as
 * CdiscIntervalExporter can append to it. Inside it goes a Protocol listing a StudyEventRef for
 * each interval row. After that comes a ProtocolExt carrying the project settings, the assigned
 * subject variables and the project-level expression, which CdiscProjectImporter reads back. The
 * Study and MetaDataVersion OIDs are built from ProjectId.Value, so a project whose id is null
 * makes CreateStudy throw InvalidOperationException.
 */
using System.Xml;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscProjectExporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscProjectExporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (3)

        public XmlElement CreateStudy(Project project, VariableGroupSetExpression projectVariableGroupSetExpression, XmlElement odm)
        {
            XmlElement studyElm = CreateElement(odm, "Study");
            SetAttribute(studyElm, "OID", GetOID(CdiscOIDType.Study, project.ProjectId.Value));
            XmlElement globalVariables = CreateElement(studyElm, "GlobalVariables");

            CreateElement(globalVariables, "StudyName", project.ProjectName);
            // StudyDescription is written empty and ProtocolName repeats the project name; of the
            // three, only StudyName is read back by CdiscProjectImporter.
            CreateElement(globalVariables, "StudyDescription", "");
            CreateElement(globalVariables, "ProtocolName", project.ProjectName);
            CreateElement(globalVariables, "BasicDefinitions");

            XmlElement metaDataVersion = CreateElement(studyElm, "MetaDataVersion");
            SetAttribute(metaDataVersion, "OID", GetOID(CdiscOIDType.MetaData, project.ProjectId.Value));
            SetAttribute(metaDataVersion, "Name", project.ProjectName);

            // Protocol is created before ProtocolExt, so they appear in that order under
            // MetaDataVersion; the importer finds ProtocolExt by element name, not by position.
            CreateProtocol(project, metaDataVersion);
            CreateProtocolExt(project, projectVariableGroupSetExpression, metaDataVersion);

            return metaDataVersion;
        }

        private void CreateProtocol(Project project, XmlElement metaDataVersion)
        {
            XmlElement protocol = CreateElement(metaDataVersion, "Protocol");
            CreateDescription(protocol, project.ProjectName);

            foreach (IntervalDataSet.IntervalRow intervalRow in project.Interval)
            {
                XmlElement studyEventRef = CreateElement(protocol, "StudyEventRef");
                SetAttribute(studyEventRef, "StudyEventOID", GetOID(CdiscOIDType.StudyEvent, intervalRow.IntervalId));
                // OrderNumber is the interval's TimeUnitsFromBaseline, so an interval at -7 orders
                // before one at 0, and negative order numbers are possible. A fixed interval is
                // Mandatory Yes and any other is No.
                SetAttribute(studyEventRef, "OrderNumber", intervalRow.TimeUnitsFromBaseline);
                SetAttribute(studyEventRef, "Mandatory", intervalRow.IsIntervalFixed ? "Yes" : "No");
            }
        }
        
        private void CreateProtocolExt(Project project, VariableGroupSetExpression projectVariableGroupSetExpression, XmlElement metaDataVersion)
        {
            XmlElement elm = CreateElement(metaDataVersion, "ProtocolExt");
            // Each project flag becomes an attribute that PopulateExtentions reads back under the
            // same name. A flag added here needs a matching read there, or its value is lost on
            // import.
            SetAttribute(elm, "IsReferenceIdExportAllowed", project.IsReferenceIdExportAllowed);
            SetAttribute(elm, "UseProjectSpecificId", project.UseProjectSpecificId);
            SetAttribute(elm, "IsProjectSpecificIdExportAllowed", project.IsProjectSpecificIdExportAllowed);
            SetAttribute(elm, "IsSubjectNameShown", project.IsSubjectNameShown);
            SetAttribute(elm, "IsSubjectNameExportAllowed", project.IsSubjectNameExportAllowed);
            SetAttribute(elm, "IsAdverseEventInfoShown", project.IsAdverseEventInfoShown);
            SetAttribute(elm, "UseChangeReason", project.UseChangeReason);
            SetAttribute(elm, "AllowDoubleDataEntry", project.AllowDoubleDataEntry);
            SetAttribute(elm, "UseElectronicSignatures", project.UseElectronicSignatures);
            SetAttribute(elm, "IsMedicationInfoShown", project.IsMedicationInfoShown);
            SetAttribute(elm, "UseRandomization", project.UseRandomization);
            SetAttribute(elm, "AreSubjectsScreened", project.AreSubjectsScreened);
            SetAttribute(elm, "AllowSubjectsToLogin", project.AllowSubjectsToLogin);
            SetAttribute(elm, "AllowSubjectsAccessToFormHistory", project.AllowSubjectsAccessToFormHistory);
            SetAttribute(elm, "AllowSubjectsToEditPastForms", project.AllowSubjectsToEditPastForms);
            SetAttribute(elm, "AllowSubjectsToTurnOffNotifications", project.AllowSubjectsToTurnOffNotifications);
            SetAttribute(elm, "NameForSubjectDataEntry", project.NameForSubjectDataEntry);
            SetAttribute(elm, "UseVersioning", project.UseVersioning);

            // The CSS, script and notification texts are child elements rather than attributes,
            // and the importer's XPath lookups depend on these exact element names.
            CreateElement(elm, "DataEntryCss", project.DataEntryCss);
            CreateElement(elm, "DataEntryScript", project.DataEntryScript);
            CreateElement(elm, "SubjectNotificationBody", project.SubjectNotificationEmailBody);
            CreateElement(elm, "SubjectNotificationFrom", project.SubjectNotificationEmailFrom);
            CreateElement(elm, "SubjectNotificationSubject", project.SubjectNotificationEmailSubject);
            CreateElement(elm, "SubjectNotificationTo", project.SubjectNotificationEmailTo);
            CreateElement(elm, "SubjectNotificationBody", project.SubjectNotificationEmailBody);
            CreateElement(elm, "SubjectNotificationFrom", project.SubjectNotificationEmailFrom);
            CreateElement(elm, "SubjectNotificationSubject", project.SubjectNotificationEmailSubject);
            CreateElement(elm, "SubjectNotificationTo", project.SubjectNotificationEmailTo);

            // Subject variables are exported by DataExportName, written both as text and as an
            // attribute, so no variable id is written. The importer resolves them by the attribute
            // against its own variables.
            foreach (SubjectVariableInProjectDataSet.SubjectVariableInProjectRow subjectVariableRow in project.SubjectVariableInProject)
            {
                var variable = VariableManager.SelectCurrentWithChildData(-1, subjectVariableRow.VariableId);
                XmlElement assignedUniversalVariable = CreateElement(elm, "AssignedUniversalVariable", variable.DataExportName);
                SetAttribute(assignedUniversalVariable, "DataExportName", variable.DataExportName);
            }
            // The expression pair is written only when the expression is non-null. On import,
            // CreatProjectVariableGroupSetExpression still builds a VariableExpression from
            // whatever text it finds.
            if (projectVariableGroupSetExpression.Expression != null)
            {
                CreateElement(elm, "Expression", projectVariableGroupSetExpression.Expression);
                CreateElement(elm, "UserDefinedFunctions", projectVariableGroupSetExpression.UserDefinedFunctions);
            }
        }

        #endregion Methods
    }
}
