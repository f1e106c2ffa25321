/*
 * Reads one variable's stored answer, and its document id for document or signature types, then
 * places an AnswerControl for it, followed by an optional text suffix in a two-cell table.
 */
using System.Web;
using System.Web.UI;
using CymeVik.Business.Documents;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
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
			this.CssClass = "AnswerPanel";

			var variable = VariablePanelContext.Variable;
			var value = DisplayContext.ItemProvider.GetVariableValue(variable.VariableId, variable.VariableType);
			var documentId = variable.VariableType.IsDocumentOrSignature() ? DisplayContext.ItemProvider.GetDocumentId(variable.VariableId) : default(int?);
			var variableValue = new VariableValue(value, documentId);

			AnswerControl = new AnswerControl(this, variableValue);

			var answerControlSuffix = VariablePanelContext.Variable.AnswerControlSuffix;
			if (!string.IsNullOrEmpty(answerControlSuffix))
			{
				// The suffix is HTML-encoded before line breaks become <br /> tags, so only those
				// tags are live markup; \r\n is replaced before \n so a Windows break gives one
				// tag and no stray carriage return.
				answerControlSuffix = HttpUtility.HtmlEncode(answerControlSuffix);
				answerControlSuffix = answerControlSuffix.Replace("\r\n", "<br />");
				answerControlSuffix = answerControlSuffix.Replace("\n", "<br />");
				answerControlSuffix = string.Format("<span class='AnswerControlSuffix'>{0}</span>", answerControlSuffix);
				Controls.Add(new LiteralControl("<table cellspacing='0' cellpadding='0' class='AnswerSuffixTable'><tr><td>"));
				Controls.Add(AnswerControl);
				Controls.Add(new LiteralControl("</td><td>"));
				Controls.Add(new LiteralControl(answerControlSuffix));
				Controls.Add(new LiteralControl("</td><tr></table>"));
			}
			else
				Controls.Add(AnswerControl);
			// The control joins the tree before it binds, so its UniqueID reflects its final
			// place.
			AnswerControl.DataBind();
		}
	}
}
