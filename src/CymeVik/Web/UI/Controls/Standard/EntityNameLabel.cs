/*
 * Label whose write-only Name shows a shortened name and keeps the full name as tooltip.
 */
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class EntityNameLabel : System.Web.UI.WebControls.Label
	{
		public EntityNameLabel()
		{}

		public string Name
		{
			set
			{
				Text = EntityUtils.ShortenedName(value);
				ToolTip = value;
			}
		}
	}
}
