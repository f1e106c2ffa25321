/*
 * Edits a Project's data-entry script; Save copies the code text area's text onto the bound
 * entity.
 */
using System.Drawing.Printing;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

public class Projects_Controls_JavaScriptCode : UpdateEntityUserControl<Project>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
    protected CodeTextArea DataEntryScript;

    public override void Save()
    {
        // Fully qualified because the TextBox alias names the generic input type instead.
        Entity.DataEntryScript = ((System.Web.UI.WebControls.TextBox)DataEntryScript).Text;
    }
}
