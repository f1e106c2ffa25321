/*
 * Writes one interval as an ODM StudyEventDef plus a companion StudyEventDefExt. Both go under the
 * MetaDataVersion element and share the same StudyEvent OID. The standard element carries the
 * schedule type, the category and a FormRef/FormRefExt pair for each linked form. The extension
 * element carries the remaining interval settings and the optional expressions.
 */
using System;
using CymeVik.Business.IntervalsNS;
using System.Xml;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    public class CdiscIntervalExporter : CdiscBase
    {
        public CdiscIntervalExporter(XmlDocument document)
            : base(document)
        {
        }

        public void CreateStudyEventDef(Interval interval, XmlElement metaDataVersion)
        {
            XmlElement studyEventDefElement = CreateElement(metaDataVersion, "StudyEventDef");
            SetAttribute(studyEventDefElement, "OID", GetOID(CdiscOIDType.StudyEvent, interval.IntervalId));
            // Fixed intervals are Scheduled and others are Unscheduled. A negative offset from
            // baseline, e.g. -7, gives Screening, while 0 or any positive offset gives FollowUp.
            SetAttribute(studyEventDefElement, "Type", interval.IsIntervalFixed ? "Scheduled" : "Unscheduled");
            SetAttribute(studyEventDefElement, "Category", (interval.TimeUnitsFromBaseline < 0 ? "Screening" : "FollowUp"));
            SetAttribute(studyEventDefElement, "Name", interval.IntervalName);
            SetAttribute(studyEventDefElement, "Repeating", "No");

            CreateDescription(studyEventDefElement, interval.IntervalName);

            // The extension is a sibling under metaDataVersion, not a child of StudyEventDef; the
            // two are linked only by their shared OID.
            CreateStudyEventDefExt(interval, metaDataVersion);

            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in interval.IntervalVariableGroupSet.DataTable)
            {
                // Each form gets a FormRef and a FormRefExt as children of the StudyEventDef, both
                // keyed by Form.<VariableGroupId>. Every form is marked Mandatory whatever its
                // settings.
                XmlElement formReference = CreateElement(studyEventDefElement, "FormRef");
                SetAttribute(formReference, "FormOID", GetOID(CdiscOIDType.Form, variableGroupRow.VariableGroupId));
                SetAttribute(formReference, "OrderNumber", variableGroupRow.DisplayOrder);
                SetAttribute(formReference, "Mandatory", "Yes");

                XmlElement formReferenceExt = CreateElement(studyEventDefElement, "FormRefExt");
                SetAttribute(formReferenceExt, "FormOID", GetOID(CdiscOIDType.Form, variableGroupRow.VariableGroupId));
                SetAttribute(formReferenceExt, "AllowSubjectsToEnterData", variableGroupRow.AllowSubjectsToEnterData);
            }
        }

        public void CreateStudyEventDefExt(Interval interval, XmlElement metaDataVersion)
        {
            XmlElement studyEventDefExt = CreateElement(metaDataVersion, "StudyEventDefExt");

            SetAttribute(studyEventDefExt, "OID", GetOID(CdiscOIDType.StudyEvent, interval.IntervalId));
            
            // AllowSubjectsToCreate is always written as "False". The booleans here come out as
            // True/False text, which GetNodeAttributeBoolean reads back.
            SetAttribute(studyEventDefExt, "AllowSubjectsToCreate", false);
            SetAttribute(studyEventDefExt, "DeterminesScreeningStatus", interval.DeterminesScreeningStatus);
            SetAttribute(studyEventDefExt, "FromBaselineTimeUnit", interval.FromBaselineTimeUnit);
            SetAttribute(studyEventDefExt, "IntervalUsageTypeId", (int)interval.IntervalUsageType);
            SetAttribute(studyEventDefExt, "IsActive", interval.IsActive);
            SetAttribute(studyEventDefExt, "IsBaseline", interval.IsBaseline);
            SetAttribute(studyEventDefExt, "IsIntervalFixed", interval.IsIntervalFixed);
            SetAttribute(studyEventDefExt, "MaxBeforeAfterTimeUnit", interval.MaxBeforeAfterTimeUnit);
            SetAttribute(studyEventDefExt, "MaxSTimeUnitesAfterInterval", interval.MaxTimeUnitsAfterInterval);
            SetAttribute(studyEventDefExt, "MaxSTimeUnitesBeforeInterval", interval.MaxTimeUnitsBeforeInterval);
            SetAttribute(studyEventDefExt, "TimeUnitsFromBaseline", interval.TimeUnitsFromBaseline);

            CreateElement(studyEventDefExt, "SubjectDataEntryInstructionTemplate", interval.SubjectDataEntryInstructionTemplate);

            // An expression and its functions are written together only when the expression object
            // exists. The screening pair below follows the same rule.
            if (interval.IntervalExpression != null)
            {
                CreateElement(studyEventDefExt, "Expression", interval.IntervalExpression.Expression);
                CreateElement(studyEventDefExt, "UserDefinedFunctions", interval.IntervalExpression.UserDefinedFunctions);
            }

            if (interval.ScreeningExpression != null)
            {
                CreateElement(studyEventDefExt, "ScreeningExpression", interval.ScreeningExpression.Expression);
                CreateElement(studyEventDefExt, "ScreeningUserDefinedFunctions", interval.ScreeningExpression.UserDefinedFunctions);
            }
        }
    }
}
