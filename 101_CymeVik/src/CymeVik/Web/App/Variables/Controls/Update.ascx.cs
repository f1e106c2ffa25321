/*
 * Coordinates the child controls that edit a variable. Save forwards to each child control in
 * turn, and Validate rejects a categorical type that has no pick-list elements before deferring to
 * the base checks.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Variables;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Controls.Panels;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Messaging;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.App_GlobalResources;
using CymeVik.Web.UI.Controls.Validators;

namespace CymeVik.Web.App.Variables.Controls
{
    public class Update : UpdateEntityUserControl<Variable>
    {
        protected global::Variables_Controls_Attributes Attributes;
        protected global::Variables_Controls_PickLists PickLists;
        protected global::Variables_Controls_MissingValues MissingValues;
        protected global::Variables_Controls_Layout Layout;

        #region Save and validation code
        public override void Save()
        {
            Attributes.Save();
            Layout.Save();
            MissingValues.Save();

            PickLists.Save();
        }

        public override bool Validate()
        {
            var v = base.Entity;

            // The type is read from the Attributes control rather than from the entity. A
            // categorical type with an empty PickListElements collection adds a NoPickListElements
            // failure and skips the base validation.
            var variableType = Attributes.NewVariableType;
            if (variableType.IsCategorical() && v.PickListElements.Count == 0)
            {
                this.Page.Validators.Add(new FailedValidation("NoPickListElements"));
                return false;
            }
            
            return base.Validate();
        }
        #endregion
    }
}
