/*
 * Shapes variable-group data for the portal API: a per-subject group summary with a computed
 * completion fraction, a full group revision with its variables, and a bundle of panel scripts.
 * Constructing an ApiVariableGroupRevisionModel builds the whole tree in one pass. Its constructor
 * creates an ApiVariableModel for each non-external variable, and each of those creates its
 * missing-value and pick-list models. ApiVariablePanelScriptModel takes its initial script and
 * dependent variables from an ExpressionGenerator, and the project, interval and encounter scripts
 * from the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.VariablePanel;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    /// <summary>
    /// Per-subject progress on one variable group; only the two counts are stored, and the
    /// completion fraction is worked out from them.
    /// </summary>
    public class ApiSubjectVariableGroupSummaryModel
    {
        public int Id { get; set; }
        public VariableGroupCategory Category { get; set; }
        public string Name { get; set; }
        public int DisplayOrder { get; set; }

        public DataCompletionStatus DataCompletionStatus { get; set; }

        /// <summary>
        /// Recomputed on each read as a ratio of the counts, so 3 filled of 4 required gives 0.75.
        /// A group with no required variables reports 1, which also keeps the division from
        /// producing NaN for 0/0.
        /// </summary>
        public double PercentComplete =>
            RequiredVariableCount != 0 ? (double) RequiredVariableValueCount / RequiredVariableCount : 1;

        public int RequiredVariableCount { get; set; }
        public int RequiredVariableValueCount { get; set; }

        public ApiSubjectVariableGroupSummaryModel()
        {
        }

        /// <summary>
        /// DataCompletionStatus is copied from the summary rather than derived from the counts that
        /// PercentComplete uses.
        /// </summary>
        public ApiSubjectVariableGroupSummaryModel(SubjectVariableGroupSummary group)
        {
            Id = group.VariableGroupId;
            Name = group.VariableGroupName;
            DisplayOrder = group.DisplayOrder;
            Category = group.Category;
            RequiredVariableCount = group.RequiredVariableCount;
            RequiredVariableValueCount = group.RequiredVariableValueCount;
            DataCompletionStatus = group.DataCompletionStatus;
        }
    }

    /// <summary>
    /// One revision of a variable group's definition, with layout settings and the variables to
    /// render.
    /// </summary>
    public class ApiVariableGroupRevisionModel
    {
        public int Id { get; set; }
        public VariableGroupCategory Category { get; set; }
        public int Revision { get; set; }
        public string Name { get; set; }
        public int AnswerWidth { get; set; }
        public string CssClass { get; set; }
        public string Description { get; set; }
        public bool DisplayRequiredFieldIndicators { get; set; }
        public bool DisplayVariableNumbers { get; set; }
        public bool DisplayName { get; set; }
        public string Layout { get; set; }
        public LayoutTemplateType LayoutTemplateType { get; set; }
        public string LayoutTemplate { get; set; }
        public string LayoutTemplateFooter { get; set; }
        public string LayoutTemplateHeader { get; set; }
        public string LayoutTemplateOverrideFooter { get; set; }
        public string LayoutTemplateOverrideHeader { get; set; }
        public int? LeftColumnWidth { get; set; }
        public bool PageBreakBefore { get; set; }
        public int PromptWidth { get; set; }
        public int? RightColumnWidth { get; set; }
        public IEnumerable<ApiVariableModel> Variables { get; set; }

        public ApiVariableGroupRevisionModel()
        {
        }

        /// <summary>
        /// The group's default widths map to AnswerWidth, PromptWidth and the column widths. The
        /// left and right column widths stay nullable, while the answer and prompt widths are plain
        /// ints.
        /// </summary>
        public ApiVariableGroupRevisionModel(DataEntryVariableGroupDefinition group)
        {
            Id = group.VariableGroupId;
            Category = group.Category;
            Revision = group.Revision;
            Name = group.VariableGroupName;
            AnswerWidth = group.DefaultAnswerWidth;
            CssClass = group.CssClass;
            Description = group.Description;
            DisplayRequiredFieldIndicators = group.DisplayRequiredFieldIndicators;
            DisplayVariableNumbers = group.DisplayVariableNumbers;
            DisplayName = group.IsNameDisplayed;
            Layout = group.Layout;
            LayoutTemplateType = group.LayoutTemplateType;

            // Template texts are copied only for a UserDefined layout template type; for any other
            // type all five template properties stay null, whatever the group holds.
            if (LayoutTemplateType == LayoutTemplateType.UserDefined)
            {
                LayoutTemplate = group.LayoutTemplate;
                LayoutTemplateFooter = group.LayoutTemplateFooter;
                LayoutTemplateHeader = group.LayoutTemplateHeader;
                LayoutTemplateOverrideFooter = group.LayoutTemplateOverrideFooter;
                LayoutTemplateOverrideHeader = group.LayoutTemplateOverrideHeader;
            }

            LeftColumnWidth = group.DefaultLeftColumnWidth;
            PageBreakBefore = group.HasPageBreakBefore;
            PromptWidth = group.DefaultPromptWidth;
            RightColumnWidth = group.DefaultRightColumnWidth;
            // Drops variables marked External and materializes the rest with ToList, so although
            // Variables is typed as IEnumerable, its ApiVariableModel objects are built once,
            // here.
            Variables = group.Variables.Where(v => !v.External).Select(v => new ApiVariableModel(v)).ToList();
        }
    }

    /// <summary>
    /// One variable's definition, with enum-like values such as Type and LayoutTemplateType exposed
    /// as numeric ids rather than enums.
    /// </summary>
    public class ApiVariableModel
    {
        public int Id { get; set; }
        public int Revision { get; set; }
        public bool DoubleDataEntry { get; set; }
        public string Suffix { get; set; }
        public int? AnswerWidth { get; set; }
        public string CssClass { get; set; }
        public string DataEntryPrompt { get; set; }
        public string Code { get; set; }
        public int? DecimalPlaces { get; set; }
        public string DefaultValue { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool RequiredIndicator { get; set; }
        public int? Length { get; set; }
        public bool IncludeMissingValuesForExpression { get; set; }
        public int? IndentLevel { get; set; }
        public bool Active { get; set; }
        public bool Exportable { get; set; }
        public DateTime? LastUpdateDate { get; set; }
        public int? LayoutTemplateType { get; set; }
        public string LayoutTemplate { get; set; }
        public int? LeftWidth { get; set; }
        public string MaxValue { get; set; }
        public string MinValue { get; set; }
        public bool Numbered { get; set; }
        public int? TextLines { get; set; }
        public int? PromptWidth { get; set; }
        public RequiredType RequiredType { get; set; }
        public int? RightWidth { get; set; }
        public bool SubjectSearchParameter { get; set; }
        public int VariableGroupId { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        public IEnumerable<ApiVariableMissingValueModel> MissingValues { get; set; }
        public IEnumerable<ApiVariablePickListElementModel> PickListElements { get; set; }

        public ApiVariableModel()
        {
        }

        public ApiVariableModel(DataEntryVariableDefinition variable)
        {
            Id = variable.VariableId;
            Revision = variable.Revision;
            DoubleDataEntry = variable.AllowDoubleDataEntry;
            Suffix = variable.AnswerControlSuffix;
            AnswerWidth = variable.AnswerWidth;
            Code = variable.Code;
            CssClass = variable.CssClass;
            DataEntryPrompt = variable.DataEntryPrompt;
            DecimalPlaces = variable.DecimalPoints;
            DefaultValue = variable.DefaultValue;
            Description = variable.Description;
            DisplayOrder = variable.DisplayOrder;
            RequiredIndicator = variable.DisplayRequiredFieldIndicator;
            Length = variable.FieldSize;
            IncludeMissingValuesForExpression = variable.IncludeMissingValuesForExpression;
            IndentLevel = variable.IndentLevel;
            Active = variable.IsActive;
            Exportable = variable.IsExportable;
            LastUpdateDate = variable.LastUpdateDate;
            LayoutTemplate = variable.LayoutTemplate;
            LayoutTemplateType = variable.LayoutTemplateTypeId;
            LeftWidth = variable.LeftColumnWidth;
            MaxValue = variable.MaxValue;
            MinValue = variable.MinValue;
            // The source flag is negative, so it is inverted: NotNumbered true gives Numbered
            // false.
            Numbered = !variable.NotNumbered;
            TextLines = variable.NumberOfTextLines;
            PromptWidth = variable.PromptWidth;
            RequiredType = variable.RequiredType;
            RightWidth = variable.RightColumnWidth;
            SubjectSearchParameter = variable.SubjectSearchParameter;
            VariableGroupId = variable.VariableGroupId;
            Name = variable.VariableName;
            // Only the Id of VariableType is kept, not the type object.
            Type = variable.VariableType.Id;
            // Unlike Variables in the group model, these are lazy Select sequences without ToList.
            // Each enumeration reads the source collections again and creates fresh model objects.
            MissingValues = variable.MissingValues.Select(v => new ApiVariableMissingValueModel(v));
            PickListElements = variable.PickLists.Select(v => new ApiVariablePickListElementModel(v));
        }
    }

    /// <summary>
    /// A labelled numeric range for one missing-value code, copied from MissingValueBegin and
    /// MissingValueEnd without checking their order.
    /// </summary>
    public class ApiVariableMissingValueModel
    {
        public string DisplayName { get; set; }
        public double BeginValue { get; set; }
        public double EndValue { get; set; }

        public ApiVariableMissingValueModel()
        {
        }

        public ApiVariableMissingValueModel(DataEntryVariableMissingValueDefinition value)
        {
            DisplayName = value.DisplayName;
            BeginValue = value.MissingValueBegin;
            EndValue = value.MissingValueEnd;
        }
    }

    /// <summary>
    /// One pick-list choice: its stored numeric value, display name, data-entry override text,
    /// position, and whether choosing it counts as a missing value.
    /// </summary>
    public class ApiVariablePickListElementModel
    {
        public double Value { get; set; }
        public string Name { get; set; }
        public string DataEntryOverride { get; set; }
        public int DisplayOrder { get; set; }
        public bool Missing { get; set; }

        public ApiVariablePickListElementModel()
        {
        }

        public ApiVariablePickListElementModel(DataEntryVariablePickListDefinition element)
        {
            Value = element.VariablePickListElementValue;
            Name = element.DisplayName;
            DataEntryOverride = element.DataEntryOverride;
            DisplayOrder = element.DisplayOrder;
            Missing = element.IsMissingValue;
        }
    }

    /// <summary>
    /// Script text for a variable panel, split into initial, project, interval and encounter parts,
    /// plus the dependent-variable list.
    /// </summary>
    public class ApiVariablePanelScriptModel
    {
        public string Initialize { get; set; }
        public string Project { get; set; }
        public string Interval { get; set; }
        public string Encounter { get; set; }
        public IList<ApiDependentVariableModel> DependentVariables { get; set; }

        public ApiVariablePanelScriptModel()
        {
        }

        /// <summary>
        /// generator must not be null. Initialize is read from its Script, and DependentVariables
        /// are built from it by ApiDependentVariableModel.FromDictionary. The three scope strings
        /// are stored exactly as passed.
        /// </summary>
        public ApiVariablePanelScriptModel(ExpressionGenerator generator, string project, string interval,
            string encounter)
        {
            Initialize = generator.Script;
            Project = project;
            Interval = interval;
            Encounter = encounter;
            DependentVariables = ApiDependentVariableModel.FromDictionary(generator);
        }
    }
}
