/*
 * Search user control with an empty public ReloadVariableFilter and an empty Page_Load, so calling
 * either has no effect.
 */
using System;
using System.Security.Principal;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.SubjectsNS;
using CymeVik.Core.Value;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Toolbar;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.App.Subjects.Controls
{
    public class MvcSearch : BaseUserControl
    {
        public void ReloadVariableFilter()
        {
        }
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
