/*
 * Shows pick-list elements as a list in which each row has an "Included" checkbox. AddElements
 * turns the checked rows into elements of a recoded variable value, and
 * IsAtLeastOnePickListElementChecked reports whether any row is checked. GetDistributionValue
 * supplies a per-value count from Distributions, which the caller sets. On postback the list is
 * bound again just before rendering.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using CymeVik.Business;
using CymeVik.Business.DataSets;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Infrastructure;
using ASP;

using CheckBox = CymeVik.Web.UI.Controls.Input.Generic.CheckBox;

public partial class RecodedVariables_Controls_AvailableValueList : ListUserControl<VariablePickListElementDataSet.VariablePickListElementRow>
{

    #region Public properties

    /// <summary>
    /// Maps a pick-list element's value to its count; leaving it null makes every lookup return
    /// null.
    /// </summary>
    public IDictionary<decimal, int> Distributions { get; set; }

    #endregion

    #region Public methods

    public override ListViewDecorator GetListView()
    {
        return ListView;
    }

    public void AddElements(RecodedVariableValue recodedVariable)
    {
        
        foreach (ListViewItem item in ListView.Items)
        {
            CheckBox includedCheckBox = (CheckBox)item.FindControl("Included");

            if (includedCheckBox.Checked)
            {
                // The row's element id is read back from the checkbox's ItemData rather than from
                // the bound row.
                int variablePickListElementId = TypeConvert.ChangeType<int>(includedCheckBox.ItemData);

                // Checked ids are appended without clearing the list first, so calling this twice
                // on the same value adds each id again.
                recodedVariable.RecodedVariableValueElementList.Add(new RecodedVariableValueElement
                {
                    VariablePickListElementId = variablePickListElementId
                });
            }
        }
        
    }


    public bool IsAtLeastOnePickListElementChecked
    {
        get
        {
            // Stops at the first checked row; an empty list returns false.
            foreach (ListViewItem item in ListView.Items)
            {
                CheckBox includedCheckBox = (CheckBox)item.FindControl("Included");

                if (includedCheckBox.Checked)
                {
                    return true;
                }
            }

            return false;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// With Distributions {1.0 → 5}, value 1.0 gives 5 and 2.0 gives 0; with Distributions null,
    /// both give null.
    /// </summary>
    protected int? GetDistributionValue(decimal variablePickListElementValue)
    {
        if (this.Distributions == null)
        {
            return null;
        }

        if (this.Distributions.ContainsKey(variablePickListElementValue))
        {
            return this.Distributions[variablePickListElementValue];
        }
        else
        {
            return 0;
        }
    }
    #endregion

    #region Event handlers

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);


        // Rebinding happens in pre-render, after postback event handlers have already read the
        // checkbox states of the existing items.
        if (IsPostBack)
        {
            this.ReDataBind();
        }
    }
    #endregion
}
