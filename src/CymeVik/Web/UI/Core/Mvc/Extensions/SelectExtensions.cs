using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    using HtmlHelper = System.Web.Mvc.HtmlHelper; // the MVC helper, not CymeVik.Web.UI.Core.HtmlHelper of the enclosing namespace

    /// <summary>
    /// Drop down list for EncryptionExtensions.DropDownListForEncrypt.
    /// </summary>
    public static class SelectExtensions
    {
        /// <summary>
        /// Renders a select element like the MVC DropDownList, but the selected option comes only from
        /// the items' Selected flags, not from the model state or the view data, whose values are not
        /// encrypted like the items.
        /// </summary>
        public static MvcHtmlString DropDownListCustom(this HtmlHelper htmlHelper, string name, IEnumerable<SelectListItem> selectList, IDictionary<string, object> htmlAttributes)
        {
            var fullName = htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name);

            var options = new StringBuilder();
            foreach (var item in selectList)
            {
                var option = new TagBuilder("option") { InnerHtml = HttpUtility.HtmlEncode(item.Text) };
                if (item.Value != null)
                {
                    option.Attributes["value"] = item.Value;
                }
                if (item.Selected)
                {
                    option.Attributes["selected"] = "selected";
                }
                options.AppendLine(option.ToString(TagRenderMode.Normal));
            }

            var select = new TagBuilder("select") { InnerHtml = options.ToString() };
            select.MergeAttributes(htmlAttributes);
            select.MergeAttribute("name", fullName, true);
            select.GenerateId(fullName);
            select.MergeAttributes(htmlHelper.GetUnobtrusiveValidationAttributes(name));

            return MvcHtmlString.Create(select.ToString(TagRenderMode.Normal));
        }
    }
}
