/*
 * Renders a sortable list column header as a link that raises a Sort command carrying the sort
 * expression, followed by an image that shows the current sort direction. Both child controls are
 * built lazily in CreateChildControls. For that reason the SortExpression and ResourceKey
 * properties call EnsureChildControls first. The two indicator methods do not, so they rely on the
 * children already existing. SortingListView finds these buttons on the page and calls
 * SetSortIndicator on the one whose expression matches, and ResetSortIndicator on the rest.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class ListHeaderButton : WebControl
    {
        private Image _image;
        private LinkButton _link;

        /// <summary>
        /// SortExpression
        /// </summary>
        public string SortExpression
        {
            get
            {
                // SortExpression is stored as the link's CommandArgument, so it travels with the
                // Sort command when the link is clicked.
                EnsureChildControls();
                return _link.CommandArgument;
            }
            set
            {
                EnsureChildControls();
                _link.CommandArgument = value;
            }
        }

        /// <summary>
        /// Name of the form item the button will represent.
        /// </summary>
        /// <remarks>
        /// This will be used to retrieve the the correct display 
        /// name and help text.
        /// </remarks>
        public string ResourceKey
        {
            set
            {
                EnsureChildControls();
                // Setting a key also seeds SortExpression when it is empty, using the text before
                // the first dot: "Patient.Name" gives "Patient", and a key without a dot is used
                // whole.
                _link.ResourceKey = value;

                // Sensible default when calling from the aspx page
                if (string.IsNullOrEmpty(SortExpression))
                    SortExpression = value.Split(".".ToCharArray())[0];
            }
        }


        public void ResetSortIndicator()
        { 
            _image.Visible = false;
        }


        public void SetSortIndicator(SortDirection direction)
        {
            _image.Visible = true;
            // Any direction other than Ascending gets the descending icon and tooltip.
            if (direction == SortDirection.Ascending)
            {
                _image.ImageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType.Image, "AscendingIndicator", ImageResolution.Small16);
                _image.ToolTip = ApplicationContext.ResourceProvider.GetDescription(ResourceType.Image, "AscendingIndicator");
            }
            else
            {
                _image.ImageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType.Image, "DescendingIndicator", ImageResolution.Small16);
                _image.ToolTip = ApplicationContext.ResourceProvider.GetDescription(ResourceType.Image, "DescendingIndicator");
            }
        }


        protected override void OnPreRender(System.EventArgs e)
        {
            base.OnPreRender(e);
            // The link is bound only at pre-render, after the properties set earlier in the page
            // lifecycle are in place.
            _link.DataBind();
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _link = new LinkButton();
            _link.ResourceType = ResourceType.Display;
            _link.CommandName = "Sort";
            // Validation is off, so clicking a header to sort posts back without running the
            // page's validators.
            _link.CausesValidation = false;

            //Sort Indicator Image
            _image = new Image();
            // The indicator stays hidden until SetSortIndicator is called.
            _image.Visible = false;

            Controls.Add(_link);
            Controls.Add(_image);
        }
    }
}
