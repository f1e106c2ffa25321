/*
 * View model for the subject search page. It carries the search parameters, the project, the site
 * and variable-group choices, and the variables. VariablesJson turns those variables into a JSON
 * string for the view. CurrentProjectId is read from the current context on each access rather
 * than stored.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Mvc;
using Newtonsoft.Json;
using CymeVik.Business.Subjects;
using CymeVik.Business.Variables;
using CymeVik.Core.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Mvc;
using CymeVik.Web.UI.Core.Mvc.Model;

namespace CymeVik.Web.App._mvc.Models.SubjectSearch
{
    public class IndexModel : ListModel, IFormModel
    {
		private List<SelectListItem> _siteListItems;

        public int? CurrentProjectId
        {
            get { return ContextManager.Current.CurrentProjectId; }
        }

        public bool AdHocSearch { get; set; }

        public SubjectSearchParameters Parameters { get; set; }

        public ProjectValue Project { get; set; }

        public bool ShowDetails { get; set; }

        public IEnumerable<SelectListItem> SiteListItems { get; set; }

        public IEnumerable<SelectListItem> VariableGroups { get; set; }

        /// <summary>
        /// Creates a new serializer on every read and adds EncryptedValueJsonConverter to it, so
        /// values of the type that converter handles are written through it. A null Variables is
        /// written as the JSON literal null.
        /// </summary>
        public string VariablesJson
        {
            get
            {
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new EncryptedValueJsonConverter());
                var sb = new StringBuilder();
                var sw = new StringWriter(sb);

                serializer.Serialize(sw, Variables);

                return sb.ToString();
            }
        }

        public IEnumerable<IVariableExt> Variables { get; set; }

        public static IEnumerable<SelectListItem> CreateVariableGroupListItems(IEnumerable<IVariableGroup> variableGroups)
        {
            // Each group's id is formatted with the invariant culture, so the option value does
            // not change with the user's culture.
            var items = variableGroups.Select(v => new SelectListItem { Value = v.VariableGroupId.ToString(CultureInfo.InvariantCulture), Text = v.VariableGroupName }).ToList();
            // A blank item is inserted first. For example, two groups give three items, with the
            // blank one at index 0.
            items.Insert(0, new SelectListItem { Value = "", Text = "" });

            return items;
        }

        public FormAction FormAction { get; set; }

        public string UrlReferrer { get; set; }
    }
}
