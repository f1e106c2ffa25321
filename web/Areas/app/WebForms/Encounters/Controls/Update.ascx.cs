/*
 * Encounter update user control: Page_Load and Save do no work, and GetCompletionStatusLabel
 * returns "No" for any status it is given.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;


public partial class Encounters_Controls_Update : UpdateEntityUserControl<EncounterDataSet.EncounterRow>
{
    #region Event Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
    }
    #endregion

    #region Implementation

    protected string GetCompletionStatusLabel(DataCompletionStatus status)
    {
        return "No";
    }


    public override void Save()
    {

    }
    #endregion
}
