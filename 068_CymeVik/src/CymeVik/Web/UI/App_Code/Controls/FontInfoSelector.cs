/*
 * Composite editor for a FontInfo. It shows a row of font name and size dropdowns, back and fore
 * colour pickers, a FontStyleSelector for bold, italic and underline, and a sample label. The
 * FontInfo travels between requests as a serialized string in ViewState. DataBind loads the
 * pickers and dropdowns from it. On each postback RaisePostDataChangedEvent compares the
 * children's selections with the stored FontInfo, writes back any difference and raises Changed.
 * Render refreshes the sample label from the stored FontInfo just before output.
 */
using System;
using System.Collections.Specialized;
using System.Drawing.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business.Core.Utils;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core;
using CymeVik.Web.UI.App_Code.Controls;

using Telerik.Web.UI;

using FontInfo = CymeVik.Business.Workspaces.FontInfo;

namespace CymeVik.Web.UI.App_Code.Controls
{
	public class FontInfoSelector : CompositeControl, IPostBackDataHandler
	{
		public event EventHandler<EventArgs> Changed;

		private DropDownList _fontNameDrop;

		private DropDownList _fontSizeDrop;

		private FontStyleSelector _fontStyleSelector;

		private RadColorPicker _backColorPicker;

		private RadColorPicker _foreColorPicker;

		private Label _example;

		/// <summary>
		/// Each read deserializes a fresh copy, so changes to the returned object last only if it
		/// is assigned back through the setter. The first read stores a default FontInfo.
		/// </summary>
		public FontInfo FontInfo
		{
			get
			{
				string attr = (string)ViewState["FontInfoSerialized"];

				if (attr == null)
				{
					var newFontInfo = new FontInfo();
					ViewState["FontInfoSerialized"] = LinqEntityUtils.Serialize(newFontInfo);
					return newFontInfo;
				}

				return LinqEntityUtils.Deserialize<FontInfo>(attr);
			}
			set
			{
				ViewState["FontInfoSerialized"] = LinqEntityUtils.Serialize(value);
			}
		}

		/// <summary>
		/// OnInit and OnLoad both call EnsureChildControls, so the children exist before post data
		/// is handled.
		/// </summary>
		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			_backColorPicker = new RadColorPicker() { ShowIcon = true };
			_foreColorPicker = new RadColorPicker() { ShowIcon = true };

			_fontSizeDrop = new DropDownList();
			_fontNameDrop = new DropDownList();

			_fontStyleSelector = new FontStyleSelector();
			_example = new Label();

			CssClass = "FontInfoSelector";
			_fontSizeDrop.CssClass = "FontSizeDrop";

			Table table = CreateTable();
			Controls.Add(table);
		}

		private Table CreateTable()
		{
			TableRow row = new TableRow();
			AddCell(row, _fontNameDrop);
			AddCell(row, _fontSizeDrop);
			AddCell(row, _backColorPicker);
			// A bold "A" sits between the back colour picker and the fore colour picker.
			AddCell(row, new LiteralControl("<b>A</b>"));
			AddCell(row, _foreColorPicker);
			AddCell(row, _fontStyleSelector);
			AddCell(row, _example);

			Table table = new Table();
			table.Rows.Add(row);

			return table;
		}

		private void InitializeExample()
		{
			_example.Text = "Example";
			_example.Style["padding"] = "4px";

			// Each FontInfo access below deserializes the ViewState string again.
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
			// Children are ensured before binding because the pickers and dropdowns are filled
			// directly.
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
			InitializeExample();
			base.Render(writer);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// RegisterRequiresPostBack makes the page call LoadPostData on every postback. Because
			// LoadPostData always returns true, RaisePostDataChangedEvent also runs each time.
			Page.RegisterRequiresPostBack(this);
			EnsureChildControls();
		}

		private bool HandleChangedEvent()
		{
			// A hidden control makes no comparison and never reports a change.
			if (!Visible)
			{
				return false;
			}

			int newFontSize = TypeConvert.ChangeType<int>(_fontSizeDrop.SelectedValue);
			bool fontInfoChanged = (FontInfo.FontName != _fontNameDrop.SelectedValue ||
									FontInfo.Size != newFontSize ||
									FontInfo.BackColor != _backColorPicker.SelectedColor ||
									FontInfo.ForeColor != _foreColorPicker.SelectedColor ||
									FontInfo.Bold != _fontStyleSelector.Bold ||
									FontInfo.Italic != _fontStyleSelector.Italic ||
									FontInfo.Underline != _fontStyleSelector.Underline);

			if (fontInfoChanged)
			{
				// Copy, modify, assign back: the getter returns a copy, so the final assignment is
				// what persists the new values.
				FontInfo fontInfo = FontInfo;
				fontInfo.FontName = _fontNameDrop.SelectedValue;
				fontInfo.Size = newFontSize;
				fontInfo.BackColor = _backColorPicker.SelectedColor;
				fontInfo.ForeColor = _foreColorPicker.SelectedColor;
				fontInfo.Bold = _fontStyleSelector.Bold;
				fontInfo.Italic = _fontStyleSelector.Italic;
				fontInfo.Underline = _fontStyleSelector.Underline;
				FontInfo = fontInfo;
			}

			return fontInfoChanged;
		}

		private void AddCell(TableRow row, Control control)
		{
			TableCell cell = new TableCell();
			cell.Controls.Add(control);
			row.Cells.Add(cell);
		}

		private void InitializeFontNameDrop()
		{
			// Offers the font families installed on the server, using each family's Name as both
			// its text and its value.
			InstalledFontCollection installedFonts = new InstalledFontCollection();
			_fontNameDrop.DataSource = installedFonts.Families;
			_fontNameDrop.DataValueField = "Name";
			_fontNameDrop.DataTextField = "Name";
			_fontNameDrop.DataBind();
			_fontNameDrop.SelectedValue = FontInfo.FontName;
		}

		private void InitializeFontSizeDrop()
		{
			// The list is cleared first so a repeated DataBind does not duplicate the sizes.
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

			// The stored size is matched against the items as a string, for example 12 matches
			// "12".
			_fontSizeDrop.SelectedValue = FontInfo.Size.ToString();
		}

		private static void AddPoint(ListControl fontSizeDrop, int pointSize)
		{
			fontSizeDrop.Items.Add(new ListItem(pointSize.ToString(), pointSize.ToString()));
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Always returns true, so change detection is left to HandleChangedEvent.
			return true;
		}

		public void RaisePostDataChangedEvent()
		{
			// Changed is raised only when HandleChangedEvent found and saved a difference.
			if (HandleChangedEvent() && (Changed != null))
			{
				// fire an event on this control
				Changed(this, EventArgs.Empty);
			}
		}
	}
}
