/*
 * A radio list whose items come from a resource list and which carries its own validators as child
 * controls, rendering them after the list. Validators are built once and cached. On the first
 * request only, DataBind discards and rebuilds them, refills the items from ListResourceKey in the
 * chosen sort order and applies the initial selection. The required flag and the label key live in
 * ViewState; the list key, the initial value and the sort method do not.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class RadioButtonList : System.Web.UI.WebControls.RadioButtonList, IRequiredValidatable
	{
		//---------------------------------------------------------------------
		#region Members
		//---------------------------------------------------------------------
		private string _entityName;
		/// <summary>
		/// Cached validator list; ForceDataBind drops it so the next access builds a fresh one.
		/// </summary>
		private List<IValidator> _validators;

		//---------------------------------------------------------------------
		// PROPERTIES
		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------
		/// <summary>
		/// The Entity name is set from the InputCache
		/// </summary>
		public string EntityName
		{
			get
			{
				// A name set explicitly wins. Otherwise the label resource is looked up, and a
				// missing one yields a visible placeholder such as "ENTITY NAME NOT SET: Label.X"
				// for key X.
				if(!string.IsNullOrEmpty(_entityName))
				{
					return _entityName;
				}

				// A null key is looked up as the empty string.
				string resourceKey = LabelResourceKey ?? "";
				string prop = ResourceContext.ResourceProvider.GetText(ResourceType.Label, resourceKey);
				prop = string.IsNullOrEmpty(prop) ? "ENTITY NAME NOT SET: Label." + resourceKey : prop;

				return prop;
			}
			set { _entityName = value; }
		}
		#endregion
		#endregion

		//---------------------------------------------------------------------
		#region Properties
		//---------------------------------------------------------------------
		public virtual List<IValidator> Validators
		{
			get
			{
				if(_validators == null)
				{
					_validators = new ValidatorCreator(this).CreateValidators();
				}

				return _validators;
			}
		}
		//---------------------------------------------------------------------
		public string InitialSelectedValue
		{
			get;
			set;
		}

		public string ListResourceKey
		{
			get;
			set;
		}

		//---------------------------------------------------------------------
		public string LabelResourceKey
		{
			get { return (string)ViewState["LabelResourceKey"]; }
			set { ViewState["LabelResourceKey"] = value; }
		}

		public ListItemSort ItemSortMethod { get; set; }

		//---------------------------------------------------------------------
		// Implements IRequiredValidatable
		public bool? Required
		{
			get { return (bool?)ViewState["Required"]; }
			set { ViewState["Required"] = value; }
		}
		#endregion

		//---------------------------------------------------------------------
		// CONSTRUCTORS
		//---------------------------------------------------------------------
		#region Constructors
		public RadioButtonList()
			: base()
		{
			// Items are sorted by their text unless another method is set.
			ItemSortMethod = ListItemSort.Text;
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Public
		//---------------------------------------------------------------------
		#region Methods: Public
		//---------------------------------------------------------------------
		public override void DataBind()
		{
			base.DataBind();

			// On postback the items restored from ViewState are kept, so filling from resources
			// and the initial selection happen only on the first request.
			if(Page.IsPostBack)
			{
				return;
			}

			ForceDataBind();
		}

		public void ForceDataBind()
		{
			if(_validators != null)
			{
				// The old validators leave Controls before the cache is dropped; otherwise the
				// stale ones would remain as children beside the new ones.
				foreach(BaseValidator bv in _validators)
				{
					this.Controls.Remove(bv);
				}
			}
			_validators = null;

			// Clearing first stops items from an earlier bind from remaining next to the newly
			// populated ones.
			Items.Clear();

			CreateValidators();

			ResourceListUtils.PopulateList(this, ListResourceKey, ItemSortMethod);

			// Applied after populating, so the value must match one of the new items.
			if(InitialSelectedValue != null)
			{
				SelectedValue = InitialSelectedValue;
			}
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		//---------------------------------------------------------------------
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			// The validators become children so they take part in the page lifecycle; Render draws
			// them itself afterwards.
			CreateValidators();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Building the children during load makes the validators exist before postback
			// validation runs.
			this.EnsureChildControls();
		}

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		//---------------------------------------------------------------------
		protected override void Render(HtmlTextWriter writer)
		{
			base.Render(writer);
			RenderValidators(writer);
		}
		#endregion
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Protected
		//---------------------------------------------------------------------
		#region Methods: Protected
		//---------------------------------------------------------------------
		protected void RenderValidators(HtmlTextWriter writer)
		{
			// Each validator is cast to WebControl, so every entry must be one.
			foreach(IValidator validator in this.Validators)
			{
				((WebControl)validator).RenderControl(writer);
			}
		}
		#endregion

		//---------------------------------------------------------------------
		// METHODS: Private
		//---------------------------------------------------------------------
		#region Methods: Private
		//---------------------------------------------------------------------
		private void CreateValidators()
		{
			// This adds the validators without checking whether they are already present, so
			// ForceDataBind removes the old list before calling it again.
			foreach(BaseValidator bv in Validators)
			{
				this.Controls.Add(bv);
			}
		}
		#endregion
	}
}
