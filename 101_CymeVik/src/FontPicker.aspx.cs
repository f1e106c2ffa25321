/*
 * Font picker test page that reports selector events by adding literals to the Results container.
 * Page_Load binds only on first load and clears Results on every request, so each response shows
 * only the messages added by that request's change handlers. The Bold, Italic and Underline
 * handlers each add a one-line notice. OnChanged lists the name, size, colours and style flags of
 * the selector's font info, one per line.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Business.Managers;
using CymeVik.Business.Workspaces;

public partial class Tests_FontPicker : System.Web.UI.Page
{
    protected override void OnInit(EventArgs e)
    {
        base.OnInit(e);
    }

    protected void BoldChanged(object sender, EventArgs e)
    {
        Results.Controls.Add(new LiteralControl("Bold Changed"));
    }

    protected void ItalicChanged(object sender, EventArgs e)
    {
        Results.Controls.Add(new LiteralControl("Italic Changed"));
    }

    protected void OnChanged(object sender, EventArgs e)
    {
        // The cast throws if this handler is wired to a sender that is not a font selector.
        FontInfoSelector selector = (FontInfoSelector)sender;
        FontInfo info = selector.FontInfo;

        Results.Controls.Add(new LiteralControl("Font Name: " + info.FontName + "<br>"));
        Results.Controls.Add(new LiteralControl("Font Size: " + info.Size + "<br>"));
        Results.Controls.Add(new LiteralControl("Background: " + info.BackColor + "<br>"));
        Results.Controls.Add(new LiteralControl("Foreground: " + info.ForeColor + "<br>"));
        Results.Controls.Add(new LiteralControl("Bold: " + info.Bold + "<br>"));
        Results.Controls.Add(new LiteralControl("Italic: " + info.Italic + "<br>"));
        Results.Controls.Add(new LiteralControl("Underlined: " + info.Underline + "<br>"));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            DataBind();

        
        
        Results.Controls.Clear();
    }

    protected void UnderlineChanged(object sender, EventArgs e)
    {
        Results.Controls.Add(new LiteralControl("Underline Changed"));
    }
}
