/*
 * Medication group list control whose search button filters rows by group name, description or
 * export name, with the list view supplied to ListUserControl through GetListView.
 */
using System;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.ControlWrappers;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Data;
using CymeVik.Data.Xsd;
using CymeVik.Business;
using CymeVik.Business.MedicationsNS;

public partial class MedicationGroups_Controls_List : ListUserControl<MedicationGroupDataSet.MedicationGroupRow>
{

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // A typed DataSet row throws when a DBNull column is read, so a missing description is
        // checked with IsDescriptionNull and searched as an empty string.
        PerformSearch(SearchText.Text, mg => TextSearcher.IsMatch(mg.MedicationGroupName, mg.IsDescriptionNull() ? "" : mg.Description, mg.DataExportName));
    }

    #region ListUserControl<ObjectType> Members

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion
}
