/*
 * Edits a FontInfo (font name, size, back and fore colours, bold, italic, underline) that persists
 * as a serialized string in ViewState. Child controls are built in OnInit, and DataBind fills the
 * lists and pickers from the stored FontInfo. Because LoadPostData returns true, the page calls
 * RaisePostDataChangedEvent on every postback; that step compares the child selections with the
 * stored FontInfo, stores any difference and raises Changed. Render then refreshes the example
 * label from the FontInfo as it stands at that point.
 */
using System;
using System.Collections.Specialized;
using System.Drawing.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Business.Core.Utils;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using Telerik.Web.UI;
using FontInfo = CymeVik.Business.Workspaces.FontInfo;

namespace CymeVik.Web.UI.App_Code.Controls
{
	public class FontInfoSelector : CompositeControl, IPostBackDataHandler
	{
		private DropDownList _fontNameDrop;
		private DropDownList _fontSizeDrop;
        private FontStyleSelector _fontStyleSelector;
		private RadColorPicker _backColorPicker;
		private RadColorPicker _foreColorPicker;
		private Label _example;

		public event EventHandler<EventArgs> Changed;

		public FontInfo FontInfo
		{
			get
			{
				// Each read deserializes a new copy, so changing a returned object has no effect
				// until it is assigned back. A first read with nothing stored saves and returns a
				// new default FontInfo.
				var fontInfoSerialized = ((string)ViewState["FontInfoSerialized"]);
				if (fontInfoSerialized == null)
				{
					var fontInfo = new FontInfo();
					ViewState["FontInfoSerialized"] = fontInfo.Serialize();
					return fontInfo;
				}

				return fontInfoSerialized.Deserialize<FontInfo>();
			}
			set
			{
				ViewState["FontInfoSerialized"] = value.Serialize();
			}
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			_backColorPicker = new RadColorPicker { ShowIcon = true };
			_foreColorPicker = new RadColorPicker { ShowIcon = true };
			_fontSizeDrop = new DropDownList();
			_fontNameDrop = new DropDownList();
            _fontStyleSelector = new FontStyleSelector();
			_example = new Label();

			CssClass = "FontInfoSelector";
			_fontSizeDrop.CssClass = "FontSizeDrop";

			var div = CreateTable();
			Controls.Add(div);
		}

		private Table CreateTable()
		{
			var row = new TableRow();
			AddCell(row, _fontNameDrop);
			AddCell(row, _fontSizeDrop);
			AddCell(row, _backColorPicker);
			AddCell(row, new LiteralControl("<b>A</b>"));
			AddCell(row, _foreColorPicker);
            AddCell(row, _fontStyleSelector);
			AddCell(row, _example);
            return new Table { Rows = { row } };
		}

		private void InitializeExample()
		{
			_example.Text = "Example";
			_example.Style.Add(HtmlTextWriterStyle.Padding, "4px");
			_example.BackColor = FontInfo.BackColor;
			_example.ForeColor = FontInfo.ForeColor;
			_example.Font.Size = FontInfo.Size;
			_example.Font.Name = FontInfo.FontName;
			_example.Font.Bold = FontInfo.Bold;
			_example.Font.Italic = FontInfo.Italic;
			_example.Font.Underline = FontInfo.Underline;
		}

		public override void DataBind()
		{
			// The children must exist before the lists and pickers can be filled.
			EnsureChildControls();
			base.DataBind();
			_backColorPicker.SelectedColor = FontInfo.BackColor;
			_foreColorPicker.SelectedColor = FontInfo.ForeColor;
			InitializeFontNameDrop();
			InitializeFontSizeDrop();
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			EnsureChildControls();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// Filling the example at render time shows the FontInfo after any change made by the
			// postback in the same request.
			InitializeExample();

			base.Render(writer);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Registering makes the page call LoadPostData for this control on postbacks, even
			// though no form field carries its own name.
			Page.RegisterRequiresPostBack(this);

			EnsureChildControls();
		}

		private bool HandleChangedEvent()
		{
			// A hidden selector reports no change and keeps its stored FontInfo.
			if (Visible == false)
				return false;

			var size = _fontSizeDrop.SelectedValue.ChangeType<int>();

			// A difference in any one of the seven fields counts as a change, e.g. Arial stored
			// while Verdana is selected. All seven are then copied from the children into one copy
			// and written back in a single assignment.
			var wasChanged = FontInfo.FontName != _fontNameDrop.SelectedValue
				|| FontInfo.Size != size
				|| FontInfo.BackColor != _backColorPicker.SelectedColor
				|| FontInfo.ForeColor != _foreColorPicker.SelectedColor
                || FontInfo.Bold != _fontStyleSelector.Bold
                || FontInfo.Italic != _fontStyleSelector.Italic
                || FontInfo.Underline != _fontStyleSelector.Underline;

			if (wasChanged)
			{
				var fontInfo = FontInfo;
				fontInfo.FontName = _fontNameDrop.SelectedValue;
				fontInfo.Size = size;
				fontInfo.BackColor = _backColorPicker.SelectedColor;
				fontInfo.ForeColor = _foreColorPicker.SelectedColor;
                fontInfo.Bold = _fontStyleSelector.Bold;
                fontInfo.Italic = _fontStyleSelector.Italic;
                fontInfo.Underline = _fontStyleSelector.Underline;
				FontInfo = fontInfo;
			}

			return wasChanged;
		}

		private void AddCell(TableRow row, Control control)
		{
			var cell = new TableCell();
			cell.Controls.Add(control);
			row.Cells.Add(cell);
		}

		private void InitializeFontNameDrop()
		{
			InstalledFontCollection installedFontCollection = new InstalledFontCollection();

			// Lists, by name, the font families installed on the server.
			_fontNameDrop.DataSource = installedFontCollection.Families;
			_fontNameDrop.DataValueField = "Name";
			_fontNameDrop.DataTextField = "Name";
			_fontNameDrop.DataBind();

			// The stored name must be one of these families, because the framework's list rejects
			// a SelectedValue that is missing from its items.
			_fontNameDrop.SelectedValue = FontInfo.FontName;
		}

		private void InitializeFontSizeDrop()
		{
			_fontSizeDrop.Items.Clear();

			AddPoint(_fontSizeDrop, 6);
			AddPoint(_fontSizeDrop, 8);
			AddPoint(_fontSizeDrop, 10);
			AddPoint(_fontSizeDrop, 12);
			AddPoint(_fontSizeDrop, 14);
			AddPoint(_fontSizeDrop, 16);
			AddPoint(_fontSizeDrop, 18);
			AddPoint(_fontSizeDrop, 20);
			AddPoint(_fontSizeDrop, 22);
			AddPoint(_fontSizeDrop, 24);
			AddPoint(_fontSizeDrop, 26);
			AddPoint(_fontSizeDrop, 28);
			AddPoint(_fontSizeDrop, 23);

			// As with the font name, the stored size must match one of the listed values.
			_fontSizeDrop.SelectedValue = FontInfo.Size.ToString();
		}

		private static void AddPoint(ListControl fontSizeDrop, int pointSize)
		{
			fontSizeDrop.Items.Add(new ListItem(pointSize.ToString(), pointSize.ToString()));
		}

		#region IPostBackDataHandler
		/// <summary>
		/// Returning true without reading the form makes the page call RaisePostDataChangedEvent;
		/// the real comparison happens there.
		/// </summary>
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
			// Changed is raised only when HandleChangedEvent found and stored a difference.
			if (HandleChangedEvent() && Changed != null)
				Changed(this, EventArgs.Empty);
		}
		#endregion

	}
}
