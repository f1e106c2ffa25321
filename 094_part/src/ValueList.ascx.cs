using System;
using CymeVik.Web.UI;
using CymeVik.Base.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Resources.ServiceProviders;
using CymeVik.Business.DataSets;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.UI;
using CymeVik.Common.Core.Attributes;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core.State;
using CymeVik.Business.Shared;

public partial class RecodedVariables_Controls_ValueList : UpdateEntityUserControl<DataSetOutputVariableRecoded>
{
	#region Properties

	#region Profile shortcut
	/// <summary>
	/// Stategically placed property to simplify access to
	/// profile. This allows you to refer to Profile as if it
	/// existed in the code behind, for example
	/// this.Profile.Username
	/// </summary>
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get { return (this.Context.Profile as System.Web.Profile.DefaultProfile); }
	}
	#endregion

	#region Application shortcut
	/// <summary>
	/// Stategically placed property to simplify access to
	/// the app instance. This allows you to refer to 
	/// ApplicationInstance as if it were a species of property 
	/// defined in the code behind, for example
	/// this.ApplicationInstance.XYZzzz.Whatever
	/// </summary>
	protected new ASP.global_asax ApplicationInstance
	{
		get { return (this.Context.ApplicationInstance as ASP.global_asax); }
	}
	#endregion
	#endregion

    #region Save

    public override void Save()
    {
    }

    #endregion

    /// <summary>
    /// Builds a one-line summary of a recoded value's elements, joined by ", ". Numeric variables
    /// show each element as a number or a range, e.g. 3 and 5..9 give "3, 5 - 9". Other types show
    /// each chosen list item as its display name followed by its code in brackets. No elements
    /// gives an empty string.
    /// </summary>
    public string GetRecodedVariableValueElementSummary(RecodedVariableValue value)
    {
        string valueStr = "";

        foreach(RecodedVariableValueElement element in value.RecodedVariableValueElementList)
        {
            if (!CymeVik.Common.Core.Utils.StringUtils.IsEmpty(valueStr))
            {
                valueStr += ", ";
            }
           
            if (Entity.VariableType == VariableType.NUMERIC)
            {
                // A range whose begin and end match is shown as a single number.
                if (element.BeginValue == element.EndValue)
                {
                    valueStr += element.BeginValue;
                }
                else
                {
                    valueStr += element.BeginValue + " - " + element.EndValue;
                }
            }
            else
            {
                // Non-numeric elements are expected to carry a pick list element id; .Value throws
                // if it is null.
                VariablePickListElement pickListElement = Entity.GetPickListElement(element.VariablePickListElementId.Value);
                valueStr += pickListElement.DisplayName;

                valueStr += "(" + pickListElement.PickListElementValue + ")";
            }
           
        }

        return valueStr;
    }

    #region Overrides

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);

        // Binding again on postback, after events have run, keeps the list in step with any change
        // those events made.
        if (this.IsPostBack)
        {
            this.ReDataBind();
        }
    }

    #endregion

    protected void DeleteButton_Click(object sender, EventArgs e)
    {
        #region Get items

        var deleteButton = (CymeVik.Web.UI.Controls.Buttons.DeleteButton)sender;

        // Reads the first data key of the row that holds the clicked button, which is the recoded
        // value's id.
        int rvvId = this.ValueListView.GetDataKey<int>(deleteButton, 0);
        DataSetOutputVariableRecoded outputVariable = GetEntity();

        #endregion

        #region Delete

        outputVariable.DeleteRecodedVariableValue(rvvId);

        // Rebinds at once so the deleted value leaves the list.
        this.ReDataBind();

        #endregion
    }
}
