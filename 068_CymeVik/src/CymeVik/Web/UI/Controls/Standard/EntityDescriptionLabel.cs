/*
 * A label that shows a shortened description, in long or short form chosen by LongLabel, and keeps
 * the full text as its tooltip.
 */
using CymeVik.Web.UI.Utils;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class EntityDescriptionLabel : Label
	{
		public bool LongLabel { get; set; }

		public string Description
		{
			set
			{
				// LongLabel is read at assignment, so set it before Description.
				Text = LongLabel
					? EntityUtils.ShortenedDescriptionLong(value)
					: EntityUtils.ShortenedDescription(value);
				ToolTip = value;
			}
		}
	}
}
