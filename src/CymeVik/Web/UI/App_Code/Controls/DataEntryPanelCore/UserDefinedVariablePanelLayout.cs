/*
 * Builds a variable panel from its custom layout template. The template is first normalized by
 * UserDefinedVariablePanelLayoutAdjuster. Then the sequence-number, prompt and required-indicator
 * tags are filled in, and the info-icon and background-color tags are removed. Every answer tag is
 * rewritten to a bare <Answer>. The text before and after the first one becomes literals around an
 * AnswerControl sized from that tag's attributes.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using VariableValue = CymeVik.Web.UI.Variables.VariableValue;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class UserDefinedVariablePanelLayout : Control, IVariablePanelContext
	{
		/// <summary>
		/// Lazy and case-insensitive, so "&lt;answer width='200'&gt;" is matched only up to its
		/// first "&gt;".
		/// </summary>
		private static readonly Regex AnswerControlRegex = new Regex("<answer.*?>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
		public DataEntryPanelDisplayContext DisplayContext { get; private set; }
		public bool ReadOnly { get; private set; }
		public VariableValue Value { get; private set; }
		public VariablePanelVariable VariablePanelContext { get; private set; }

		public UserDefinedVariablePanelLayout(DataEntryPanelDisplayContext displayContext,VariablePanelVariable variablePanelContext,VariableValue value,bool readOnly)
		{
			DisplayContext = displayContext;
			VariablePanelContext = variablePanelContext;
			Value = value;
			ReadOnly = readOnly;
		}

		public override void DataBind()
		{
			base.DataBind();

			string requiredFieldIndicator = VariablePanelContext.Variable.RequiredType == RequiredType.No ? "<div class='RequiredFieldIndicator'>&nbsp;</div>" : "<div class='RequiredFieldIndicator'>*</div>";
			// Clearing first keeps repeated DataBind calls from stacking duplicate children.
			Controls.Clear();

			StringBuilderExt layout = new StringBuilderExt(VariablePanelContext.CustomLayoutTemplate);
			UserDefinedVariablePanelLayoutAdjuster.Process(VariablePanelContext, layout);

			layout = layout.Replace("<InfoIcon>", "");
			layout = layout.Replace("<VariableSequenceNumber>", VariablePanelContext.SequenceNumber.ToString(CultureInfo.InvariantCulture));

			string prompt = VariablePanelContext.Variable.DataEntryPrompt;
			prompt = StringUtils.ReplaceCarriageReturnsWithBr(prompt);

			layout = layout.Replace("<DataEntryPrompt>", prompt);
			layout = layout.Replace("<RequiredFieldIndicator>", requiredFieldIndicator);
			layout = layout.Replace("<BackgroundColor>", "");


			// This copy keeps the original answer attributes for reading width, height and
			// multiline. It is also the text rendered when no answer tag exists.
			string layoutWithoutChange = layout.ToString();
			layout.Clear();
			layout.Append(AnswerControlRegex.Replace(layoutWithoutChange, "<Answer>"));

			// Only the first <Answer> becomes a control; any later ones stay in the trailing
			// literal.
			int idx = layout.IndexOf("<Answer>");

			// A missing tag falls through to the else branch, so the layout is shown without an
			// answer control; a tag at index 0 still gets one.
			if (idx >= 0)
			{
				string width = DataEntryPanelUtils.GetAnswerAttributeValue(layoutWithoutChange, "width");
				string height = DataEntryPanelUtils.GetAnswerAttributeValue(layoutWithoutChange, "height");
				string multilineAsString = DataEntryPanelUtils.GetAnswerAttributeValue(layoutWithoutChange, "multiline").ToLower();
				// Null when the attribute is absent, true for t, true, y or yes in any case, and
				// false for anything else, such as "no" or "1".
				bool? multiline = string.IsNullOrEmpty(multilineAsString) ? (bool?) null : (multilineAsString == "t" || multilineAsString == "true" || multilineAsString == "y" || multilineAsString == "yes");

				LiteralControl pre = new LiteralControl(layout.Substring(0, idx));
				LiteralControl post = new LiteralControl(layout.ToString().Substring(idx + "<Answer>".Length));

				Controls.Add(pre);
				AnswerControl answerControl = new AnswerControl(this, Value, width, height, multiline);
				answerControl.DataBind();
				Controls.Add(answerControl);

				Controls.Add(post);
			}
			else
			{
				Controls.Add(new LiteralControl(layoutWithoutChange));
			}
		}
	}
}
