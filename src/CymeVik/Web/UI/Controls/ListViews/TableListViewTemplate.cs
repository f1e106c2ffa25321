using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class TableListViewTemplate : ITemplate
    {
        #region Private Variables

        private readonly ITemplate _template;

        #endregion

        #region Constructor

        public TableListViewTemplate(ITemplate template)
        {
            _template = template;
        }

        #endregion

        #region Properties

        public ITemplate Template
        {
            get { return _template; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The placeholder ID "itemPlaceholder" is the default name the ListView looks for when it
        /// inserts items.
        /// </summary>
        public void InstantiateIn(Control container)
        {
            var placeholder = new PlaceHolder { ID = "itemPlaceholder" };

            // Opening tag for the outer table
            container.Controls.Add(new LiteralControl("<table class='TableListView'><thead>"));
            
            // Table header
            if (Template != null)
            {
                Template.InstantiateIn(container);
                // Binds the header right away so data-binding expressions in it are resolved.
                container.DataBind();
            }

            // End header; the item placeholder follows it
            container.Controls.Add(new LiteralControl("</thead>"));

            // Add the itemplaceholder that is used to add repeated items
            container.Controls.Add(placeholder);

            // End of the table with last tag.
            container.Controls.Add(new LiteralControl("</table>"));
        }

        #endregion
    }
}
