/*
 * A label that shows a shortened entity name and keeps the full name as its tooltip.
 */
using CymeVik.Web.UI.Utils;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class EntityNameLabel : Label
	{
		public string Name
		{
			set
			{
				this.Text = EntityUtils.ShortenedName(value);
				ToolTip = value;
			}
		}
	}
}
