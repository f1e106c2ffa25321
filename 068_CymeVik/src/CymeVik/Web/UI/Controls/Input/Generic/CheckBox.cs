/*
 * A checkbox that keeps ItemData and OriginalValue in view state. On first load Checked is set
 * from OriginalValue, and on postback OriginalValue survives rebinding. A non-empty
 * DisabledResourceKey disables it at render time and sets a tooltip taken from resources.
 */
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Web.UI.Controls.Input.Generic
{
	public class CheckBox : System.Web.UI.WebControls.CheckBox
	{
		public string ItemData
		{
			get { return (string)ViewState["ItemData"]; }
			set { ViewState["ItemData"] = value; }
		}

		public bool? OriginalValue
        {
			get { return (bool?)ViewState["OriginalValue"]; }
			set { ViewState["OriginalValue"] = value; }
		}

		public string DisabledResourceKey
		{
			get;
			set;
		}

		public ResourceType ResourceType
		{
			get;
			set;
		}

		public CheckBox()
		{
			ResourceType = ResourceType.Message;
		}

		public override void DataBind()
		{
			if (!Page.IsPostBack)
			{
				base.DataBind();

				if (OriginalValue != null)
				{
					Checked = OriginalValue.Value;
				}
			}
			else
			{
				// base.DataBind can reassign OriginalValue through binding expressions, so the
				// first-load value is saved and restored here.
				bool? originalValue = OriginalValue;
				base.DataBind();
				OriginalValue = originalValue;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!string.IsNullOrEmpty(DisabledResourceKey))
			{
				Enabled = false;
				ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, DisabledResourceKey);

				if (string.IsNullOrEmpty(ToolTip))
				{
					// If the resource has no tooltip, a placeholder message naming the type and
					// key is shown instead.
					ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, DisabledResourceKey, ".ToolTip");
				}
			}

			base.Render(writer);
		}
	}
}
