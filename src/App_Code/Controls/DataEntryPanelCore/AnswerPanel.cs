/*
 * Renders the answer area of one variable panel: an AnswerControl built from the provider's stored
 * value, followed by an optional HTML-encoded suffix.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace App_Code.Controls.DataEntryPanelCore
{
  public class AnswerPanel : VariablePanelItemBase
  {
    public AnswerPanel( IVariablePanelContext item )
      : base( item )
    {
    }

    public override void DataBind()
    {
      base.DataBind();
      CssClass = "AnswerPanel";

      var variable = VariablePanelContext.Variable;
      var existingValue = DisplayContext.ItemProvider.GetVariableValue( variable.VariableId, variable.VariableType );
      // Document variables also carry their document id; other types pass null.
      int? documentId = variable.VariableType == VariableType.Document ? DisplayContext.ItemProvider.GetDocumentId( variable.VariableId ) : ( int? ) null;
      var value = new CymeVik.Web.UI.Variables.VariableValue( existingValue, documentId );
      var control = new AnswerControl( this, value );
      Controls.Add( control );

      string suffix = VariablePanelContext.Variable.AnswerControlSuffix;

      if( ! string.IsNullOrEmpty( suffix ) )
      {
        suffix = System.Web.HttpUtility.HtmlEncode( suffix );
        // CRLF is replaced before LF so that each Windows line break yields one <br />. Example:
        // kg\r\nper day becomes kg<br />per day.
        suffix = suffix.Replace( "\r\n", "<br />" );
        suffix = suffix.Replace( "\n", "<br />" );
        Controls.Add( new LiteralControl( suffix ) );
      }

      // The control is bound only after both it and the suffix are in the control tree.
      control.DataBind();
    }
  }
}
