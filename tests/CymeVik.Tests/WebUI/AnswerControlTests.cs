using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Variables;
using Xunit;
using Xunit.Abstractions;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace CymeVik.Tests.WebUI
{
    public class AnswerControlTests
    {
        private readonly ITestOutputHelper _out;
        public AnswerControlTests(ITestOutputHelper output) { _out = output; WebHost.Request(); }

        private static Variable Question(VariableType type, params string[] answers)
        {
            var variable = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval).CreateNewVariable();
            variable.VariableType = type;
            variable.DataEntryPrompt = "Weight";
            for (int i = 0; i < answers.Length; i++)
            {
                variable.CreateNewPickListElement(i + 1, answers[i]);
            }
            return variable;
        }

        private static string Html(Variable variable, string value, DataEntryPanelRenderMode mode = DataEntryPanelRenderMode.Normal)
        {
            return WebHost.Render(VariablePanelControlFactory.CreateControl(variable, new VariableValue(value, null), mode).Control);
        }

        private void Show(string name, System.Func<string> f)
        {
            try { _out.WriteLine(name + " => " + f()); }
            catch (System.Exception e) { _out.WriteLine(name + " !! " + e.GetType().Name + ": " + e.Message); }
        }

        [Fact]
        public void Explore()
        {
            var text = Question(VariableType.Text); text.FieldSize = 5;
            Show("text", () => Html(text, "a<b"));
            var num = Question(VariableType.Numeric); num.MinValue = "0"; num.MaxValue = "200"; num.RequiredType = RequiredType.YesValueCanNotBeNull;
            Show("num", () => Html(num, "72"));
            var date = Question(VariableType.Date); date.DefaultValue = "20240131";
            Show("date", () => { var r = VariablePanelControlFactory.CreateControl(date, new VariableValue(null, null), DataEntryPanelRenderMode.Normal); return r.DidSetDefaultValue + " " + r.DefaultValueSet + " " + WebHost.Render(r.Control); });
            var pick = Question(VariableType.DropDownList, "Male", "Female");
            Show("drop", () => Html(pick, "2"));
            Show("drop invalid", () => Html(pick, "9"));
            var radio = Question(VariableType.RadioButtonVertical, "Male", "Female");
            Show("radio", () => Html(radio, "2"));
            var check = Question(VariableType.Checkbox); check.DefaultValue = "1";
            Show("check", () => Html(check, null));
            Show("check0", () => Html(check, "0"));
            var memo = Question(VariableType.Memo);
            Show("form memo", () => Html(memo, "x", DataEntryPanelRenderMode.Form));
            Show("readonly", () => WebHost.Render(VariablePanelControlFactory.CreateReadOnlyControl(pick, new VariableValue("2", null))));
        }
    }
}
