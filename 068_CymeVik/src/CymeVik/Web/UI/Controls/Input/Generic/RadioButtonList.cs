/*
 * Radio button list that carries its own validators and fills its items from a list resource.
 * Validators are built lazily through ValidatorCreator. They are added to the child controls in
 * CreateChildControls, which OnLoad forces early, and written right after the list in Render. On
 * the first, non-postback DataBind the validators are removed and rebuilt, the items are filled
 * from ListResourceKey and InitialSelectedValue is applied. On postbacks DataBind does only the
 * base binding.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Attributes;
using CymeVik.Common.Core.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Resources;
using System.Web.UI;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Applications;
using System.Web;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    public class RadioButtonList : System.Web.UI.WebControls.RadioButtonList, IRequiredValidatable
    {
        #region Fields (2) 

        private string _entityName;
        /// <summary>
        /// Null until first read through Validators; DataBind resets it to force a rebuild.
        /// </summary>
        private List<System.Web.UI.IValidator> _validators;

        #endregion Fields 
        #region Properties (6) 

        public virtual List<System.Web.UI.IValidator> Validators
        {
            get
            {
                // Built once per instance on first access.
                if (_validators == null)
                {
                    _validators = new ValidatorCreator(this).CreateValidators();
                }
                return _validators;
            }
        }

        public string EntityName
        {
            get
            {
                // An explicitly set name wins; otherwise the label text is looked up on every
                // read, not cached. Example: LabelResourceKey "Age" with no resource gives "ENTITY
                // NAME NOT SET: Label.Age". A null key is treated as empty.
                if (!String.IsNullOrEmpty(_entityName))
                {
                    return _entityName;
                }
                string key = LabelResourceKey ?? "";
                string entityName = ApplicationContext.ResourceProvider.GetText(ResourceType.User, key);
                entityName = String.IsNullOrEmpty(entityName) ? "ENTITY NAME NOT SET: Label." + key : entityName;
                return entityName;
            }
            set
            {
                _entityName = value;
            }
        }

        public string InitialSelectedValue { get; set; }

        public string LabelResourceKey
        {
            get { return (string)ViewState["LabelResourceKey"]; }
            set { ViewState["LabelResourceKey"] = value; }
        }

        public string ListResourceKey { get; set; }

        public bool? Required
        {
            // Null when never set, which is distinct from an explicit false.
            get { return (bool?)ViewState["Required"]; }
            set { ViewState["Required"] = value; }
        }


        #endregion Properties 
        #region Methods (6) 

        // Public Methods (1) 

        public override void DataBind()
        {
            base.DataBind();

            // We don't want the following to be ran during post backs, because we don't want
            // to clear the validators.
            if (Page.IsPostBack)
            {
                return;
            }

            // Validators added earlier, for example by CreateChildControls during OnLoad, are
            // taken out of Controls so the rebuild below does not leave duplicates.
            if (_validators != null)
            {
                foreach (System.Web.UI.IValidator validator in _validators)
                {
                    Controls.Remove((Control)validator);
                }
            }
            _validators = null;
            // Reading Validators inside CreateValidators recreates the list because _validators
            // was just cleared.
            CreateValidators();
            Resources.ResourceListUtils.PopulateList(this, ListResourceKey);
            // Applied after the items are populated so the value can match one of them.
            if (InitialSelectedValue != null)
                SelectedValue = InitialSelectedValue;
        }

        // Protected Methods (3) 

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            CreateValidators();
        }
        
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Forces CreateChildControls during Load, so validators are in the control tree before
            // validation and rendering.
            EnsureChildControls();
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            base.Render(writer);
            RenderValidators(writer);
        }

        private void CreateValidators()
        {
            // Each validator is cast to BaseValidator; any other IValidator implementation throws
            // InvalidCastException here.
            foreach (System.Web.UI.WebControls.BaseValidator validator in Validators)
            {
                Controls.Add(validator);
            }
        }

        protected void RenderValidators(HtmlTextWriter writer)
        {
            foreach (System.Web.UI.WebControls.BaseValidator validator in Validators)
            {
                // Written after the list markup, so validation messages appear right after the
                // radio buttons.
                validator.RenderControl(writer);
            }
        }

        #endregion Methods 
    }
}
