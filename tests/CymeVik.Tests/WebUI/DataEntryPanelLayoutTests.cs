/*
 * Tests how a variable group is laid out in preview. A matrix group goes through
 * VariableGroupPanel, and a group's own layout text goes through VariableGroupExplicitLayoutPanel.
 * Both panels draw on PreviewVariablePanelItemProvider, which supplies no stored values, so
 * defaults show. Question adds an active variable to the group: a horizontal radio list when
 * answers are given, otherwise a text field. Matches turns each regex match into its captured
 * groups joined by spaces, so a test can compare ordered fragments of the rendered HTML.
 */
using System.Linq;
using System.Text.RegularExpressions;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Variables;
using Xunit;
using LayoutTemplateType = CymeVik.Business.Variables.LayoutTemplateType;

namespace CymeVik.Tests.WebUI
{
    public class DataEntryPanelLayoutTests
    {
        public DataEntryPanelLayoutTests() => WebHost.Request();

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
                // Values start at 0, so "No" is 0, "Yes" is 1 and "Often" is 2; MOOD's default "1"
                // is "Yes".
                variable.CreateNewPickListElement(i, answers[i]);
            }
            return variable;
        }

        // The layout preview's own value provider: no stored values, so defaults show.
        private static DataEntryPanelDisplayContext Preview(VariableGroup group)
            => new DataEntryPanelDisplayContext { ItemProvider = new PreviewVariablePanelItemProvider(group), Preview = true };

        private static string[] Matches(string html, string pattern)
            => Regex.Matches(html, pattern).Cast<Match>().Select(m => string.Join(" ", m.Groups.Cast<Group>().Skip(1).Select(g => g.Value))).ToArray();

        [Fact]
        public void AMatrixGroupPlacesTheNamedVariableFirstThenARowPerQuestionAndAColumnPerAnswer()
        {
            // The group's layout names INTRO by code, while the matrix shows the questions that
            // take the group's layout.
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval) { DisplayVariableNumbers = true, Layout = "<p>[[#INTRO]]<br/></p>" };
            group.LayoutTemplateTypeId = (int)LayoutTemplateType.Matrix;
            Question(group, "INTRO", 1, LayoutTemplateType.UserDefined).LayoutTemplate = "<VariableSequenceNumber>. <DataEntryPrompt>";
            Question(group, "PAIN", 2, LayoutTemplateType.UseVariableGroup, "No", "Yes");
            Question(group, "MOOD", 3, LayoutTemplateType.UseVariableGroup, "No", "Yes").DefaultValue = "1";
            Question(group, "SLEEP", 4, LayoutTemplateType.UseVariableGroup, "No", "Yes", "Often");
            var panel = new VariableGroupPanel(true, Preview(group), group, false);

            panel.DataBind();
            string html = WebHost.Render(panel);

            // The trailing <br/> goes with the reference it follows.
            Assert.Contains("<p>1. intro</p>", html);
            // Two tables are expected: the No/Yes questions share one, and SLEEP, with three
            // answers, gets its own.
            Assert.Equal(2, Regex.Matches(html, "<table class=\"MatrixTable\">").Count);
            Assert.Equal(new[] { "No", "Yes", "No", "Yes", "Often" }, Matches(html, "class=\"ValueHeader\">(\\w+)<"));
            // Rows alternate Odd and Even, and numbers follow display order after INTRO's 1.
            Assert.Equal(new[] { "Odd 2. pain", "Even 3. mood", "Odd 4. sleep" },
                Matches(html, "VariablePanel  (\\w+)\"[^>]*>\\s*<td class=\"RequiredPanel\"></td><td class=\"NumberPanel\">(\\d\\.)</td><td class=\"PromptPanel\"><div class=\"IndentPanel\">\\s*</div>(\\w+)<"));
            // Only the default answer of the question that has one starts checked.
            Assert.Equal(new[] { "-3_1" }, Matches(html, "id=\"ctl\\d+_(-?\\d+_\\d)\" type=\"radio\" name=\"[^\"]*\" value=\"\\d\" checked"));
        }

        [Fact]
        public void AVariablesOwnLayoutIsRepairedAndFilledInAndANotNumberedVariableTakesNoNumber()
        {
            // A new group lays out vertically, so a template starting at <tr> is put in a table.
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval) { Layout = "[[#WEIGHT]] | [[ #note ]] [[#GONE]]end" };
            var weight = Question(group, "WEIGHT", 1, LayoutTemplateType.UserDefined);
            // The expected output merges the two style attributes into one, with "#" added to the
            // colour. The prompt's newline becomes "<br />", and the indicator tag becomes a div
            // holding "*".
            weight.LayoutTemplate = "<tr><td style='color:ff0000' style='font-weight:bold'><VariableSequenceNumber>. <DataEntryPrompt><RequiredFieldIndicator></td></tr>";
            weight.DataEntryPrompt = "Body\nweight";
            weight.RequiredType = RequiredType.YesValueCanNotBeNull;
            var note = Question(group, "NOTE", 2, LayoutTemplateType.UserDefined);
            note.LayoutTemplate = "<VariableSequenceNumber>:<DataEntryPrompt>";
            note.NotNumbered = true;
            var panel = new VariableGroupExplicitLayoutPanel(Preview(group), group, new PreviewVariablePanelItemProvider(group).GetVariableGroupVariables(group), false);

            panel.DataBind();

            Assert.Equal("<span><table width='100%' cellspacing='0' cellpadding='0'><tr><td style=\"color:#ff0000; font-weight:bold\">1. Body<br />weight"
                + "<div class='RequiredFieldIndicator'>*</div></td></tr></table> | 1:note end</span>", WebHost.Render(panel));
            // Only variables the layout actually placed are listed, so GONE adds nothing.
            Assert.Equal(new[] { "WEIGHT", "NOTE" }, panel.RenderedVariables.Select(v => v.Code));
        }

        [Fact]
        public void AVariablesOwnLayoutThatStartsWithTheAnswerGetsTheAnswerControl()
        {
            var group = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval) { Layout = "[[#WEIGHT]]" };
            // The template begins with the answer token, which is replaced by the control, so the
            // text "Answer" must not appear.
            Question(group, "WEIGHT", 1, LayoutTemplateType.UserDefined).LayoutTemplate = "<Answer> kg";
            var panel = new VariableGroupExplicitLayoutPanel(Preview(group), group, new PreviewVariablePanelItemProvider(group).GetVariableGroupVariables(group), false);

            panel.DataBind();
            string html = WebHost.Render(panel);

            Assert.Matches("<input [^>]*type=\"text\"", html);
            Assert.DoesNotContain("Answer", html);
        }
    }
}
