using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Buttons;
using System.Web;
using CymeVik.Web.UI.Controls;

namespace CymeVik.Web.UI.Controls
{
	/// <summary>
	/// This class represent a linkbutton which to link the applicationmenuITem to open a new page when the 
	/// item is being selected.
	/// </summary>
	public class ApplicationMenuLink : PageLinkButton
	{
        /// <summary>
        /// Menu links resolve as page resources and never get an access key.
        /// </summary>
        public ApplicationMenuLink()
		{
            this.ResourceType = ResourceType.Page;
            this.AllowAccessKey = false;
		}
	}
}
