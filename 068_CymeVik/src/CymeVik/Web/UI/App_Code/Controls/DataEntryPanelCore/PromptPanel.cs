/*
 * Renders a variable's data-entry prompt as a styled panel whose width is the context's prompt
 * width less WidthAdjustment, with carriage returns turned into line breaks by StringUtils.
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
        {
        }

        public override void DataBind()
        {
            base.DataBind();

            CssClass = "PromptPanel";

            var width = VariablePanelContext.PromptWidth;
            width = width - WidthAdjustment;
            // Falls back to the full width when the adjustment would make it negative: 200 less 50
            // gives 150, but 30 less 50 gives -20, so 30 is used.
            width = width < 0 ? VariablePanelContext.PromptWidth : width;
            Width = new Unit(width);

            var dataEntryPrompt = VariablePanelContext.Variable.DataEntryPrompt;
            dataEntryPrompt = StringUtils.ReplaceCarriageReturnsWithBr(dataEntryPrompt);

            Controls.Add(new LiteralControl(dataEntryPrompt));
        }
    }
}
