/*
 * Shows a variable's prompt as a literal inside a panel with class PromptPanel, sized to the
 * prompt width minus WidthAdjustment.
 */
using System.Web.UI.WebControls;
using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.Variables;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class PromptPanel :VariablePanelItemBase
  {
    public PromptPanel(IVariablePanelContext item)
      : base(item)
    {
    }

    public int WidthAdjustment { get; set; }

    public override void DataBind()
    {
      base.DataBind();

      CssClass = "PromptPanel";
      int pixels = VariablePanelContext.PromptWidth;
      pixels -= this.WidthAdjustment;
      // An adjustment larger than the width, e.g. 150 minus 200, falls back to the full 150 rather
      // than a negative width.
      pixels = pixels < 0 ? VariablePanelContext.PromptWidth : pixels;
      Width = new Unit(pixels);

      string text = ((IVariable)VariablePanelContext.Variable).DataEntryPrompt;
      text = StringUtils.ReplaceCarriageReturnsWithBr(text);

      Controls.Add(new LiteralControl(text));
    }
  }
}
