/*
 * Label fed through write-only Description: text is shortened by the long or short rule per
 * LongLabel, read at assignment; the full value becomes tooltip.
 */
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class EntityDescriptionLabel : System.Web.UI.WebControls.Label
    {
        public bool LongLabel { get; set; }

        public EntityDescriptionLabel()
		{}

		public string Description
		{
			set
			{
				Text = LongLabel ? EntityUtils.ShortenedDescriptionLong(value) : EntityUtils.ShortenedDescription(value);
				ToolTip = value;
			}
		}
    }
}
