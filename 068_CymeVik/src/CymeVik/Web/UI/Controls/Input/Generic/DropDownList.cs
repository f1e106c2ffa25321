/*
 * Wraps a standard ASP.NET drop-down list in a composite web control and attaches validators built
 * by ValidatorCreator from this control's Required flag and entity name. Height, Width, ID,
 * ClientID, Items and the selection-changed event are forwarded to the inner list, most of them
 * calling EnsureChildControls first so the inner list is already in Controls. The validator list
 * is built lazily and cached. CreateChildControls adds the inner list and then the validators, and
 * DataBind removes the cached validators and builds new ones. Render copies this control's
 * attributes onto the inner list and renders the children directly, with no outer tag of its own.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Navigation.UI;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic {
    public class DropDownList : WebControl, IRequiredValidatable{
        /// <summary>
        /// Created in the constructor rather than in CreateChildControls, so the ID setter can
        /// write to it before child controls exist.
        /// </summary>
        private readonly System.Web.UI.WebControls.DropDownList _dropDownList;
        private string _entityName;
        private List<IValidator> _validators;

        /// <summary>
        /// Returns the inner list's client ID, so scripts and labels that use this control's
        /// ClientID reach the real select element.
        /// </summary>
        public override string ClientID {
            get {
                EnsureChildControls();
                return _dropDownList.ClientID;
            }
        }

        public override Unit Height {
            get {
                EnsureChildControls();
                return _dropDownList.Height;
            }
            set {
                EnsureChildControls();
                _dropDownList.Height = value;
            }
        }

        /// <summary>
        /// The getter returns the inner list's ID, and ValidatorCreator uses this value as each
        /// validator's ControlToValidate, so the validators point at the inner list.
        /// </summary>
        public override string ID {
            get {
                EnsureChildControls();
                return _dropDownList.ID;
            }
            set {
                // No EnsureChildControls here, because the inner list already exists and only its
                // ID is being set.
                _dropDownList.ID = value;
            }
        }

        /// <summary>
        /// Unlike ClientID, UniqueID is not forwarded and stays this wrapper's own value.
        /// </summary>
        public override string UniqueID {
            get {
                return base.UniqueID;
            }
        }

        public override Unit Width {
            get {
                EnsureChildControls();
                return _dropDownList.Width;
            }
            set {
                EnsureChildControls();
                _dropDownList.Width = value;
            }
        }

        public event EventHandler SelectedIndexChanged {
            add {
                EnsureChildControls();
                _dropDownList.SelectedIndexChanged += value;
            }
            remove {
                EnsureChildControls();
                _dropDownList.SelectedIndexChanged -= value;
            }
        }

        /// <summary>
        /// An explicit value wins. Otherwise the label text is looked up under LabelResourceKey,
        /// with null treated as an empty key. If the lookup is empty, a visible placeholder is
        /// returned instead: with key "Sex" and no text, the result is "ENTITY NAME NOT SET:
        /// Label.Sex".
        /// </summary>
        public string EntityName {
            get {
                if (!string.IsNullOrEmpty(_entityName)) {
                    return _entityName;
                }
                var resourceKey = LabelResourceKey ?? "";
                var entity = ApplicationContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);
                entity = string.IsNullOrEmpty(entity) ? "ENTITY NAME NOT SET: Label." + resourceKey : entity;
                return entity;
            }
            set { _entityName = value; }
        }

        public ListItemCollection Items {
            get {
                EnsureChildControls();
                return _dropDownList.Items;
            }
        }

        /// <summary>
        /// Kept in ViewState so the key survives postbacks.
        /// </summary>
        public string LabelResourceKey {
            get { return (string) ViewState["LabelResourceKey"]; }
            set { ViewState["LabelResourceKey"] = value; }
        }

        /// <summary>
        /// Null leaves the control not required, because ValidatorCreator treats a missing value as
        /// false.
        /// </summary>
        public bool? Required {
            get { return (bool?) ViewState["Required"]; }
            set { ViewState["Required"] = value; }
        }

        /// <summary>
        /// Built on first read from the current EntityName and Required values and then cached
        /// until DataBind clears it.
        /// </summary>
        public virtual List<IValidator> Validators {
            get {
                if(_validators == null) {
                    _validators = new ValidatorCreator(this).CreateValidators();
                }
                return _validators;
            }
        }

        public DropDownList() {
            _dropDownList = new System.Web.UI.WebControls.DropDownList();
        }

        /// <summary>
        /// New validators are added after rebinding, and the ones added earlier are removed
        /// from Controls.
        /// </summary>
        public override void DataBind() {
            base.DataBind();
            // The old validators are taken out of Controls first, otherwise each rebind would
            // leave a second copy of every validator in the control tree.
            if (_validators != null) {
                foreach (var validator in _validators) {
                    Controls.Remove((Control)validator);
                }
            }
            // Clearing the cache makes the Validators getter rebuild the list, so new messages
            // pick up values set during binding.
            _validators = null;
            CreateValidators(Controls);
        }

        protected override void CreateChildControls() {
            // The inner list goes in before the validators, which fixes the render order as list
            // first and messages after it.
            Controls.Add(_dropDownList);
            CreateValidators(Controls);
            base.CreateChildControls();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The inner list's attributes are cleared before copying, so it carries only this
            // wrapper's current attributes and nothing left from earlier.
            _dropDownList.Attributes.Clear();
            foreach (string key in Attributes.Keys)
            {
                _dropDownList.Attributes[key] = Attributes[key];
            }
            // Children are rendered one by one instead of calling the base Render, so no wrapping
            // span tag is written around them.
            foreach (Control child in Controls)
            {
                child.RenderControl(writer);
            }
        }

        void CreateValidators(ControlCollection controls) {
            // Reading Validators here builds the list if it has not been built yet.
            foreach (var validator in Validators) {
                controls.Add((Control)validator);
            }
        }
    }
}
