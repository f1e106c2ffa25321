/*
 * Wraps a variable together with its group and display sequence number for a variable panel, and
 * resolves each layout setting from the two. Width properties return the variable's own value when
 * it has one, and otherwise the group's default. The layout template type falls back to the
 * group's type and finally to TwoColumn. Both Variable and VariableGroup must be set before any of
 * these properties are read.
 */
using CymeVik.Business.Variables;

namespace CymeVik.Web.UI.Variables
{
    public class VariablePanelVariable
    {
        public string CustomLayoutTemplate
        {
            // A LayoutTemplateId of 99 on the variable selects its own template; any other value
            // uses the group's template.
            get { return (Variable.LayoutTemplateId == 99) ? Variable.LayoutTemplate : VariableGroup.LayoutTemplate; }
        }

        public int SequenceNumber { get; set; }
        public IVariableExt Variable { get; set; }
        public int VariableId { get { return Variable.VariableId; } }
        public IVariableGroupExt VariableGroup { get; set; }

        public bool UseCustomLayoutTemplate
        {
            get
            {
                // True when the variable has 99, or when the variable has 0 and the group has 99;
                // a variable with 5 and a group with 99 gives false.
                return (Variable.LayoutTemplateId == 0
                    && VariableGroup.LayoutTemplateId == 99)
                    || Variable.LayoutTemplateId == 99;
            }
        }
        
        public bool DisplaySequenceNumber
        {
            // Numbers show only when the variable allows numbering and the group turns it on.
            get { return !Variable.NotNumbered && VariableGroup.DisplayVariableNumbers; }
        }
        
        public bool DisplayRequiredFieldIndicator
        {
            get { return Variable.DisplayRequiredFieldIndicator && VariableGroup.DisplayRequiredFieldIndicators; }
        }
        
        public VariablePanelVariable(int sequenceNumber, IVariableExt variable, IVariableGroupExt variableGroup)
        {
            this.SequenceNumber = sequenceNumber;
            this.Variable = variable;
            this.VariableGroup = variableGroup;
        }

        public int AnswerWidth
        {
            get
            {
                // For example, a null AnswerWidth with a group default of 200 gives 200.
                if (Variable.AnswerWidth != null)
                    return Variable.AnswerWidth.Value;
                else
                    return VariableGroup.DefaultAnswerWidth;
            }
        }

        public int? LeftColumnWidth
        {
            get
            {
                // Same fallback as AnswerWidth, but returned as a nullable width.
                if (Variable.LeftColumnWidth != null)
                    return Variable.LeftColumnWidth.Value;
                else
                    return VariableGroup.DefaultLeftColumnWidth;
            }
        }

        public LayoutTemplateType GetEffectiveLayoutTemplateType()
        {
            // A variable set to UseGroupSetting defers to the group; a variable with its own type
            // keeps it whatever the group says.
            if (Variable.LayoutTemplateType == LayoutTemplateType.UseGroupSetting)
            {
                // if both the question and the group are set to UseGroup - return the default type
                return (VariableGroup.LayoutTemplateType == LayoutTemplateType.UseGroupSetting)
                    ? LayoutTemplateType.TwoColumn
                    : VariableGroup.LayoutTemplateType;
            }
            else
                return Variable.LayoutTemplateType;
        }

        public int PromptWidth
        {
            get
            {
                if (Variable.PromptWidth != null)
                    return Variable.PromptWidth.Value;
                else
                    return VariableGroup.DefaultPromptWidth;
            }
        }

        public int? RightColumnWidth
        {
            get
            {
                if (Variable.RightColumnWidth != null)
                    return Variable.RightColumnWidth.Value;
                else
                    return VariableGroup.DefaultRightColumnWidth;
            }
        }
        
        public override string ToString()
        {
            // Display text is the wrapped variable's own ToString.
            return Variable.ToString();
        }
    }
}
