/*
 * Declares an encounter update user control based on UpdateEntityUserControl whose own members
 * hold no logic: Page_Load does nothing, Save overrides the base with an empty body, and
 * GetCompletionStatusLabel returns "No" for every status.
 */
using CymeVik.Business.IntervalsNS;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Data.Xsd;
using System;
using System.Transactions;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Business.DataEntry.Data;
using CymeVik.Business.Managers;
using CymeVik.Data.Xsd.Utils;
using Telerik.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Web.UI.Controls.Buttons.Extenders;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Properties;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.UI.Variables;
using CymeVik.Web.UI.Controls.Validators;

public class Encounters_Controls_Update : UpdateEntityUserControl<EncounterDataSet.EncounterRow>
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected string GetCompletionStatusLabel(DataCompletionStatus status)
    {
        // Unlike the list control's version, this ignores the status, uses no resource text and
        // never throws.
        return "No";
    }

    public override void Save()
    {
    }
}
