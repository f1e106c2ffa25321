/*
 * Code-behind for a dialog whose change-reasons control takes its data from the data cache.
 * ChangeReasons_GetData returns the ChangedValueCollection stored under its key, and OnSubmit
 * always returns true without doing any work of its own.
 */
using App_Code; 
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Events;
using CymeVik.Web.UI.Controls.Exceptions;
using CymeVik.Web.UI.Core.InformationPages;
using CymeVik.Web.UI.Core.Pages;

using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Session;
using CymeVik.Core.Value;
using CymeVik.Business.Projects;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;

public partial class Variables_EnterChangeReasons : CymeVik.Web.UI.Core.Pages.PopupDialogBasePage
{
    protected Variables_Controls_ChangeReasons ChangeReasons;
    protected System.Web.UI.UpdatePanel ChangeReasonsUpdatePanel;

    protected override bool OnSubmit()
    {
        return true;
    }

    protected ChangedValueCollection ChangeReasons_GetData()
    {
        // The collection must already be in the data cache under this exact key before the control
        // binds, because this page never stores it.
        return DataCache.GetCachedObject<ChangedValueCollection>("ChangedValueCollection");
    }
}
