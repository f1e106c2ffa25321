/*
 * Two read-only contracts for a variable group. IVariableGroup carries its id, Identity, name,
 * description, category, display order and flags. IVariableGroupExt adds display defaults, a
 * layout string, layout templates with header and footer plus override header and footer, the list
 * of IVariableExt variables, a lookup of one variable by id, and a consolidated expression for the
 * group.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Summarizes a variable group.
    /// </summary>
    public interface IVariableGroup
    {
        bool AllowOtherProjectsToCopy { get; }

        VariableGroupCategory Category { get; }

        string Description { get; }

        int DisplayOrder { get; }

        bool HasPageBreakBefore { get; }

        bool IsActive { get; }

        /// <summary>
        /// The group is identified both by an int id and by an Identity value.
        /// </summary>
        int VariableGroupId { get; }

        Identity VariableGroupIdentity { get; }

        string VariableGroupName { get; }
    }

    /// <summary>
    /// Extends a variable group with its layout and variables.
    /// </summary>
    public interface IVariableGroupExt : IVariableGroup
    {
        IVariableExt GetVariable(int variableId);

        string CssClass { get; }
        
        /// <summary>
        /// Answer and prompt width defaults are non-nullable. The left and right column defaults
        /// below are nullable, as are IVariableExt's AnswerWidth and PromptWidth.
        /// </summary>
        int DefaultAnswerWidth { get; }

        int DefaultPromptWidth { get; }

        int? DefaultLeftColumnWidth { get; }

        int? DefaultRightColumnWidth { get; }

        bool DisplayVariableNumbers { get; }

        bool DisplayRequiredFieldIndicators { get; }

        bool IsNameDisplayed { get; }

        string Layout { get; }

        string LayoutTemplate { get; }

        string LayoutTemplateFooter { get; }

        string LayoutTemplateHeader { get; }

        /// <summary>
        /// As in IVariableExt, the layout type appears both as an integer id and as the enum.
        /// </summary>
        int LayoutTemplateTypeId { get; }

        LayoutTemplateType LayoutTemplateType { get; }

        string LayoutTemplateOverrideFooter { get; }

        string LayoutTemplateOverrideHeader { get; }

        IList<IVariableExt> Variables { get; }

        VariableExpression ConsolidatedVariableGroupExpression { get; }
    }
}
