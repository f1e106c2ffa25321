/*
 * Writes the ODM Study element. It holds GlobalVariables, built from the project's name, settings
 * flags and email texts, then BasicDefinitions with one MeasurementUnit for each unit of measure,
 * then the MetaDataVersion written by CdiscOdmMetaDataVersionExporter. The project comes from the
 * data provider's cache, so one load serves all of these sections. Each Start method leaves its
 * element open for the paired End method, and the order of calls fixes the order of elements in
 * the file.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.Imports.CdiscOdm
{
    public static class CdiscOdmStudyExporter
    {
        /// <summary>
        /// The children follow the order ODM sets for Study: GlobalVariables, then
        /// BasicDefinitions, then MetaDataVersion.
        /// </summary>
        public static void WriteData(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            WriteStudyStart(writer);
            WriteGlobalVariablesStart(writer, dataProvider);
            WriteGlobalVariablesEnd(writer);
            WriteBasicDefinitionsStart(writer, dataProvider);
            WriteBasicDefinitionsEnd(writer);
            CdiscOdmMetaDataVersionExporter.WriteData(writer, dataProvider);
            WriteStudyEnd(writer);
        }

        private static void WriteBasicDefinitionsStart(XmlWriter writer, CdiscOdmDataProvider dataProvider) 
        {
            writer.WriteStartElement("BasicDefinitions");
            // The units are nested inside BasicDefinitions; with an empty unit list the element is
            // written with no children.
            WriteMeasurementUnits(writer, dataProvider);
        }

        private static void WriteBasicDefinitionsEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteGlobalVariablesEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteGlobalVariablesStart(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            var project = dataProvider.Project;
            writer.WriteStartElement("GlobalVariables");
            // Has to come straight after WriteStartElement: XmlWriter rejects attributes once
            // child content has been written, so moving this below StudyName would throw
            // InvalidOperationException.
            WriteGlobalVariablesExtendedAttributes(writer, project);
            WriteStudyNameStart(writer, project);
            WriteStudyNameEnd(writer);
            WriteStudyDescriptionStart(writer, project);
            WriteStudyDescriptionEnd(writer);
            WriteProtocolNameStart(writer, project);
            WriteProtocolNameEnd(writer);
            // The extension elements follow ProtocolName, in the same way that the extension
            // attributes go before StudyName.
            WriteGlobalVariablesExtendedElements(writer, project);
        }

        private static void WriteMeasurementUnits(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            ICollection<string> unitOfMeasures = dataProvider.UnitOfMeasureList();
            // Units appear in the order the Values collection yields them.
            foreach (string unitOfMeasure in unitOfMeasures)
            {
                WriteMeasurementUnitStart(writer, unitOfMeasure);
                WriteMeasurementUnitEnd(writer);
            }
        }

        private static void WriteMeasurementUnitSymbolStart(XmlWriter writer, string unitOfMeasure)
        {
            writer.WriteStartElement("Symbol");
            // The Symbol carries a single TranslatedText with the unit text itself and no language
            // attribute.
            writer.WriteElementString("TranslatedText", unitOfMeasure);
        }

        private static void WriteMeasurementUnitSymbolEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteMeasurementUnitStart(XmlWriter writer, string unitOfMeasure)
        {
            writer.WriteStartElement("MeasurementUnit");
            // The OID and Name both come from the unit text; for example "mg" gives OID
            // "MeasurementUnitOID.mg".
            writer.WriteAttributeString("OID", ConstantsOdm.MeasurementUnitOidPrefix + unitOfMeasure);
            writer.WriteAttributeString("Name", unitOfMeasure);
            WriteMeasurementUnitSymbolStart(writer, unitOfMeasure);
            WriteMeasurementUnitSymbolEnd(writer);
        }

        private static void WriteMeasurementUnitEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteStudyDescriptionEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteGlobalVariablesExtendedAttributes(XmlWriter writer, Project project)
        {
            // Each flag is written in the st namespace through WriteValue(bool), which produces
            // "true" or "false".
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsReferenceIdExportAllowed", project.IsReferenceIdExportAllowed);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "UseProjectSpecificId", project.UseProjectSpecificId);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsProjectSpecificIdExportAllowed", project.IsProjectSpecificIdExportAllowed);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsSubjectNameShown", project.IsSubjectNameShown);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsSubjectNameExportAllowed", project.IsSubjectNameExportAllowed);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsAdverseEventInfoShown", project.IsAdverseEventInfoShown);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "UseChangeReason", project.UseChangeReason);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "AllowDoubleDataEntry", project.AllowDoubleDataEntry);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "UseElectronicSignatures", project.UseElectronicSignatures);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsMedicationInfoShown", project.IsMedicationInfoShown);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "UseRandomization", project.UseRandomization);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "AreSubjectsScreened", project.AreSubjectsScreened);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "AllowSubjectsToLogin", project.AllowSubjectsToLogin);
        }

        private static void WriteGlobalVariablesExtendedElements(XmlWriter writer, Project project)
        {
            // Eight st-namespaced elements follow, holding the To, From, Subject and Body texts of
            // the notification email and then of the welcome email, in that order.
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectNotificationEmailTo",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectNotificationEmailTo);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectNotificationEmailFrom",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectNotificationEmailFrom);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectNotificationEmailSubject",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectNotificationEmailSubject);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectNotificationEmailBody",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectNotificationEmailBody);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectWelcomeEmailTo",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectWelcomeEmailTo);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectWelcomeEmailFrom",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectWelcomeEmailFrom);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectWelcomeEmailSubject",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectWelcomeEmailSubject);
            writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                      "SubjectWelcomeEmailBody",
                                      ConstantsOdm.CymeVikNamespaceUrl,
                                      project.SubjectWelcomeEmailBody); 
        }

        private static void WriteProtocolNameStart(XmlWriter writer, Project project)
        {
            writer.WriteStartElement("ProtocolName");
            // StudyName, StudyDescription and ProtocolName all carry the project name.
            writer.WriteValue(project.ProjectName);
        }

        private static void WriteProtocolNameEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteStudyDescriptionStart(XmlWriter writer, Project project)
        {
            writer.WriteStartElement("StudyDescription");
            writer.WriteValue(project.ProjectName);
        }

        private static void WriteStudyNameEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteStudyNameStart(XmlWriter writer, Project project)
        {
            writer.WriteStartElement("StudyName");
            writer.WriteValue(project.ProjectName);
        }

        private static void WriteStudyEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteStudyStart(XmlWriter writer)
        {
            writer.WriteStartElement("Study");
            // The same OID, "StudyOID.StudyOID", is used for every project.
            writer.WriteAttributeString("OID", ConstantsOdm.StudyOidPrefix + "StudyOID");
        }
    }
}
