/*
 * Adds a button whose text, when not set in markup, is looked up from the resource provider by
 * ResourceType (default GeneralLiterals) and ResourceKey.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class Button : System.Web.UI.WebControls.Button
	{
		public virtual string ResourceKey { get; set; }
		public ResourceType ResourceType { get; set; }

		public Button()
		{
			ResourceType = ResourceType.GeneralLiterals;
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			if(string.IsNullOrEmpty(Text))
			{
				Text = ApplicationContext.ResourceProvider.GetText(ResourceType, ResourceKey, new object[0]);
				if(string.IsNullOrEmpty(Text))
				{
					// A missing resource gives a visible marker message instead of an empty
					// button.
					Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");
				}
			}
		}
	}
}
