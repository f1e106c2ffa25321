using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Entities.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Variables
{
    /// <summary>
    /// Sets up a control that will allow us to show an existing file, or prompt them to upload one.
    /// </summary>
    public class VariableDocumentText : WebControl, INamingContainer
    {
        private ImageButton _deleteButton;
        private HyperLink _hyperlink;
        private HtmlInputFile _input;
        private LiteralControl _spacerControl;
        private string _text;

        /// <summary>
        /// Gets the delete button.
        /// </summary>
        /// <value>The delete button.</value>
        public ImageButton DeleteButton
        {
            get { return _deleteButton; }
        }

        /// <summary>
        /// Gets the input.
        /// </summary>
        /// <value>The input.</value>
        public HtmlInputFile Input
        {
            get { return _input; }
        }

        /// <summary>
        /// Gets or sets the navigate URL.
        /// </summary>
        /// <value>The navigate URL.</value>
        public string NavigateUrl
        {
            get
            {
                EnsureChildControls();
                return _hyperlink.NavigateUrl;
            }
            set
            {
                // The hyperlink is created in CreateChildControls; this ensures it exists before
                // assigning. The getter uses the same guard so it can be read before the children
                // have been created.
                EnsureChildControls();

                _hyperlink.NavigateUrl = value;
            }
        }

        /// <summary>
        /// Gets the SpacerControl.
        /// </summary>
        /// <value>The spacer that separates the controls.</value>
        public LiteralControl SpacerControl
        {
            get { return _spacerControl; }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        protected override void CreateChildControls()
        {
            _deleteButton = new ImageButton();
            _deleteButton.ImageUrl = 
                ApplicationContext.ResourceProvider.GetImage(ResourceType.Toolbar, "Delete", ImageResolution.Small);
            _deleteButton.ToolTip = "Delete File";
            _deleteButton.ID = "DeleteButton";
            _spacerControl = new LiteralControl("&nbsp;&nbsp;&nbsp;&nbsp;");

            _hyperlink = new HyperLink();

            _input = new HtmlInputFile();

            Controls.Add(_deleteButton);
            Controls.Add(_spacerControl);
            Controls.Add(_hyperlink);
            Controls.Add(_input);

            // Marking children as created stops EnsureChildControls from building a second set.
            ChildControlsCreated = true;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Visibility is decided at PreRender, so Text set at any point before rendering is
            // honored.
            BuildControl();
        }

        private void BuildControl()
        {
            // With no text, only the file input shows, prompting an upload. With text, the input
            // is hidden, and the link and delete button show the existing file.
            if (StringUtils.IsEmpty(_text))
            {
                _deleteButton.Visible = false;
                _spacerControl.Visible = false;
                _hyperlink.Visible = false;
                _input.Visible = true;
            }
            else
            {
                // Deleting a file should not be blocked by other validators on the form.
                _deleteButton.CausesValidation = false;
                _input.Visible = false;
                _deleteButton.Visible = true;
                _spacerControl.Visible = true;
                _hyperlink.Visible = true;
                _hyperlink.Text = _text;
            }
        }
    }
}
