/*
 * Writes the project-level part of the export: a Study element with its OID and global variables,
 * and under it the MetaDataVersion that holds the Protocol and a ProtocolExt of project settings.
 * CreateStudy returns the MetaDataVersion element, not Study, and the caller hangs the interval,
 * form and report-template definitions there. The Study, MetaDataVersion and StudyEventRef OIDs
 * come from GetOID with the project and interval ids, and they match the OIDs CdiscExporter and
 * CdiscIntervalExporter build.
 */
using CymeVik.Business.ProjectsNS;
using System.Xml;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Batch;
using CymeVik.Business.Variables;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscProjectExporter : CdiscBase
    {
        public CdiscProjectExporter(XmlDocument document)
            : base (document)
        {
        }

        public XmlElement CreateStudy(Project project, EmailTemplate welcomeTemplate, EmailTemplate notificationTemplate, VariableGroupSetExpression projectVariableGroupSetExpression, XmlElement odm)
        {
            XmlElement studyElement = CreateElement(odm, "Study");
            // Each Location's MetaDataVersionRef references this same Study.<ProjectId> OID.
            SetAttribute(studyElement, "OID", GetOID(CdiscOIDType.Study, (int)project.ProjectId));

            XmlElement globalVariables = CreateElement(studyElement, "GlobalVariables");
            CreateElement(globalVariables, "StudyName", project.ProjectName);
            // StudyDescription and BasicDefinitions are written empty, and ProtocolName repeats
            // the project name.
            CreateElement(globalVariables, "StudyDescription", "");
            CreateElement(globalVariables, "ProtocolName", project.ProjectName);
            CreateElement(globalVariables, "BasicDefinitions");
            
            // /ODM/Study/MetaDataVersion 
            XmlElement metaDataVersionElement = CreateElement(studyElement, "MetaDataVersion");
            SetAttribute(metaDataVersionElement, "OID", GetOID(CdiscOIDType.MetaData, (int)project.ProjectId));
            SetAttribute(metaDataVersionElement, "Name", project.ProjectName);

            CreateProtocol(project, metaDataVersionElement);

            CreateProtocolExt(project, welcomeTemplate, notificationTemplate, projectVariableGroupSetExpression, metaDataVersionElement);

            return metaDataVersionElement;
        }

        private void CreateProtocol(Project project, XmlElement metaDataVersion)
        {
            XmlElement protocol = CreateElement(metaDataVersion, "Protocol");
            CreateDescription(protocol, project.ProjectName);

            // Writes one StudyEventRef per interval row, pointing at the StudyEvent.<IntervalId>
            // OID that the interval exporter gives the matching StudyEventDef. OrderNumber is the
            // offset from baseline, so a screening interval at -7 orders before one at 0.
            // Mandatory follows IsIntervalFixed, like the def's Scheduled type.
            foreach (IntervalDataSet.IntervalRow interval in project.Interval)
            {
                XmlElement studyEvent = CreateElement(protocol, "StudyEventRef");
                SetAttribute(studyEvent, "StudyEventOID", GetOID(CdiscOIDType.StudyEvent, (int)interval.IntervalId));
                SetAttribute(studyEvent, "OrderNumber", interval.TimeUnitsFromBaseline);
                SetAttribute(studyEvent, "Mandatory", interval.IsIntervalFixed ? "Yes" : "No");
            }
        }

        private void CreateProtocolExt(Project project, EmailTemplate welcomeTemplate, EmailTemplate notificationTemplate, VariableGroupSetExpression projectVariableGroupSetExpression, XmlElement metaDataVersion)
        {
            XmlElement protocolExt = CreateElement(metaDataVersion, "ProtocolExt");
            SetAttribute(protocolExt, "IsReferenceIdExportAllowed", project.IsReferenceIdExportAllowed);
            SetAttribute(protocolExt, "UseProjectSpecificId", project.UseProjectSpecificId);
            SetAttribute(protocolExt, "IsProjectSpecificIdExportAllowed", project.IsProjectSpecificIdExportAllowed);
            SetAttribute(protocolExt, "IsSubjectNameShown", project.IsSubjectNameShown);
            SetAttribute(protocolExt, "IsSubjectNameExportAllowed", project.IsSubjectNameExportAllowed);
            SetAttribute(protocolExt, "IsAdverseEventInfoShown", project.IsAdverseEventInfoShown);
            SetAttribute(protocolExt, "UseChangeReason", project.UseChangeReason);
            SetAttribute(protocolExt, "AllowDoubleDataEntry", project.AllowDoubleDataEntry);
            SetAttribute(protocolExt, "UseElectronicSignatures", project.UseElectronicSignatures);
            SetAttribute(protocolExt, "IsMedicationInfoShown", project.IsMedicationInfoShown);
            SetAttribute(protocolExt, "UseRandomization", project.UseRandomization);
            SetAttribute(protocolExt, "AreSubjectsScreened", project.AreSubjectsScreened);
            SetAttribute(protocolExt, "AllowSubjectsToLogin", project.AllowSubjectsToLogin);
            // These two settings are written as the constants True and False, not taken from the
            // project.
            SetAttribute(protocolExt, "AllowSubjectsAccessToFormHistory", true);
            SetAttribute(protocolExt, "AllowSubjectsToEditPastForms", false);
            SetAttribute(protocolExt, "AllowSubjectsToTurnOffNotifications", project.AllowSubjectsToTurnOffNotifications);
            SetAttribute(protocolExt, "NameForSubjectDataEntry", project.NameForSubjectDataEntry);
            SetAttribute(protocolExt, "UseVersioning", project.UseVersioning);

            CreateElement(protocolExt, "DataEntryCss", project.DataEntryCss);
            CreateElement(protocolExt, "DataEntryScript", project.DataEntryScript);
            // The notification template's four elements are written first, and the welcome
            // template's follow under the same element names, so the two sets differ only by
            // position. Both To values are the literal %EmailAddress% text. A null template throws
            // NullReferenceException here.
            CreateElement(protocolExt, "SubjectNotificationBody", notificationTemplate.Body);
            CreateElement(protocolExt, "SubjectNotificationFrom", notificationTemplate.From);
            CreateElement(protocolExt, "SubjectNotificationSubject", notificationTemplate.Subject);
            CreateElement(protocolExt, "SubjectNotificationTo", "%EmailAddress%");
            CreateElement(protocolExt, "SubjectNotificationBody", welcomeTemplate.Body);
            CreateElement(protocolExt, "SubjectNotificationFrom", welcomeTemplate.From);
            CreateElement(protocolExt, "SubjectNotificationSubject", welcomeTemplate.Subject);
            CreateElement(protocolExt, "SubjectNotificationTo", "%EmailAddress%");

            foreach (SubjectVariableInProjectDataSet.SubjectVariableInProjectRow subjectVariableInProject in project.SubjectVariableInProject)
            {
                // Each assigned variable is reloaded with -1 as the first argument. Its
                // DataExportName is written both as the element text and as an attribute.
                Variable variable = VariableManager.SelectCurrentWithChildData(-1, subjectVariableInProject.VariableId);
                XmlElement assignedUniversalVariable = CreateElement(protocolExt, "AssignedUniversalVariable", variable.DataExportName);
                SetAttribute(assignedUniversalVariable, "DataExportName", variable.DataExportName);
            }

            // projectVariableGroupSetExpression itself must be non-null; only its Expression
            // decides whether the two elements are written.
            if (projectVariableGroupSetExpression.Expression != null)
            {
                CreateElement(protocolExt, "Expression", projectVariableGroupSetExpression.Expression);
                CreateElement(protocolExt, "UserDefinedFunctions", projectVariableGroupSetExpression.UserDefinedFunctions);
            }
            
        }
    }
}
