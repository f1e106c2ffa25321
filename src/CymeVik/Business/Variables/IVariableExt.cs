/*
 * Widens IVariable with read-only data for layout, widths, CSS classes per size, matrix and page
 * breaks, defaults, missing values, picklist elements and an expression. Small, medium, large and
 * extra-large CSS classes sit alongside the plain CssClass.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    /// <summary>
    /// Extends a Variable with its parent's properties.
    /// </summary>
    public interface IVariableExt : IVariable
    {
        bool AllowDoubleDataEntry { get; }

        int? AnswerWidth { get; }

        string CssClass { get; }

        string SmallCssClass { get; }

        string MediumCssClass { get; }

        string LargeCssClass { get; }

        string ExtraLargeCssClass { get; }
        
        string DefaultValue { get; }

        string AnswerControlSuffix { get; }
        
        /// <summary>
        /// FieldSize, MaxValue, MinValue and RequiredType redeclare IVariable members with the same
        /// types. One public property of each name satisfies both declarations.
        /// </summary>
        int? FieldSize { get; }

        bool IncludeInMatrix { get; }

        bool IncludeMissingValuesForExpression { get; }
        
        int? IndentLevel { get; }

        string LayoutTemplate { get; }
        
        /// <summary>
        /// The layout appears both as an integer id and as the LayoutTemplateType enum. They are
        /// separate members, so an implementation decides how the two relate.
        /// </summary>
        int LayoutTemplateTypeId { get; }

        LayoutTemplateType LayoutTemplateType { get; }

        int? LeftColumnWidth { get; }
        
        bool MatrixFormat { get; }

        string MaxValue { get; }

        string MinValue { get; }

        IList<IMissingValue> MissingValues { get; }

        bool NotNumbered { get; }

        bool Multiline { get; }

        int? NumberOfTextLines { get; }
        
        bool PageBreakAfter { get; }

        bool PageBreakBefore { get; }

        IList<IPickListElement> PickListElements { get; }

        int? PromptWidth { get; }

        RequiredType RequiredType { get; }

        int? RightColumnWidth { get; }

        bool DisplayRequiredFieldIndicator { get; }

        VariableExpression VariableExpression { get; }
    }
}
