/*
 * Renders the variable's data-entry prompt, with carriage returns turned into breaks, in a panel
 * narrowed by WidthAdjustment.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class PromptPanel : VariablePanelItemBase
	{
		public int WidthAdjustment { get; set; }

		public PromptPanel(IVariablePanelContext item)
			: base(item)
		{}

		public override void DataBind()
		{
			base.DataBind();

			CssClass = "PromptPanel";

			int width = VariablePanelContext.PromptWidth;
			width = width - WidthAdjustment;
			// A negative result falls back to the unadjusted width: 200 − 50 gives 150, but 40 −
			// 50 gives 40.
			width = width < 0 ? VariablePanelContext.PromptWidth : width;

			Width = new Unit(width);

			string prompt = VariablePanelContext.Variable.DataEntryPrompt;
			prompt = StringUtils.ReplaceCarriageReturnsWithBr(prompt);

			Controls.Add(new LiteralControl(prompt));
		}
	}
}
