/*
 * Renders one variable's data-entry area from its custom layout template. The adjuster processes
 * the template first. Placeholders are then filled with the sequence number, the prompt (with line
 * breaks turned into br tags) and a required-field marker, and the info icon and background color
 * placeholders are blanked. Every answer tag is rewritten to a bare Answer tag, and the text is
 * split at the first one into two literals around an AnswerControl. Without an answer tag, the
 * whole template becomes one literal.
 */
using System;
using System.Web.UI;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Variables;
using System.Text.RegularExpressions;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class UserDefinedVariablePanelLayout : Control, IVariablePanelContext
  {
    public DataEntryPanelDisplayContext DisplayContext { get; private set; }
    public bool ReadOnly { get; private set; }
    public VariableValue Value { get; private set; }
    public VariablePanelVariable VariablePanelContext { get; private set; }

    public UserDefinedVariablePanelLayout(DataEntryPanelDisplayContext displayContext, VariablePanelVariable variablePanelContext, VariableValue value, bool readOnly)
    {
      DisplayContext = displayContext;
      VariablePanelContext = variablePanelContext;
      Value = value;
      ReadOnly = readOnly;
    }

    public override void DataBind()
    {
      base.DataBind();

      string requiredFieldIndicator = VariablePanelContext.Variable.RequiredType == RequiredType.Required ? "<div class='RequiredFieldIndicator'>*</div>" : "<div class='RequiredFieldIndicator'>&nbsp;</div>";
      // Clearing first keeps a repeated DataBind from stacking duplicate children.
      Controls.Clear();
      StringBuilderExt template = new StringBuilderExt(VariablePanelContext.CustomLayoutTemplate);
      UserDefinedVariablePanelLayoutAdjuster.Process(VariablePanelContext, template);
      template = template.Replace("<InfoIcon>", "");
      template = template.Replace("<VariableSequenceNumber>", VariablePanelContext.SequenceNumber.ToString());
      string promptText = CymeVik.Common.Core.Utils.StringUtils.ReplaceCarriageReturnsWithBr(((IVariable)VariablePanelContext.Variable).DataEntryPrompt);
      template = template.Replace("<DataEntryPrompt>", promptText);
      template = template.Replace("<RequiredFieldIndicator>", requiredFieldIndicator);
      template = template.Replace("<BackgroundColor>", "");
      // Kept before the answer tag is rewritten, since the width, height and multiline attributes
      // are read from this text below.
      string strTemplate = template.ToString();
      template.Clear();

      // The lazy match stops at the first closing bracket, so a tag like answer width="200" is
      // replaced whole; the dot does not cross line breaks.
      Regex regex = new Regex("<answer.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
      template.Append(regex.Replace(strTemplate, "<Answer>"));

      int indexAnswer = template.IndexOf("<Answer>");
      if (indexAnswer >= 0)
      {
        string width = DataEntryPanelUtils.GetAnswerAttributeValue(strTemplate, "width");
        string height = DataEntryPanelUtils.GetAnswerAttributeValue(strTemplate, "height");
        string multilineAsString = DataEntryPanelUtils.GetAnswerAttributeValue(strTemplate, "multiline").ToLower();
        // An empty value gives null, meaning not specified; t, true, y or yes in any case give
        // true, so "No" gives false.
        bool? multiline = string.IsNullOrEmpty(multilineAsString) ? (bool?)null : (multilineAsString == "t" || multilineAsString == "true" || multilineAsString == "y" || multilineAsString == "yes");

        LiteralControl c1 = new LiteralControl(template.Substring(0, indexAnswer));
        LiteralControl c2 = new LiteralControl(template.ToString().Substring(indexAnswer + "<Answer>".Length));
        Controls.Add(c1);
        AnswerControl answerControl = new AnswerControl(this, Value, width, height, multiline);
        answerControl.DataBind();
        Controls.Add(answerControl);
        Controls.Add(c2);
      }
      else
      {
        LiteralControl c = new LiteralControl(strTemplate);
        Controls.Add(c);
      }
    }
  }
}
