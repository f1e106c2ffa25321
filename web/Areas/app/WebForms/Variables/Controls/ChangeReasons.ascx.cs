/*
 * Lists change reasons for a ChangedValueCollection and stores each reason typed into a row's text
 * box on the entry whose id is that box's ItemData.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.App_Code;

public partial class Variables_Controls_ChangeReasons : EntityUserControl<ChangedValueCollection>
{
    public void Save()
    {
    }

    public override void DataBind()
    {
        ListView.Items.Clear();
        base.DataBind();
    }

    protected void ChangeReason_TextChanged(object sender, EventArgs e)
	{
        var tb = (TextBox) sender;

        var idProperty = TypeConvert.ChangeType<int>(tb.ItemData);

        Entity.SetChangeReason(idProperty, tb.Text);
	}

}
