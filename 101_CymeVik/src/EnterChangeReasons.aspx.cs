/*
 * Popup page that hosts the change-reasons control. It has no submit work of its own and gives
 * that control the ChangedValueCollection held in the shared data cache.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Common.Core;

public class Variables_EnterChangeReasons : PopupDialogBasePage
{
    protected System.Web.UI.UpdatePanel ChangeReasonsUpdatePanel;
    protected Variables_Controls_ChangeReasons ChangeReasons;

    /// <summary>
    /// Not needed for this page.
    /// </summary>
    protected override bool OnSubmit()
    {
        return true;
    }

    protected ChangedValueCollection ChangeReasons_GetData()
    {
        return base.DataCache.GetCachedObject<ChangedValueCollection>("ChangedValueCollection");
    }
}
