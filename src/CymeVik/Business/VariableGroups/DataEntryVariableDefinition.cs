/*
 * Holds the full definition of one data-entry variable: its identity, prompt, layout, CSS and
 * width settings, validation bounds and flags, plus its missing-value ranges and pick-list
 * elements. The class serves as a Variables.IVariable, a coded entity and a descriptive entity,
 * with EntityId and Name mapped onto VariableId and VariableName. Create builds an instance from
 * any IVariable by copying a small subset of its members, so every other setting keeps its default
 * until a caller fills it in.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableDefinition : Variables.IVariable, ICodedEntity, IDescriptiveEntity
    {
        public Identity VariableIdentity { get; set; }
        public int VariableId { get; set; }
        public int Revision { get; set; }
        public bool AllowDoubleDataEntry { get; set; }
        public string AnswerControlSuffix { get; set; }
        public int? AnswerWidth { get; set; }
        public string Code { get; set; }
        public string CssClass { get; set; }
        public string DataEntryPrompt { get; set; }
        public int? DecimalPoints { get; set; }
        public string DefaultValue { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public bool DisplayRequiredFieldIndicator { get; set; }
        public bool External { get; set; }
        public string ExtraLargeCssClass { get; set; }
        public int? FieldSize { get; set; }
        public string Help { get; set; }
        public string Hint { get; set; }
        public bool IncludeInMatrix { get; set; }
        public bool IncludeMissingValuesForExpression { get; set; }
        public int? IndentLevel { get; set; }
        public string InputMask { get; set; }
        public string Instructions { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeathDate { get; set; }
        public bool IsDiscontinuationDate { get; set; }
        public bool IsExportable { get; set; }
        public string LargeCssClass { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public int LayoutTemplateTypeId { get; set; }
        public string LayoutTemplate { get; set; }
        public int? LeftColumnWidth { get; set; }
        public bool MatrixFormat { get; set; }
        /// <summary>
        /// MaxValue and MinValue are kept as strings; nothing in this class parses or compares
        /// them.
        /// </summary>
        public string MaxValue { get; set; }
        public string MediumCssClass { get; set; }
        public string MinValue { get; set; }
        public bool Multiline { get; set; }
        public bool NotNumbered { get; set; }
        public int? NumberOfTextLines { get; set; }
        public bool PageBreakBefore { get; set; }
        public bool PageBreakAfter { get; set; }
        public string PlaceholderText { get; set; }
        public int? PromptWidth { get; set; }
        public RequiredType RequiredType { get; set; }
        public int? RightColumnWidth { get; set; }
        public string SmallCssClass { get; set; }
        public bool SubjectSearchParameter { get; set; }
        public bool TrackHistory { get; set; }
        public int VariableGroupIdentity { get; set; }
        public int VariableGroupId { get; set; }
        public string VariableName { get; set; }
        public VariableType VariableType { get; set; }
        public VariableGroupCategory Category { get; set; }

        /// <summary>
        /// EntityId has no setter of its own and always returns VariableId, so changing VariableId
        /// changes EntityId too.
        /// </summary>
        public int EntityId
        {
            get { return this.VariableId; }
        }

        /// <summary>
        /// Worked out again on every read by passing VariableId to
        /// SystemVariableEnum.IsSystemVariable; nothing is cached, so it follows later changes to
        /// VariableId.
        /// </summary>
        public bool IsSystemVariable { get { return SystemVariableEnum.IsSystemVariable(VariableId); } }

        /// <summary>
        /// Name is an alias of VariableName: writing either one changes what the other returns.
        /// </summary>
        public string Name
        {
            get { return this.VariableName; }
            set { this.VariableName = value; }
        }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them straight away,
        /// though the public setters still allow them to be replaced with null.
        /// </summary>
        public List<DataEntryVariableMissingValueDefinition> MissingValues { get; set; } = new List<DataEntryVariableMissingValueDefinition>();
        public List<DataEntryVariablePickListDefinition> PickLists { get; set; } = new List<DataEntryVariablePickListDefinition>();

        /// <summary>
        /// Copies only nine members: prompt, display order, active and exportable flags, group id,
        /// variable id, identity, name and type. All the other members, such as Code, Revision,
        /// RequiredType and the CSS and width settings, stay null, zero or false. MissingValues and
        /// PickLists are new empty lists and are not taken from the source, and a null argument
        /// throws on the first member read.
        /// </summary>
        public static DataEntryVariableDefinition Create(Variables.IVariable variable)
        {
            return new DataEntryVariableDefinition
                   {
                       DataEntryPrompt = variable.DataEntryPrompt,
                       DisplayOrder = variable.DisplayOrder,
                       IsActive = variable.IsActive,
                       IsExportable = variable.IsExportable,
                       VariableGroupId = variable.VariableGroupId,
                       VariableId = variable.VariableId,
                       VariableIdentity = variable.VariableIdentity,
                       VariableName = variable.VariableName,
                       VariableType = variable.VariableType
            };
        }

        #region Override object methods
        /// <summary>
        /// Used for diagnostic text; a variable with id 12, name Age and display order 3 prints as
        /// "Id: 12, Name: Age, VariableType: …, Display Order: 3", with the type's enum name in
        /// place of the gap.
        /// </summary>
        public override string ToString()
        {
            return $"Id: {this.VariableId}, Name: {this.VariableName}, VariableType: {this.VariableType}, Display Order: {this.DisplayOrder}";
       }
        #endregion Override object methods
    }
}
