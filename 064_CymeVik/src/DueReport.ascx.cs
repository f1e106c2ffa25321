/*
 * Code-behind for a user control whose Page_Load does nothing, so its output comes only from
 * markup and EntityDescriptionPanel1.
 */
using System;
using CymeVik.Web.Navigation;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utilities;


using CymeVik.Common.Utility;
using CymeVik.Business;
using CymeVik.Web.UI.Controls.Utilities;

public partial class Subjects_Controls_DueReport : BaseUserControl
{
    #region Methods

    protected void Page_Load(object sender, EventArgs e)
    {
      
    }

    #endregion
}
