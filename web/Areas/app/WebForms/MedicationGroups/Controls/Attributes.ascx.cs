/*
 * Copies the four edited text fields of the form into the medication group entity supplied by the
 * base control. Save only assigns entity properties from the controls' current text, so the posted
 * values must already be loaded into the controls when it runs.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Business;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data;
using CymeVik.Data.Xsd;

using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Core.UserControls;

public class MedicationGroups_Controls_Attributes : UpdateEntityUserControl<MedicationGroup>
{
    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary1;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MedicationGroupName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextArea Description;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox DataExportName;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox UnitOfMeasure;

    public override void Save()
    {
        // The entity comes from the base class and is changed in place; no value is validated or
        // trimmed here.
        MedicationGroup mg = this.Entity;

        // Save what was on the screen to the entity
        mg.MedicationGroupName = this.MedicationGroupName.Text;
        mg.Description = this.Description.Text;
        mg.DataExportName = this.DataExportName.Text;
        mg.UnitOfMeasure = this.UnitOfMeasure.Text;
    }
}
