/*
 * A popup dialog whose ChangeReasons control reads the cached ChangedValueCollection. Submitting
 * always succeeds with no checks.
 */
using System.Web.UI;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Pages;

// ReSharper disable CheckNamespace

public class Variables_EnterChangeReasons : PopupDialogBasePage
// ReSharper restore CheckNamespace
{
    protected UpdatePanel ChangeReasonsUpdatePanel;
    protected Variables_Controls_ChangeReasons ChangeReasons;

    protected override bool OnSubmit()
    {
        return true;
    }

    protected ChangedValueCollection ChangeReasons_GetData()
    {
        return DataCache.GetCachedObject<ChangedValueCollection>("ChangedValueCollection");
    }
}
