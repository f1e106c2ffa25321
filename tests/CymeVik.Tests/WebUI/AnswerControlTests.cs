/*
 * Tests the answer controls that VariablePanelControlFactory builds for a variable and a stored
 * value. Each control is rendered to HTML and compared with expected markup. Question makes each
 * variable in a new group, and Html collapses whitespace before tags so the comparisons don't
 * depend on indentation. The last test runs a small Page through a full postback to check a
 * required DatePicker on save.
 */
using System;
using System.Text.RegularExpressions;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore;
using CymeVik.Web.UI.Variables;
using Xunit;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace CymeVik.Tests.WebUI
{
    public class AnswerControlTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test.
        /// </summary>
        public AnswerControlTests() => WebHost.Request();

        private static Variable Question(VariableType type, params string[] answers)
        {
            var variable = new VariableGroup(1, 1, 5, false, false, VariableGroupCategory.Interval).CreateNewVariable();
            variable.VariableType = type;
            variable.DataEntryPrompt = "Weight";
            for (int i = 0; i < answers.Length; i++)
            {
                // Pick-list values start at 1, so "Male" is 1 and "Female" is 2.
                variable.CreateNewPickListElement(i + 1, answers[i]);
            }
            return variable;
        }

        private static WebControlCreationResult Create(Variable variable, string value, DataEntryPanelRenderMode mode = DataEntryPanelRenderMode.Normal)
            => VariablePanelControlFactory.CreateControl(variable, new VariableValue(value, null), mode);

        /// <summary>
        /// Removes whitespace before every tag; for example, "&lt;/option&gt;\n  &lt;option"
        /// becomes "&lt;/option&gt;&lt;option".
        /// </summary>
        private static string Html(Variable variable, string value, DataEntryPanelRenderMode mode = DataEntryPanelRenderMode.Normal)
            => Regex.Replace(WebHost.Render(Create(variable, value, mode).Control), "\\s+<", "<");

        [Fact]
        public void ATextAnswerShowsTheStoredValueEncodedWithTheChecksItsVariableAsksFor()
        {
            var text = Question(VariableType.Text);
            text.FieldSize = 5;
            var weight = Question(VariableType.Numeric);
            weight.MaxValue = "200";
            weight.RequiredType = RequiredType.YesValueCanNotBeNull;

            string textHtml = Html(text, "a<b");
            string weightHtml = Html(weight, "72");

            // The stored "a<b" comes out encoded as "a&lt;b", and FieldSize 5 appears as
            // maxlength.
            Assert.StartsWith("<input type=\"text\" value=\"a&lt;b\" maxlength=\"5\" name=\"-1\" id=\"-1\" variableId=\"-1\"", textHtml);
            Assert.EndsWith(">Entity.Length.Short</span>", textHtml);
            Assert.StartsWith("<input type=\"text\" value=\"72\" name=\"-1\" id=\"-1\" class=\" RequiredTextBox\"", weightHtml);
            // The required, data type and range messages follow one another in this order, shown
            // as their resource keys.
            Assert.Contains(">Entity.Required.Short</span><span class=\"ValidationMessage\" style=\"color:Red;\">DataTypeInvalid.Short</span><span style=\"color:Red;\">OutOfRange</span>", weightHtml);
        }

        [Fact]
        public void AReadOnlyTextAnswerShowsTheStoredValueEncoded()
        {
            var text = Question(VariableType.Text);

            string html = WebHost.Render(VariablePanelControlFactory.CreateReadOnlyControl(text, new VariableValue("a<b", null)));

            Assert.Matches(">\\s*a&lt;b\\s*</div>$", html);
        }

        [Fact]
        public void APickListSelectsTheStoredAnswerAndKeepsAnUnknownOneAsInvalid()
        {
            var sex = Question(VariableType.DropDownList, "Male", "Female");
            var vertical = Question(VariableType.RadioButtonVertical, "Male", "Female");

            string selected = Html(sex, "2");
            // "9" matches no pick-list element.
            string unknown = Html(sex, "9");
            string radio = Html(vertical, "2");

            Assert.Contains("<option value=\"\"></option><option value=\"1\">Male</option><option selected=\"selected\" value=\"2\">Female</option>", selected);
            // The unknown value stays selected as an "INVALID VALUE" option placed ahead of the
            // real answers, so it is not lost.
            Assert.Contains("<option value=\"\"></option><option selected=\"selected\" value=\"9\">INVALID VALUE - 9</option><option value=\"1\">Male</option>", unknown);
            // A hidden empty choice lets a radio answer be cleared.
            Assert.Contains("<div class=\"RadioButton\" style=\"display: none;\">", radio);
            Assert.Contains("<input id=\"-1_2\" name=\"-1\" type=\"radio\" value=\"2\" checked=\"true\" />", radio);
            // Only answer 2 is checked.
            Assert.DoesNotContain("value=\"1\" checked", radio);
        }

        [Fact]
        public void WithoutAStoredValueTheDefaultIsShownAndSavedAndAPrintedFormShowsBlankLines()
        {
            var visit = Question(VariableType.Date);
            // The date default is stored as "20240131" and shown through ToShortDateString, so the
            // expected text follows the test machine's culture.
            visit.DefaultValue = "20240131";
            var consent = Question(VariableType.Checkbox);
            consent.DefaultValue = "1";
            var notes = Question(VariableType.Memo);

            var date = Create(visit, null);

            string shown = new DateTime(2024, 1, 31).ToShortDateString();
            Assert.Equal(new object[] { true, shown, shown }, new object[] { date.DidSetDefaultValue, date.DefaultValueSet, ((TextBox)date.Control).Text });
            // A stored value wins, so no default is set.
            Assert.False(Create(visit, "20240201").DidSetDefaultValue);
            // The checkbox default "1" renders as checked when nothing is stored.
            Assert.Equal("<span variableId=\"-1\"><input id=\"-1\" type=\"checkbox\" name=\"-1\" checked=\"checked\" /></span>", Html(consent, null));
            // In Form mode the stored memo text is left out and five line images are drawn in its
            // place.
            string formHtml = Html(notes, "stored text", DataEntryPanelRenderMode.Form);
            Assert.DoesNotContain("stored text", formHtml);
            Assert.Equal(5, Regex.Matches(formHtml, "<div><img src='/_content/images/blackDot.gif'/></div>").Count);
        }

        private class DatePage : System.Web.UI.Page
        {
            /// <summary>
            /// Null until the save button's Click handler runs.
            /// </summary>
            public bool? ValidOnSave;

            protected override void FrameworkInitialize()
            {
                base.FrameworkInitialize();
                // Event validation would reject posted values for controls this page never
                // rendered before, so it is turned off.
                EnableEventValidation = false;
                var form = new System.Web.UI.HtmlControls.HtmlForm { ID = "f" };
                var save = new System.Web.UI.WebControls.Button { ID = "save" };
                save.Click += (s, e) => ValidOnSave = IsValid;
                form.Controls.Add(new CymeVik.Web.UI.Controls.Input.Generic.DatePicker { ID = "visit", Required = true });
                form.Controls.Add(save);
                Controls.Add(form);
            }
        }

        private static DatePage PostDate(string date)
        {
            var page = new DatePage();
            // The posted __EVENTTARGET key makes the page treat the request as a postback, and
            // "save=Save" names the button, so its Click fires.
            var context = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://127.0.0.1/p.aspx", "__EVENTTARGET=&visit=" + date + "&save=Save"),
                new System.Web.HttpResponse(new System.IO.StringWriter()));
            System.Web.HttpContext.Current = context;
            // ProcessRequest runs the whole page lifecycle, so the button validates the page
            // before its Click handler records IsValid.
            page.ProcessRequest(context);
            return page;
        }

        [Fact]
        public void ARequiredDateLeftEmptyIsRefusedOnSaveAndAFilledOneIsTaken()
        {
            // The empty date fails the Required check; the filled one passes.
            Assert.False(PostDate("").ValidOnSave);
            Assert.True(PostDate("2024-01-31").ValidOnSave);
        }
    }
}
