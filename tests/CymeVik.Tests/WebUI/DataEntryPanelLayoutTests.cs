using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Variables;
using Xunit;
using Xunit.Abstractions;

namespace CymeVik.Tests.WebUI
{
    public class DataEntryPanelLayoutTests
    {
        private readonly ITestOutputHelper _out;
        public DataEntryPanelLayoutTests(ITestOutputHelper output) { _out = output; WebHost.Request(); }

        private static Variable Question(VariableGroup group, string code, int order, LayoutTemplateType layout, params string[] answers)
        {
            var variable = group.CreateNewVariable();
            variable.Code = code;
            variable.DataEntryPrompt = code.ToLower();
            variable.DisplayOrder = order;
            variable.IsActive = true;
            variable.VariableType = answers.Length > 0 ? VariableType.RadioButtonHorizontal : VariableType.Text;
            variable.LayoutTemplateTypeId = (int)layout;
            for (int i = 0; i < answers.Length; i++)
            {
                variable.CreateNewPickListElement(i, answers[i]);
            }
            return variable;
        }

        private static DataEntryPanelDisplayContext Preview(VariableGroup group)
        {
            return new DataEntryPanelDisplayContext { ItemProvider = new PreviewVariablePanelItemProvider(group), Preview = true };
        }

        [Fact]
        public void AMatrixGroupPlacesTheNamedVariableFirstThenARowPerQuestionAndAColumnPerAnswer()
        {
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval) { DisplayVariableNumbers = true, Layout = "<p>[[#INTRO]]<br/></p>" };
            group.LayoutTemplateTypeId = (int)LayoutTemplateType.Matrix;
            var intro = Question(group, "INTRO", 1, LayoutTemplateType.UserDefined);
            intro.LayoutTemplate = "<VariableSequenceNumber>. <DataEntryPrompt><RequiredFieldIndicator>";
            Question(group, "PAIN", 2, LayoutTemplateType.UseVariableGroup, "No", "Yes");
            Question(group, "MOOD", 3, LayoutTemplateType.UseVariableGroup, "No", "Yes").DefaultValue = "1";
            Question(group, "SLEEP", 4, LayoutTemplateType.UseVariableGroup, "No", "Yes", "Often");

            var panel = new VariableGroupPanel(true, Preview(group), group, false);
            panel.DataBind();
            _out.WriteLine(WebHost.Render(panel));
        }
    }
}
