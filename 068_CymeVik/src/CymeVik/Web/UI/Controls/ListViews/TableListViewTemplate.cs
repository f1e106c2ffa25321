/*
 * Wraps an optional header template in a table: the header controls go inside thead, and an empty
 * placeholder follows for the list view's items.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
	public class TableListViewTemplate : ITemplate
	{
		private readonly ITemplate _template;
		public ITemplate Template
		{
			get { return _template; }
		}

		public TableListViewTemplate(ITemplate template)
		{
			_template = template;
		}

		public void InstantiateIn(Control container)
		{
			PlaceHolder itemPlaceholder = new PlaceHolder();
			// ListView looks up the item container by the ID "itemPlaceholder" by default, so this
			// ID must not change.
			itemPlaceholder.ID = "itemPlaceholder";

			container.Controls.Add(new LiteralControl("<table class='TableListView'><thead>"));
			if (Template != null)
			{
				Template.InstantiateIn(container);
				// The header is bound at once so its data-binding expressions are evaluated while
				// it is built.
				container.DataBind();
			}

			container.Controls.Add(new LiteralControl("</thead>"));
			container.Controls.Add(itemPlaceholder);
			container.Controls.Add(new LiteralControl("</table>"));
		}
	}
}
