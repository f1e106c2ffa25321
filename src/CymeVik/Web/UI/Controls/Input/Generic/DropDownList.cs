/*
 * Wraps a standard drop-down list in a composite control that forwards its ID, client ID, size,
 * items and selection event to the inner list, and places validators built by a ValidatorCreator
 * beside it. Child controls are built lazily: most members call EnsureChildControls first, which
 * adds the inner list and then the validators to Controls. DataBind removes the current validators
 * and builds a fresh set. Render copies the wrapper's attributes onto the inner list and writes
 * only the children.
 */
using System.Web.Security.AntiXss;
using System.Collections.Generic;
using System;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Entities;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
    /// <summary>
    /// Wraps an inner DropDownList; ID, ClientID and size map to the inner control, and validators
    /// are added beside it.
    /// </summary>
    public class DropDownList : WebControl, IRequiredValidatable
    {
        #region Instance Fields

        /// <summary>
        /// Created in the constructor, so setters such as ID can write to it before child controls
        /// are built.
        /// </summary>
        private readonly System.Web.UI.WebControls.DropDownList _dropDownList;
        private string _entityName;
        /// <summary>
        /// Cache for Validators; null means the set has not been built yet.
        /// </summary>
        private List <IValidator> _validators;

        #endregion

        #region Constructors

        public DropDownList()
        {
            _dropDownList = new System.Web.UI.WebControls.DropDownList();
        }

        #endregion

        #region Events

        /// <summary>
        /// Handlers are attached directly to the inner list's event.
        /// </summary>
        public event EventHandler SelectedIndexChanged
        {
            add
            {
                EnsureChildControls();
                _dropDownList.SelectedIndexChanged += value;
            }
            remove
            {
                EnsureChildControls();
                _dropDownList.SelectedIndexChanged -= value;
            }
        }

        #endregion

        #region Properties

        public virtual List <IValidator> Validators
        {
            get
            {
                if (_validators == null)
                {
                    // Created lazily and cached; DataBind clears the cache so the validators are
                    // built again.
                    _validators = new ValidatorCreator (this).CreateValidators();
                }

                return this._validators;
            }
        }

        /// <summary>
        /// Returns the inner list's client ID, so client script that uses this ID reaches the
        /// rendered select element.
        /// </summary>
        public override string ClientID
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.ClientID;
            }
        }

        public override Unit Height
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Height;
            }
            set
            {
                EnsureChildControls();
                _dropDownList.Height = value;
            }
        }

        public override string ID
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.ID;
            }
            // The assigned ID is HTML-encoded before it is stored on the inner list.
            set { _dropDownList.ID = AntiXssEncoder.HtmlEncode (value, false); }
        }

        /// <summary>
        /// Unlike ID and ClientID, UniqueID stays the wrapper's own value.
        /// </summary>
        public override string UniqueID
        {
            get { return base.UniqueID; }
        }

        public override Unit Width
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Width;
            }
            set
            {
                EnsureChildControls();
                _dropDownList.Width = value;
            }
        }

        public string EntityName
        {
            get
            {
                if (!string.IsNullOrEmpty(_entityName))
                {
                    return _entityName;
                }

                // With no LabelResourceKey the lookup uses an empty key; for example, a key
                // "Customer" with no label text yields "ENTITY NAME NOT SET: Label.Customer".
                var key = LabelResourceKey ?? "";
                var entityName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, key);
                
                // A missing label resource gives a visible marker naming the key.
                entityName = String.IsNullOrEmpty(entityName) ? "ENTITY NAME NOT SET: Label." + key : entityName;
                return entityName;
            }
            set { _entityName = value; }
        }

        public ListItemCollection Items
        {
            get
            {
                EnsureChildControls();
                return _dropDownList.Items;
            }
        }

        public string LabelResourceKey
        {
            // Kept in view state so the value survives postbacks; null when never set.
            get { return (string) ViewState["LabelResourceKey"]; }
            set { ViewState["LabelResourceKey"] = value; }
        }

        public bool? Required
        {
            // Null means not set, which is distinct from an explicit false.
            get { return (bool?) ViewState["Required"]; }
            set { ViewState["Required"] = value; }
        }

        #endregion

        #region Overridden Methods
        
        public override void DataBind()
        {
            base.DataBind();
            // The old validators are taken out of Controls before new ones are added.
            if (_validators != null)
            {
                // Each entry is cast to BaseValidator, so an IValidator of another type throws
                // InvalidCastException here.
                foreach (BaseValidator validator in _validators)
                {
                    this.Controls.Remove(validator);
                }
            }
            // Clearing the cache makes the next read of Validators call ValidatorCreator again,
            // which CreateValidators does at once.
            _validators = null;
            this.CreateValidators(this.Controls);
        }
        
        protected override void CreateChildControls()
        {
            // The inner list must be added before the validators, which refer to it.
            this.Controls.Add(_dropDownList);
            CreateValidators(this.Controls);
            base.CreateChildControls();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The wrapper's attributes are copied onto the inner list, and only its children are
            // rendered, with no wrapper tag.
            _dropDownList.Attributes.Clear();
            // Clearing first keeps attributes from an earlier render on the inner list from
            // lingering once the wrapper no longer has them.
            foreach (var key in Attributes.Keys)
            {
                _dropDownList.Attributes[(string) key] = Attributes[(string) key];
            }

            // Children render in Controls order: the inner list first, then each validator.
            foreach (Control c in this.Controls)
            {
                c.RenderControl(writer);
            }
        }
        
        /// <summary>
        /// Reading Validators builds the set if the cache is empty; each entry goes through the
        /// same BaseValidator cast as in DataBind.
        /// </summary>
        private void CreateValidators(ControlCollection controls)
        {
            foreach (BaseValidator validator in this.Validators)
            {
                controls.Add(validator);
            }
        }

        #endregion
    }
}
