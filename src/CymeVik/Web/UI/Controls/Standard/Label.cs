/*
 * Label that, when no Text is given, loads text and tooltip from the resource provider by
 * ResourceType and ResourceKey, then optionally prepares the text for HTML and truncates it to
 * MaxDisplayLength.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class Label : System.Web.UI.WebControls.Label
	{
		private int _maxDisplayLength = -1;
	    private bool _prepareStringForHtml = true;

        public Label()
		{
			ResourceType = ResourceType.Label;
		}

        public bool PrepareStringForHtml
        {
            get { return _prepareStringForHtml; }
            set { _prepareStringForHtml = value; }
        }

		public int MaxDisplayLength
		{
			get { return _maxDisplayLength; }
			set { _maxDisplayLength = value; }
		}

		public string ResourceKey { get; set; }
		public ResourceType ResourceType { get; set; }

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// Text set in markup or code wins, and the resource lookup and its tooltip are
			// skipped.
			if (String.IsNullOrEmpty(Text))
			{
				Text = ResourceContext.ResourceProvider.GetText(ResourceType, ResourceKey);
				if (String.IsNullOrEmpty(Text))
				{
					Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");
				}
				ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
			}

            if (PrepareStringForHtml)
            {
                Text = JavaScriptUtils.PrepareStringForHtml(Text);    
            }

			// The default -1 disables truncation; with 10 and a 25-character text, the full
			// prepared text moves to the tooltip, replacing any resource tooltip, and a short form
			// is shown.
			if (MaxDisplayLength > 0 && Text.Length > MaxDisplayLength)
			{
				ToolTip = Text;
				Text = StringUtils.GetShortString(MaxDisplayLength, Text);
			}

			base.Render(writer);
		}
	}
}
