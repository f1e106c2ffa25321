/*
 * Lays out the answer area for one variable. On DataBind it reads the stored value from the item
 * provider, along with the document id for document variables, and builds an AnswerControl from
 * them. It places that control alone or in a one-row table beside an HTML-encoded suffix, then
 * binds the control.
 */
using System;
using System.Web.UI;

using CymeVik.Business;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Variables;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class AnswerPanel : VariablePanelItemBase
	{
		public AnswerControl AnswerControl { get; private set; }

		public AnswerPanel(IVariablePanelContext item)
			: base(item)
		{
		}

		public override void DataBind()
		{
			base.DataBind();

			CssClass = "AnswerPanel";

			IVariableExt variable = VariablePanelContext.Variable;
			string initialValue = DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType);
			// A document id is looked up only for Document variables; for all other types it is
			// null.
			int? initialDocId = variable.VariableType == VariableType.Document ? DisplayContext.ItemProvider.GetDocumentId(variable.VariableId) : null;
			VariableValue varValue = new VariableValue(initialValue, initialDocId);
			AnswerControl = new AnswerControl(this, varValue);

			string suffix = VariablePanelContext.Variable.AnswerControlSuffix;

			if (!String.IsNullOrEmpty(suffix))
			{
				// Encoding comes before the replacements so the only markup in the suffix is the
				// inserted line breaks. "\r\n" is replaced before "\n" so a Windows line break
				// becomes one "<br />", not two.
				suffix = System.Web.HttpUtility.HtmlEncode(suffix);
				suffix = suffix.Replace("\r\n", "<br />");
				suffix = suffix.Replace("\n", "<br />");
				suffix = String.Format("<span class='AnswerControlSuffix'>{0}</span>", suffix);

				Controls.Add(new LiteralControl("<table cellspacing='0' cellpadding='0' class='AnswerSuffixTable'><tr><td>"));
				Controls.Add(AnswerControl);
				Controls.Add(new LiteralControl("</td><td>"));
				Controls.Add(new LiteralControl(suffix));
				Controls.Add(new LiteralControl("</td></tr></table>"));
			}
			else
			{
				Controls.Add(AnswerControl);
			}

			// The answer control is bound after it has been added to this panel's Controls.
			AnswerControl.DataBind();
		}
	}
}
