/*
 * Medication list control that exposes resource keys for its add, delete and cannot-be-deleted
 * texts, an import flag, a refresh button and a text search. Searching and rebinding go through
 * ListUserControl, which gets its list view from GetListView.
 */
using System;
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
using CymeVik.Business.MedicationsNS;

public partial class Medications_Controls_List : ListUserControl<MedicationDataSet.MedicationRow>
{
    /// <summary>
    /// Defaults to the key set at the bottom of the class, so a page only needs to set it to use
    /// different text.
    /// </summary>
    public String AddButtonResourceKey
    {
        get
        {
            return _addButtonResourceKey;
        }
        set
        {
            _addButtonResourceKey = value;
        }
    }

    public String CannotBeDeletedResourceKey
    {
        get
        {
            return _cannotBeDeletedResourceKey;
        }
        set
        {
            _cannotBeDeletedResourceKey = value;
        }
    }

    public String DeleteButtonResourceKey
    {
        get
        {
            return _deleteButtonResourceKey;
        }
        set
        {
            _deleteButtonResourceKey = value;
        }
    }

    /// <summary>
    /// Kept in ViewState so the value survives postbacks; when it was never set, the
    /// null-coalescing yields false.
    /// </summary>
    public Boolean AllowImport
    {
        get { return (Boolean)(ViewState["AllowImport"] ?? false); }
        set { ViewState["AllowImport"] = value; }
    }

    protected void RefreshButton_Click(object sender, EventArgs e)
    {
        // The cache is cleared before the rebind.
        ClearCache();
        ReDataBind();
    }

    protected void SubmitButton_Click(object sender, EventArgs e)
    {
        // A medication matches when the search text matches its generic name, trade name or export
        // name.
        PerformSearch(SearchText.Text, m => TextSearcher.IsMatch(m.GenericName,m.TradeName,m.DataExportName));
    }

    #region ListUserControl<MedicationDataSet.MedicationRow> Members

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    #endregion
    /// <summary>
    /// Default resource keys, which the public properties above can replace.
    /// </summary>
    private string _addButtonResourceKey = "AddMedication";
    private string _deleteButtonResourceKey = "Delete";
    private string _cannotBeDeletedResourceKey = "CannotBeDeleted";
}
