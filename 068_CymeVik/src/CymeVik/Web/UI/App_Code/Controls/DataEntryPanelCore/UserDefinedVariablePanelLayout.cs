/*
 * Turns a variable's custom HTML layout template into controls. DataBind first adjusts the
 * template through UserDefinedVariablePanelLayoutAdjuster, then fills in the sequence number,
 * prompt and required-marker tokens. It then rewrites answer tags to a bare form and splits the
 * text around the first one, so an AnswerControl sits between two literal controls. The class
 * passes itself to AnswerControl as the IVariablePanelContext.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Variables;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class UserDefinedVariablePanelLayout : Control, IVariablePanelContext
    {
        /// <summary>
        /// Matches an answer tag, in any case and with any attributes, up to its first '&gt;', e.g.
        /// &lt;ANSWER width='80'&gt;.
        /// </summary>
        private static readonly Regex AnswerControlRegex = new Regex("<answer.*?>", RegexOptions.Multiline | RegexOptions.IgnoreCase);
        
        public DataEntryPanelDisplayContext DisplayContext { get; private set; }
        public bool ReadOnly { get; private set; }
        public VariableValue Value { get; private set; }
        public CymeVik.Business.Variables.ValueProcessor.VariablePanelVariable VariablePanelContext { get; private set; }

        public UserDefinedVariablePanelLayout(DataEntryPanelDisplayContext displayContext, CymeVik.Business.Variables.ValueProcessor.VariablePanelVariable variablePanelContext
                                              , VariableValue value, bool readOnly)
        {
            DisplayContext = displayContext;
            VariablePanelContext = variablePanelContext;
            Value = value;
            ReadOnly = readOnly;
        }

        public override void DataBind()
        {
            base.DataBind();

            var requiredIndicator = VariablePanelContext.Variable.RequiredType == CymeVik.Common.Core.Enums.RequiredType.NonRequired
                ? "<div class='RequiredFieldIndicator'>&nbsp;</div>" 
                : "<div class='RequiredFieldIndicator'>*</div>";

            // Clearing first keeps a repeated DataBind from adding a second copy of the layout.
            Controls.Clear();

            var layout = new StringBuilderExt(VariablePanelContext.CustomLayoutTemplate);

            // The adjuster runs before the tokens are replaced, so it sees the template text as
            // the user wrote it.
            UserDefinedVariablePanelLayoutAdjuster.Process(VariablePanelContext, layout);

            //info icon is removed to avoid inconsistencies between the page preview and the data entry panel
            layout = layout.Replace("<InfoIcon>", "");
            layout = layout.Replace("<VariableSequenceNumber>", VariablePanelContext.SequenceNumber.ToString(CultureInfo.InvariantCulture));

            var dataEntryPrompt = VariablePanelContext.Variable.DataEntryPrompt;
            dataEntryPrompt = StringUtils.ReplaceCarriageReturnsWithBr(dataEntryPrompt);

            layout = layout.Replace("<DataEntryPrompt>", dataEntryPrompt);
            layout = layout.Replace("<RequiredFieldIndicator>", requiredIndicator);
            layout = layout.Replace("<BackgroundColor>", "");

            // layoutString is captured before the answer tags lose their attributes, which is why
            // width, height and multiline can still be read from it below.
            var layoutString = layout.ToString();
            layout.Clear();
            layout.Append(AnswerControlRegex.Replace(layoutString, "<Answer>"));

            var index = layout.IndexOf("<Answer>");
            // Only the first <Answer> gets a control; an index of 0, meaning a template that
            // starts with the tag, also gets one.
            if (index >= 0)
            {
                var width = DataEntryPanelUtils.GetAnswerAttributeValue(layoutString, "width");
                var height = DataEntryPanelUtils.GetAnswerAttributeValue(layoutString, "height");
                // "t", "true", "y" or "yes" in any case give true, any other non-empty text gives
                // false, and an empty value gives null, leaving the choice to AnswerControl.
                var multilineString = DataEntryPanelUtils.GetAnswerAttributeValue(layoutString, "multiline").ToLower();
                var multiline = !string.IsNullOrEmpty(multilineString) 
                    ? multilineString == "t" || multilineString == "true" || multilineString == "y" || multilineString == "yes"
                    : (bool?)default(bool?);

                // Text before the first <Answer> goes to t1 and text after it goes to t2; for
                // "<td><Answer></td>", index is 4, t1 is "<td>" and t2 is "</td>".
                var t1 = new LiteralControl(layout.Substring(0, index));
                var t2 = new LiteralControl(layout.ToString().Substring(index + "<Answer>".Length));

                Controls.Add(t1);
                var answerControl = new AnswerControl(this, Value, width, height, multiline);
                answerControl.DataBind();
                Controls.Add(answerControl);
                Controls.Add(t2);
            }
            else
            {
                // With no answer tag, the whole template is shown as text and no input control is
                // created.
                Controls.Add(new LiteralControl(layoutString));
            }
        }
    }
}
