/*
 * Writes the MetaDataVersion element. Inside it comes a Protocol that lists the study events in
 * order, and then a StudyEventDef for each interval, holding its timing settings, its FormRefs and
 * an optional expression. Refs and defs build their OIDs with the same StudyEventOidPrefix plus
 * interval id, which is how a ref points at its def. Each Start method leaves its element open and
 * the paired End method closes it, so the calls must stay in pairs and in order.
 */
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.CdiscOdm
{
    public static class CdiscOdmMetaDataVersionExporter
    {
        public static void WriteData(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            // The Start call writes all the children, and the End call only closes the element.
            WriteMetaDataVersionStart(writer, dataProvider);
            WriteMetaDataVersionEnd(writer);
        }

        private static void WriteFormRefStart(XmlWriter writer, int variableGroupId, int displayOrder,
                                              bool allowSubjectsToEnterData)
        {
            writer.WriteStartElement("FormRef");
            // For example, variable group 12 gives "FormOID.VariableGroupId.12".
            writer.WriteAttributeString("FormOID", ConstantsOdm.FormOidPrefix + variableGroupId);
            CdiscOdmUtils.WriteIntegerAttributeValue(writer, "OrderNumber", displayOrder);
            // Every form ref is written as mandatory, whatever the group's settings.
            writer.WriteAttributeString("Mandatory", "Yes");
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "AllowSubjectsToEnterData",
                                                                  allowSubjectsToEnterData);
        }

        private static void WriteFormRefEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteProtocolStart(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            writer.WriteStartElement("Protocol");
            // A fixed first event with id "AddedToProject", OrderNumber 0 and Mandatory "Yes"
            // comes ahead of every interval.
            WriteStudyEventRefStart(writer, ConstantsOdm.IntervalIdForNonIntervalEvent, 0, true);
            WriteStudyEventRefEnd(writer);
            int displayOrder = 1;
            // The empty filter selects every row, sorted by SecondsFromBaseline ascending. For
            // example, intervals at 0, 3600 and 86400 seconds get OrderNumbers 1, 2 and 3.
            foreach (var dataRow in dataProvider.Project.Interval.Select(string.Empty, "SecondsFromBaseline"))
            {
                var row = (IntervalDataSet.IntervalRow) dataRow;
                // Only fixed intervals are mandatory.
                WriteStudyEventRefStart(writer, row.IntervalId.ToString(), displayOrder++, row.IsIntervalFixed);
                WriteStudyEventRefEnd(writer);
            }
        }

        private static void WriteStudyEventDefStart(XmlWriter writer, Interval interval)
        {
            writer.WriteStartElement("StudyEventDef");
            writer.WriteAttributeString("OID", ConstantsOdm.StudyEventOidPrefix + interval.IntervalId);
            writer.WriteAttributeString("Name", interval.IntervalName);
            // A fixed interval is written as non-repeating and Scheduled, any other interval as
            // repeating and Unscheduled.
            writer.WriteAttributeString("Repeating",
                                        interval.IsIntervalFixed ? "No" : "Yes");
            writer.WriteAttributeString("Type",
                                        interval.IsIntervalFixed ? "Scheduled" : "Unscheduled");
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "IsBaseline", interval.IsBaseline);
            CdiscOdmUtils.WriteBooleanAttributeValueWithNamespace(writer, "DeterminesScreeningStatus",
                                                                  interval.DeterminesScreeningStatus);
            // The usage type is written as its ToString text.
            writer.WriteAttributeString(ConstantsOdm.CymeVikNamespacePrefix,
                                        "IntervalUsageType",
                                        ConstantsOdm.CymeVikNamespaceUrl,
                                        interval.IntervalUsageType.ToString());
            writer.WriteAttributeString(ConstantsOdm.CymeVikNamespacePrefix,
                                        "FromBaselineTimeUnit",
                                        ConstantsOdm.CymeVikNamespaceUrl,
                                        interval.FromBaselineTimeUnit);
            CdiscOdmUtils.WriteIntegerAttributeValueWithNamespace(writer, "TimeUnitsFromBaseline",
                                                                  interval.TimeUnitsFromBaseline);
            writer.WriteAttributeString(ConstantsOdm.CymeVikNamespacePrefix,
                                        "MaxBeforeAfterTimeUnit",
                                        ConstantsOdm.CymeVikNamespaceUrl,
                                        interval.MaxBeforeAfterTimeUnit);
            CdiscOdmUtils.WriteIntegerAttributeValueWithNamespace(writer, "MaxTimeUnitsBeforeInterval",
                                                                  interval.MaxTimeUnitsBeforeInterval);
            CdiscOdmUtils.WriteIntegerAttributeValueWithNamespace(writer, "MaxTimeUnitsAfterInterval",
                                                                  interval.MaxTimeUnitsAfterInterval);
            // One FormRef for each row of the interval's variable group table, in table order,
            // nested inside this StudyEventDef.
            foreach (VariableGroupLinkDataSet.VariableGroupRow vgDataRow in interval.IntervalVariableGroupSet.DataTable)
            {
                WriteFormRefStart(writer, vgDataRow.VariableGroupId, vgDataRow.DisplayOrder,
                                  vgDataRow.AllowSubjectsToEnterData);
                WriteFormRefEnd(writer);
            }
            // Both expression elements appear only when the interval has an expression, and they
            // come after the FormRefs.
            if (interval.IntervalExpression != null)
            {
                writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                          "Expression",
                                          ConstantsOdm.CymeVikNamespaceUrl,
                                          interval.IntervalExpression.Expression);
                writer.WriteElementString(ConstantsOdm.CymeVikNamespacePrefix,
                                          "UserDefinedFunctions",
                                          ConstantsOdm.CymeVikNamespaceUrl,
                                          interval.IntervalExpression.UserDefinedFunctions);
            }
        }

        private static void WriteStudyEventDefEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteStudyEventRefStart(XmlWriter writer, string intervalId, int displayOrder, bool isIntervalFixed)
        {
            writer.WriteStartElement("StudyEventRef");
            writer.WriteAttributeString("StudyEventOID",
                                        ConstantsOdm.StudyEventOidPrefix + intervalId);
            writer.WriteAttributeString("OrderNumber", displayOrder.ToString());
            writer.WriteAttributeString("Mandatory",
                                        isIntervalFixed ? "Yes" : "No");
        }

        private static void WriteStudyEventRefEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteProtocolEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }

        private static void WriteMetaDataVersionStart(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            // Fixed at 1, so the OID is "MetaDataVersionOID.1" and the Name is "Version number 1".
            int versionNumber = 1;
            writer.WriteStartElement("MetaDataVersion");
            writer.WriteAttributeString("OID", ConstantsOdm.MetaDataVersionOidPrefix + versionNumber);
            writer.WriteAttributeString("Name", "Version number " + versionNumber);
            WriteProtocolStart(writer, dataProvider);
            WriteProtocolEnd(writer);
            // The defs follow the closed Protocol and stay inside MetaDataVersion.
            WriteStudyEventDefinitions(writer, dataProvider);
        }

        private static void WriteStudyEventDefinitions(XmlWriter writer, CdiscOdmDataProvider dataProvider)
        {
            // Runs in the table's own row order, not the baseline order the Protocol uses. Each
            // interval is loaded in full through SelectInterval, one call per row.
            foreach (IntervalDataSet.IntervalRow intervalRow in dataProvider.Project.Interval)
            {
                int intervalId = intervalRow.IntervalId;
                Interval interval = dataProvider.SelectInterval(intervalId);
                WriteStudyEventDefStart(writer, interval);
                WriteStudyEventDefEnd(writer);
            }
        }

        private static void WriteMetaDataVersionEnd(XmlWriter writer)
        {
            writer.WriteEndElement();
        }
    }
}
