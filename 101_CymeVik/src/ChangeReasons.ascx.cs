/*
 * Lists changed values, each with a text box for a reason; every text change writes the reason
 * straight into the bound ChangedValueCollection, keyed by the id in the box's ItemData.
 */
using System;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;

public partial class Variables_Controls_ChangeReasons : EntityUserControl<ChangedValueCollection>
{
    public void Save()
    {
    }

    public override void DataBind()
    {
        this.ListView.Items.Clear();
        base.DataBind();
    }

    protected void ChangeReason_TextChanged(object sender, EventArgs e)
    {
        var textBox = (TextBox) sender;
        var id = TypeConvert.ChangeType<int>(textBox.ItemData);
        this.Entity.SetChangeReason(id, textBox.Text);
    }
}
