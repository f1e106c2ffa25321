/*
 * Extends TextArea into a code editor. When the control is editable, it hides the textarea and
 * registers a startup script that asks the client-side "app" module to create an editor for this
 * control's client ID, using the "chrome" theme and CodeLanguage. Render writes the textarea
 * followed by a div with the id ClientID + "_Editor" that holds the HTML-encoded text.
 */
using System.Web.UI;
using System.Web.Security.AntiXss;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class CodeTextArea : TextArea
    {
        #region Properties

        public string CodeLanguage { get; set; }
        
        #endregion

        #region Constructors

        public CodeTextArea()
        {
            // The defaults are JavaScript, 100px tall and the full width. The div written in
            // Render copies both sizes.
            CodeLanguage = "javascript";
            Height = new System.Web.UI.WebControls.Unit ("100px");
            Width = new System.Web.UI.WebControls.Unit ("100%");
        }

        #endregion

        #region Overrides

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            writer.Write("<div class='codeEditor' id='" + ClientID + "_Editor' style='width: " + Width.ToString() + ";height: " +  Height.ToString() + "; background: white;'>");
            // HTML-encodes the text so it shows as literal text rather than markup. Passing false
            // asks for numeric character references instead of named entities.
            writer.Write(AntiXssEncoder.HtmlEncode(Text, false));
            writer.Write("</div>");
        }

        protected override void OnPreRender (System.EventArgs e)
        {
            // A read-only control keeps the textarea visible and registers no script, so the text
            // is shown both in the textarea and in the div.
            if (!ReadOnly)
            {
                Style ["display"] = "none";
                base.OnPreRender(e);

                string call = "require(['app'], function(app) { app.createEditor('" + ClientID + "', '" +
                    "chrome" +
                    "', '" + CodeLanguage +
                        "'); });";
                // The script key includes the client ID so several editors on one page each register
                // their own script.
                ScriptManager.RegisterStartupScript (this, GetType(), "CodeTextArea" + ClientID, call, true);
            }
            else
            {
                base.OnPreRender(e);
            }
        }
        #endregion
    }
}
