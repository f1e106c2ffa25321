/*
 * Test page that reports events from a FontInfoSelector by appending text to the Results
 * container. Page_Load binds data on the first request and clears Results on every request.
 * Postback change events run after Page_Load, so Results ends up holding only the messages from
 * the current postback. The bold, italic and underline handlers each add a short notice, and
 * OnChanged lists every property of the selected font, one per line.
 */
using System;
using System.Web.UI;
using CymeVik.Web.UI.App_Code.Controls;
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
        // Assumes the event was raised by a FontInfoSelector; any other sender makes this cast
        // throw.
        FontInfoSelector fontInfoSelector = (FontInfoSelector)sender;
        FontInfo font = fontInfoSelector.FontInfo;

        Results.Controls.Add(new LiteralControl("Font Name: " + font.FontName + "<br>"));
        Results.Controls.Add(new LiteralControl("Font Size: " + font.Size + "<br>"));
        Results.Controls.Add(new LiteralControl("Background: " + font.BackColor + "<br>"));
        Results.Controls.Add(new LiteralControl("Foreground: " + font.ForeColor + "<br>"));
        Results.Controls.Add(new LiteralControl("Bold: " + font.Bold + "<br>"));
        Results.Controls.Add(new LiteralControl("Italic: " + font.Italic + "<br>"));
        Results.Controls.Add(new LiteralControl("Underlined: " + font.Underline + "<br>"));
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataBind();
        }

        Results.Controls.Clear();
    }

    protected void UnderlineChanged(object sender, EventArgs e)
    {
        Results.Controls.Add(new LiteralControl("Underline Changed"));
    }
}
