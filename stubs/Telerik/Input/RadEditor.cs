// Stand-in for Telerik's HTML editor (Telerik.Web.UI), written from the project's calls; not the
// vendor's code. It renders a <textarea> holding the HTML; the text goes back URL-encoded in a
// hidden field so that posted markup does not trip ASP.NET request validation.

using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Web.UI
{
    /// <summary>A named editor module (a tool panel of the editor).</summary>
    public class EditorModule
    {
        public string Name { get; set; }
    }

    public class RadEditor : WebControl, IPostBackDataHandler
    {
        private readonly Collection<EditorModule> _modules = new Collection<EditorModule>();

        public RadEditor() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>The edited HTML.</summary>
        public string Content
        {
            get { return (string)ViewState["Content"] ?? ""; }
            set { ViewState["Content"] = value; }
        }

        /// <summary>The edited HTML, the same as Content.</summary>
        public string Html
        {
            get { return Content; }
            set { Content = value; }
        }

        /// <summary>
        /// The content as plain text: line breaks and paragraph ends become new lines, other tags
        /// are dropped and entities decoded.
        /// </summary>
        public string Text
        {
            get
            {
                string text = Regex.Replace(Content, @"<br\s*/?>|</p\s*>", "\n", RegexOptions.IgnoreCase);
                text = Regex.Replace(text, "<[^>]*>", "");
                return HttpUtility.HtmlDecode(text);
            }
        }

        /// <summary>Culture name of the editor's texts; rendered as the textarea's lang.</summary>
        public string Language { get; set; }

        /// <summary>Client handlers and tools file of the vendor's client editor; kept as set.</summary>
        public string OnClientLoad { get; set; }

        public string OnClientCommandExecuted { get; set; }

        public string ToolsFile { get; set; }

        public Collection<EditorModule> Modules
        {
            get { return _modules; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute("rows", "12");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
            if (!string.IsNullOrEmpty(Language))
            {
                writer.AddAttribute("lang", Language);
            }
            if (!Enabled)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
            }
            writer.AddAttribute("oninput", "this.parentNode.getElementsByTagName('input')[0].value=encodeURIComponent(this.value)");
            writer.AddAttribute("onchange", "this.parentNode.getElementsByTagName('input')[0].value=encodeURIComponent(this.value)");
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            // A new line right after the tag is dropped by browsers, so a leading one in the
            // content survives.
            writer.Write("\r\n");
            HttpUtility.HtmlEncode(Content, writer);
            writer.RenderEndTag();

            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, HttpUtility.UrlEncode(Content));
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            string posted = postCollection[postDataKey];
            if (posted == null)
            {
                return false;
            }
            posted = HttpUtility.UrlDecode(posted);
            if (posted == Content)
            {
                return false;
            }
            Content = posted;
            return true;
        }

        public void RaisePostDataChangedEvent()
        {
        }
    }
}
