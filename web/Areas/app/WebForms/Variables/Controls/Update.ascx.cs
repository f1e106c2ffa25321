/*
 * Edits a Variable through four child section controls: Save hands off to each section in turn,
 * and Validate rejects a categorical type with no pick-list elements before falling back to the
 * base validation.
 */
using System.Web.Profile;
using System.Web.UI;
using ASP;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;

public class Variables_Controls_Update : UpdateEntityUserControl<Variable>
{
    protected Variables_Controls_Attributes Attributes;
    protected Variables_Controls_PickLists PickLists;
    protected Variables_Controls_MissingValues MissingValues;
    protected Variables_Controls_Layout Layout;

    protected global_asax ApplicationInstance => (global_asax) Context.ApplicationInstance;

    protected DefaultProfile Profile => (DefaultProfile) Context.Profile;

    public override void Save()
    {
        Attributes.Save();
        Layout.Save();
        MissingValues.Save();
        PickLists.Save();
    }

    public override bool Validate()
    {
        Variable variable = Entity;
        // The type is read from the Attributes control, not from the entity.
        VariableType VariableType = Attributes.NewVariableType;
        if (VariableType.IsCategorical() && variable.PickListElements.Count == 0)
        {
            // Adds a failed entry to the page's validators and returns false, so base validation
            // is skipped.
            Page.Validators.Add(new FailedValidation("NoPickListElements"));
            return false;
        }
        return base.Validate();
    }
}
