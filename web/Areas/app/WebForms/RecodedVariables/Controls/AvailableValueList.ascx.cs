/*
 * A list user control that shows a variable's pick-list elements, each with an "Included"
 * checkbox, and builds recoded values from the checked ones. AddElements and
 * IsAtLeastOnePickListElementChecked both walk the list's current items and find that checkbox in
 * each. The caller sets Distributions, and the item template asks GetDistributionValue for counts
 * from it. On postback, OnPreRender rebinds the list after event handlers have run.
 */
using System;
using System.Collections.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

using System.Web.UI.WebControls;

using CymeVik.Web.UI.Controls.Input.DataBound;
using CymeVik.Web.UI.Controls.ListViews;

using CymeVik.Business.DataSets;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Controls.Input.Generic;

using CheckBox = CymeVik.Web.UI.Controls.Input.Generic.CheckBox;

public class RecodedVariables_Controls_AvailableValueList : ListUserControl<VariablePickListElementDataSet.VariablePickListElementRow>
{
    protected CymeVik.Web.UI.App_Code.VariablePickListElementRowListView ListView;
    protected CheckBox Included;

    /// <summary>
    /// Maps an element value to its count. When this is null, GetDistributionValue returns null
    /// instead of a count.
    /// </summary>
    public IDictionary<double, int> Distributions { get; set; }

    public override ListViewDecorator GetListView()
    {
        return this.ListView;
    }

    /// <summary>
    /// Appends to the existing RecodedVariableValueElementList without clearing it, so calling it
    /// twice adds duplicates. It reads the items as they stand, and on postback OnPreRender rebinds
    /// them later in the page cycle.
    /// </summary>
    public void AddElements(RecodedVariableValue recodedVariable)
    {
        foreach (ListViewDataItem item in ListView.Items)
        {
            CheckBox cb = (CheckBox)item.FindControl("Included");

            if (cb.Checked)
            {
                // The checkbox's ItemData holds the pick-list element id, converted to int here.
                int variablePickListElementId = TypeConvert.ChangeType<int>(cb.ItemData);

                RecodedVariableValueElement element = new RecodedVariableValueElement();
                element.VariablePickListElementId = variablePickListElementId;

                recodedVariable.RecodedVariableValueElementList.Add(element);
            }
        }
    }

    public bool IsAtLeastOnePickListElementChecked
    {
        get
        {
            foreach (ListViewDataItem item in ListView.Items)
            {
                CheckBox cb = (CheckBox)item.FindControl("Included");

                if (cb.Checked)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// With Distributions set to {1.0: 5}, a value of 1.0 gives 5 and a value of 2.0 gives 0. If
    /// Distributions is null, every value gives null.
    /// </summary>
    protected int? GetDistributionValue(double variablePickListElementValue)
    {
        if (this.Distributions != null)
        {
            if (this.Distributions.ContainsKey(variablePickListElementValue))
            {
                return this.Distributions[variablePickListElementValue];
            }
            else
            {
                return 0;
            }
        }

        return null;
    }

    #region Event Handlers

    protected override void OnPreRender(EventArgs e)
	{
		base.OnPreRender(e);

		// Rebinding only on postback keeps the list in step after handlers have changed its data;
		// the first request binds elsewhere.
		if (IsPostBack)
		{
			this.ReDataBind();
		}
	}
    #endregion
}
