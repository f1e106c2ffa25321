/*
 * Writes one study interval into an ODM MetaDataVersion as a StudyEventDef with a FormRef for each
 * linked variable group. It also writes a sibling StudyEventDefExt that holds the interval
 * settings the standard element has no place for. CreateStudyEventDef calls CreateStudyEventDefExt
 * itself, so callers need only the first. Both elements carry the OID built from the interval id,
 * which is how CdiscIntervalImporter pairs them again. The importer reads only Name from the
 * StudyEventDef and takes every other setting from the extension, so Type and Category are not
 * read back on import.
 */
using System.Xml;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Sites;
using CymeVik.Business.UserNS;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Imports.Cdisc
{
    public class CdiscIntervalExporter : CdiscBase
    {
        #region Constructors (1)

        public CdiscIntervalExporter(XmlDocument document)
            : base(document)
        {
        }

        #endregion Constructors

        #region Methods (2)

        public void CreateStudyEventDef(Interval interval, XmlElement metaDataVersion)
        {
            XmlElement intervalElm = CreateElement(metaDataVersion, "StudyEventDef");

            SetAttribute(intervalElm, "OID", GetOID(CdiscOIDType.StudyEvent, interval.IntervalId));
            // Type and Category are derived rather than stored. An interval with IsIntervalFixed
            // true becomes Scheduled. One with TimeUnitsFromBaseline of -7 is Screening, while 0
            // or 14 is FollowUp.
            SetAttribute(intervalElm, "Type", interval.IsIntervalFixed ? "Scheduled" : "Unscheduled");
            SetAttribute(intervalElm, "Category", interval.TimeUnitsFromBaseline < 0 ? "Screening" : "FollowUp");
            SetAttribute(intervalElm, "Name", interval.IntervalName);
            SetAttribute(intervalElm, "Repeating", "No");
            CreateDescription(intervalElm, interval.IntervalName);
            CreateStudyEventDefExt(interval, metaDataVersion);

            // Each linked variable group gets a FormRef and a FormRefExt, both children of the
            // StudyEventDef and both carrying the same FormOID; the importer uses that FormOID to
            // find the extension for each FormRef.
            foreach (VariableGroupLinkDataSet.VariableGroupRow variableGroupRow in interval.IntervalVariableGroupSet.DataTable)
            {
                XmlElement formElm = CreateElement(intervalElm, "FormRef");
                SetAttribute(formElm, "FormOID", GetOID(CdiscOIDType.Form, variableGroupRow.VariableGroupId));
                // OrderNumber takes the group's DisplayOrder, and every form is marked Mandatory
                // regardless of its settings.
                SetAttribute(formElm, "OrderNumber", variableGroupRow.DisplayOrder);
                SetAttribute(formElm, "Mandatory", "Yes");

                XmlElement formExtElm = CreateElement(intervalElm, "FormRefExt");
                SetAttribute(formExtElm, "FormOID", GetOID(CdiscOIDType.Form, variableGroupRow.VariableGroupId));
                SetAttribute(formExtElm, "AllowSubjectsToEnterData", variableGroupRow.AllowSubjectsToEnterData);
            }
        }

        public void CreateStudyEventDefExt(Interval interval, XmlElement metaDataVersion)
        {
            XmlElement elm = CreateElement(metaDataVersion, "StudyEventDefExt");

            SetAttribute(elm, "OID", GetOID(CdiscOIDType.StudyEvent, interval.IntervalId));
            SetAttribute(elm, "AllowSubjectsToCreate", interval.AllowSubjectsToCreate);
            SetAttribute(elm, "DeterminesScreeningStatus", interval.DeterminesScreeningStatus);
            SetAttribute(elm, "FromBaselineTimeUnit", interval.FromBaselineTimeUnit);
            // The enum is written as its integer value, which the importer reads back into
            // IntervalUsageTypeId as a nullable int.
            SetAttribute(elm, "IntervalUsageTypeId", (int)interval.IntervalUsageType);
            SetAttribute(elm, "IsActive", interval.IsActive);
            SetAttribute(elm, "IsBaseline", interval.IsBaseline);
            SetAttribute(elm, "IsIntervalFixed", interval.IsIntervalFixed);
            SetAttribute(elm, "MaxBeforeAfterTimeUnit", interval.MaxBeforeAfterTimeUnit);
            SetAttribute(elm, "MaxSTimeUnitesAfterInterval", interval.MaxTimeUnitsAfterInterval);
            SetAttribute(elm, "MaxSTimeUnitesBeforeInterval", interval.MaxTimeUnitsBeforeInterval);
            SetAttribute(elm, "TimeUnitsFromBaseline", interval.TimeUnitsFromBaseline);
            // The instruction template is written on every call, while the importer keeps it only
            // when the text is non-empty.
            CreateElement(elm, "SubjectDataEntryInstructionTemplate", interval.SubjectDataEntryInstructionTemplate);
            // Expression children are written only when the interval has an expression. The
            // importer rebuilds a VariableExpression only from non-empty Expression text, so an
            // absent pair leaves the imported interval without one.
            if (interval.IntervalExpression != null)
            {
                CreateElement(elm, "Expression", interval.IntervalExpression.Expression);
                CreateElement(elm, "UserDefinedFunctions", interval.IntervalExpression.UserDefinedFunctions);
            }
            if (interval.ScreeningExpression != null)
            {
                CreateElement(elm, "ScreeningExpression", interval.ScreeningExpression.Expression);
                CreateElement(elm, "ScreeningUserDefinedFunctions", interval.ScreeningExpression.UserDefinedFunctions);
            }
        }

        #endregion Methods
    }
}
