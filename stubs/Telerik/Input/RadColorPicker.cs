// Stand-in for Telerik's colour picker (Telerik.Web.UI), written from the project's calls; not the
// vendor's code. It renders an HTML5 <input type="color"> posting the colour back as #rrggbb.

using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    public class RadColorPicker : WebControl, IPostBackDataHandler
    {
        public RadColorPicker() : base(HtmlTextWriterTag.Input)
        {
        }

        public Color SelectedColor
        {
            get { return (Color)(ViewState["SelectedColor"] ?? Color.Empty); }
            set { ViewState["SelectedColor"] = value; }
        }

        /// <summary>
        /// Compact swatch instead of an open palette; kept as set, since the colour input is always
        /// a compact swatch.
        /// </summary>
        public bool ShowIcon
        {
            get { return (bool)(ViewState["ShowIcon"] ?? false); }
            set { ViewState["ShowIcon"] = value; }
        }

        private static string ToHex(Color color)
        {
            return "#" + color.R.ToString("x2") + color.G.ToString("x2") + color.B.ToString("x2");
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "color");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, ToHex(SelectedColor));
            base.AddAttributesToRender(writer);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string text = postCollection[postDataKey];
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            // An unchanged value keeps the colour as it was set (a named or see-through colour too,
            // which the input can only show by its red, green and blue).
            if (string.Equals(text, ToHex(SelectedColor), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            Color posted;
            try
            {
                posted = ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return false;
            }
            SelectedColor = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
