using System.Linq;
using CymeVik.Business.ExpressionEvaluation;

namespace CymeVik.Business.Variables.ValueProcessor
{

    /// <summary>
    /// Container for a variable and its direct ancestor group within a container file.
    /// </summary>
    /// <remarks>
    /// This domain is shared with the application code; hence application-specific concepts are avoided.
    /// </remarks>
    public class VariablePanelVariable
    {
        /// <summary>
        /// The custom layout template for the <see cref="Variable"/>,
        /// possibly inherited from the <see cref="VariableGroup" />.
        /// </summary>
        public string CustomLayoutTemplate
        {
            get
            {
                // Only an explicit user-defined type uses the variable's own template; every other
                // type, including inherit, falls back to the group's template, which may be empty
                // or unused when the group is not user-defined either.
                if (Variable.LayoutTemplateTypeId == (int) LayoutTemplateType.UserDefined)
                {
                    return Variable.LayoutTemplate;
                }
                return VariableGroup.LayoutTemplate;
            }
        }

        /// <summary>
        /// The sequence number of this <see cref="VariablePanelVariable"/>.
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// The concrete variable object
        /// </summary>
        public IVariableExt Variable { get; set; }

        /// <summary>
        /// Shortcut to the ID of the variable object
        /// </summary>
        public int VariableId
        {
            get { return Variable.VariableId; }
        }

        /// <summary>
        /// The concrete group object that is the direct root parent of the <see cref="Variable"/>
        /// </summary>
        public IVariableGroupExt VariableGroup { get; set; }

        /// <summary> Indicates whether to use a grid or table layout. </summary>
        public bool UseCustomLayoutTemplate
        {
            // True when the variable is user-defined, or when it inherits and its group is
            // user-defined. A group set to inherit yields false here.
            get { return Variable.LayoutTemplateTypeId == (int) LayoutTemplateType.UserDefined
                         || (Variable.LayoutTemplateTypeId == (int) LayoutTemplateType.UseVariableGroup
                             && VariableGroup.LayoutTemplateTypeId == (int) LayoutTemplateType.UserDefined) // When we inherit from the group.
                ; }
        }

        /// <summary> Indicates whether to display the sequence number. </summary>
        public bool DisplaySequenceNumber
        {
            get
            {
                // Both the variable and its group must allow numbering; NotNumbered on the
                // variable wins even when the group shows numbers.
                return !Variable.NotNumbered
                       && VariableGroup.DisplayVariableNumbers
                    ;
            }
        }

        /// <summary> Indicates whether to show the required field indicator column for this variable.</summary>
        public bool DisplayRequiredFieldIndicator
        {
            get {
                // The indicator column is shown only when the variable and its group both ask for
                // it.
                return Variable.DisplayRequiredFieldIndicator && VariableGroup.DisplayRequiredFieldIndicators;
            }
        }

        /// <summary>
        /// Constructor that assigns the first required fields.
        /// </summary>
        /// <param name="sequenceNumber">The sequence number of this <see cref="VariablePanelVariable"/></param>
        /// <param name="variable">The variable that this object represents.</param>
        /// <param name="variableGroup">The variable group that is a direct ancestor to the <paramref name="variable"/> that this object represents.</param>
        public VariablePanelVariable(int sequenceNumber, IVariableExt variable, IVariableGroupExt variableGroup)
        {
            // Variable and group are not checked for null; every property below dereferences them.
            SequenceNumber = sequenceNumber;
            Variable = variable;
            VariableGroup = variableGroup;
        }

        /// <summary>
        /// Answer width taken from the variable when set, otherwise from the group's default.
        /// </summary>
        public int AnswerWidth
        {
            get
            {
                if (Variable.AnswerWidth.HasValue)
                {
                    return Variable.AnswerWidth.Value;
                }
                return VariableGroup.DefaultAnswerWidth;
            }
        }

        /// <summary>
        /// Left column width from the variable when set, otherwise the group's default, which may
        /// itself be null.
        /// </summary>
        public int? LeftColumnWidth
        {
            get
            {
                if (Variable.LeftColumnWidth.HasValue)
                {
                    return Variable.LeftColumnWidth.Value;
                }
                return VariableGroup.DefaultLeftColumnWidth;
            }
        }

        /// <summary>
        /// Resolves inheritance one level only: a group that also says inherit has nothing above it
        /// here, so Horizontal is used as the final fallback.
        /// </summary>
        public LayoutTemplateType GetEffectiveLayoutTemplateType()
        {
            if (Variable.LayoutTemplateType == LayoutTemplateType.UseVariableGroup)
            {
                if (VariableGroup.LayoutTemplateType == LayoutTemplateType.UseVariableGroup)
                {
                    return LayoutTemplateType.Horizontal;
                }
                return VariableGroup.LayoutTemplateType; // Layout Template from group.
            }
            return Variable.LayoutTemplateType;
        }

        /// <summary>
        /// Prompt width taken from the variable when set, otherwise from the group's default.
        /// </summary>
        public int PromptWidth
        {
            get
            {
                if (Variable.PromptWidth.HasValue)
                {
                    return Variable.PromptWidth.Value;
                }
                return VariableGroup.DefaultPromptWidth;
            }
        }

        /// <summary>
        /// Right column width from the variable when set, otherwise the group's default, which may
        /// itself be null.
        /// </summary>
        public int? RightColumnWidth
        {

            get
            {
                if (Variable.RightColumnWidth.HasValue)
                {
                    return Variable.RightColumnWidth.Value;
                }
                return VariableGroup.DefaultRightColumnWidth;
            }
        }

        /// <summary>
        /// Concise version of the sequence number and <see cref="IVariableExt.VariableContextQualifiedName"/> of the <see cref="Variable">VariableExt</see> object.
        /// </summary>
        public override string ToString()
        {
            // Delegates wholly to the variable's own text, so the sequence number held here is not
            // added.
            return Variable.ToString();
        }

    }
}
