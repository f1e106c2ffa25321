/*
 * File field for a variable that offers a file input while Text is empty; once Text is set, it
 * shows a delete button, a spacer and a link captioned with Text instead. CreateChildControls
 * builds all four children, and BuildControl sets which of them are visible during pre-render, so
 * the choice follows the value Text has at that point.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Web.UI.Variables
{
	public class VariableDocumentText : WebControl, INamingContainer
	{
		private ImageButton _deleteButton;
		private HyperLink _hyperlink;
		private HtmlInputFile _input;
		private LiteralControl _spacerControl;
		private string _text;

		/// <summary>
		/// Returns null until the child controls exist, unlike NavigateUrl, which calls
		/// EnsureChildControls first.
		/// </summary>
		public ImageButton DeleteButton
		{
			get { return _deleteButton; }
		}

		public HtmlInputFile Input
		{
			get { return _input; }
		}

		public string NavigateUrl
		{
			get
			{
				EnsureChildControls();
				return _hyperlink.NavigateUrl;
			}
			set
			{
				EnsureChildControls();
				_hyperlink.NavigateUrl = value;
			}
		}

		public LiteralControl SpacerControl
		{
			get { return _spacerControl; }
		}

		/// <summary>
		/// Kept in a plain field rather than in view state, so this control does not carry it
		/// across postbacks.
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		protected override void CreateChildControls()
		{
			_deleteButton = new ImageButton();
			_deleteButton.ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, "Delete", ImageResolution.R16);
			_deleteButton.ToolTip = "Delete File";
			_deleteButton.ID = "DeleteButton";

			_spacerControl = new LiteralControl("&nbsp;&nbsp;&nbsp;&nbsp;");

			_hyperlink = new HyperLink();
			_input = new HtmlInputFile();

			Controls.Add(_deleteButton);
			Controls.Add(_spacerControl);
			Controls.Add(_hyperlink);
			Controls.Add(_input);

			ChildControlsCreated = true;
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			base.OnPreRender(e);
			BuildControl();
		}

		private void BuildControl()
		{
			if (StringUtils.IsEmpty(_text))
			{
				_deleteButton.Visible = false;
				_spacerControl.Visible = false;
				_hyperlink.Visible = false;
				_input.Visible = true;
			}
			else
			{
				// Clicking delete does not run page validation, so a delete goes through even when
				// other fields fail validation.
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
