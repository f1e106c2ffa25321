/*
 * Rebuilds an Interval for the project given at construction from a StudyEventDef written by
 * CdiscIntervalExporter. CreateInterval takes the name from the StudyEventDef, then fills the
 * settings from the StudyEventDefExt sibling with the same OID, then links a variable group for
 * each FormRef. Form OIDs are translated to variable groups through the dictionary the caller
 * passes, so those groups must exist before their intervals are imported.
 */
using System.Collections.Generic;
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscIntervalImporter : CdiscBase
    {
        #region Fields (3)

        /// <summary>
        /// These ids are stamped on every Interval this instance creates; no user, customer or
        /// project id is taken from the file.
        /// </summary>
        private readonly int _userId;
        private readonly int _customerId;
        private readonly int _projectId;

        #endregion Fields

        #region Constructors (1)

        public CdiscIntervalImporter(XmlDocument document, int userId, int customerId, int projectId)
            : base(document)
        {
            _userId = userId;
            _customerId = customerId;
            _projectId = projectId;
        }

        #endregion Constructors

        #region Methods (3)

        public Interval CreateInterval(XmlElement metaDataVersion, XmlElement studyEventDef, IDictionary<int, VariableGroup> variableGroupFormXRef)
        {
            Interval interval = new Interval(_userId, _customerId, _projectId);
            interval.IntervalName = GetNodeAttributeString(studyEventDef, "Name");

            PopulateStudyEventDefExt(interval, metaDataVersion, studyEventDef);
            PopulateFormRef(interval, studyEventDef, variableGroupFormXRef);

            return interval;
        }

        private void PopulateFormRef(Interval interval, XmlElement studyEventDef, IDictionary<int, VariableGroup> variableGroupFormXRef)
        {
            XmlNodeList formRefList = studyEventDef.SelectNodes("FormRef");
            foreach (XmlElement formRef in formRefList)
            {
                // The id parsed from the FormOID is the VariableGroupId the exporter wrote.
                // variableGroupFormXRef maps it to the VariableGroup whose own id is linked
                // instead, and an id absent from the dictionary makes the indexer throw
                // KeyNotFoundException.
                string formOID = GetNodeAttributeString(formRef, "FormOID");
                int variableGroupId = GetIdFromOID(formOID);

                VariableGroup variableGroup = variableGroupFormXRef[variableGroupId];
                VariableGroupLinkDataSet.VariableGroupRow variableGroupRow = interval.AddVariableGroup(variableGroup.VariableGroupId);

                // Pairs each FormRef with the FormRefExt under the same StudyEventDef that carries
                // the same FormOID, which is where the exporter put AllowSubjectsToEnterData; a
                // missing attribute gives false.
                string formRefExtXPath = string.Format("{0}[@FormOID='{1}']", "FormRefExt", formOID);
                XmlElement formRefExt = (XmlElement)studyEventDef.SelectSingleNode(formRefExtXPath);
                variableGroupRow.AllowSubjectsToEnterData = GetNodeAttributeBoolean(formRefExt, "AllowSubjectsToEnterData", false);
            }
        }

        private static void PopulateStudyEventDefExt(Interval interval, XmlElement metaDataVersion, XmlElement studyEventDef)
        {
            // The extension is searched among the direct children of metaDataVersion by the
            // StudyEventDef's OID, because the exporter writes StudyEventDefExt beside the
            // StudyEventDef, not inside it.
            string oid = GetNodeAttributeString(studyEventDef, "OID");
            string xpath = string.Format("{0}[@OID='{1}']", "StudyEventDefExt", oid);
            XmlElement studyEventDefExt = (XmlElement)metaDataVersion.SelectSingleNode(xpath);

            // Missing attributes fall back to the defaults passed here: IsActive defaults to true,
            // and every other flag defaults to false.
            interval.AllowSubjectsToCreate = GetNodeAttributeBoolean(studyEventDefExt, "AllowSubjectsToCreate", false);
            interval.DeterminesScreeningStatus = GetNodeAttributeBoolean(studyEventDefExt, "DeterminesScreeningStatus", false);
            interval.FromBaselineTimeUnit = GetNodeAttributeString(studyEventDefExt, "FromBaselineTimeUnit");
            interval.IntervalUsageTypeId = GetNodeAttributeNullableInt(studyEventDefExt, "IntervalUsageTypeId");
            interval.IsActive = GetNodeAttributeBoolean(studyEventDefExt, "IsActive", true);
            interval.IsBaseline = GetNodeAttributeBoolean(studyEventDefExt, "IsBaseline", false);
            interval.IsIntervalFixed = GetNodeAttributeBoolean(studyEventDefExt, "IsIntervalFixed", false);
            interval.MaxBeforeAfterTimeUnit = GetNodeAttributeString(studyEventDefExt, "MaxBeforeAfterTimeUnit");
            // The three numeric settings are assigned only when their attribute is present, so an
            // absent one leaves the value the new Interval already had.
            int? maxTimeUnitsAfterInterval = GetNodeAttributeNullableInt(studyEventDefExt, "MaxSTimeUnitesAfterInterval");
            if (maxTimeUnitsAfterInterval.HasValue) interval.MaxTimeUnitsAfterInterval = maxTimeUnitsAfterInterval.Value;
            int? maxTimeUnitsBeforeInterval = GetNodeAttributeNullableInt(studyEventDefExt, "MaxSTimeUnitesBeforeInterval");
            if (maxTimeUnitsBeforeInterval.HasValue) interval.MaxTimeUnitsBeforeInterval = maxTimeUnitsBeforeInterval.Value;
            int? timeUnitsFromBaseline = GetNodeAttributeNullableInt(studyEventDefExt, "TimeUnitsFromBaseline");
            if (timeUnitsFromBaseline.HasValue) interval.TimeUnitsFromBaseline = timeUnitsFromBaseline.Value;
            // An empty or missing template leaves the Interval's own template in place rather than
            // overwriting it with an empty string.
            string subjectDataEntryInstructionTemplate = GetNodeTextString(studyEventDefExt, "SubjectDataEntryInstructionTemplate");
            if (!string.IsNullOrEmpty(subjectDataEntryInstructionTemplate))
            {
                interval.SubjectDataEntryInstructionTemplate = subjectDataEntryInstructionTemplate;
            }

            // An expression is built only from non-empty Expression text, but its user-defined
            // functions are passed along even when empty. The interval and screening expressions
            // each get their own prefix constant from Interval.
            string intervalExpression = GetNodeTextString(studyEventDefExt, "Expression");
            string intervalUDFunctions = GetNodeTextString(studyEventDefExt, "UserDefinedFunctions");
            if (!string.IsNullOrEmpty(intervalExpression))
            {
                interval.IntervalExpression = new VariableExpression(interval.VariableAliasProvider, Interval.IntervalExpressionPrefix, intervalExpression, intervalUDFunctions);
            }
            string screeningExpression = GetNodeTextString(studyEventDefExt, "ScreeningExpression");
            string screeningUDFunctions = GetNodeTextString(studyEventDefExt, "ScreeningUserDefinedFunctions");
            if (!string.IsNullOrEmpty(screeningExpression))
            {
                interval.ScreeningExpression = new VariableExpression(interval.VariableAliasProvider, Interval.ScreeningExpressionPrefix, screeningExpression, screeningUDFunctions);
            }
        }

        #endregion Methods
    }
}
