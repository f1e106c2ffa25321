/*
 * Edits three flags, bold, italic and underline, stored in ViewState. Each flag is shown as a
 * clickable panel holding a checkbox and a localized letter. A click toggles the panel's Selected
 * class and its checkbox in the browser. On postback LoadPostData reads the three checkboxes from
 * the raw post data, stores the new flags and reports whether any changed. The table is built at
 * render time from the current flags.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.App_Code.Controls;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.App_Code.Controls
{
	public class FontStyleSelector : CompositeControl, IPostBackDataHandler
	{
		public event EventHandler<EventArgs> Changed;

		public bool Bold
		{
			get
			{
				// A missing ViewState entry reads as false.
				return ViewState["Bold"] != null && (bool)ViewState["Bold"];
			}
			set
			{
				ViewState["Bold"] = value;
			}
		}

		public bool Italic
		{
			get
			{
				return ViewState["Italic"] != null && (bool)ViewState["Italic"];
			}
			set
			{
				ViewState["Italic"] = value;
			}
		}

		public bool Underline
		{
			get
			{
				return ViewState["Underline"] != null && (bool)ViewState["Underline"];
			}
			set
			{
				ViewState["Underline"] = value;
			}
		}

		private Panel _boldPanel;

		private Panel _italicPanel;

		private Panel _underlinePanel;

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			bool boldBefore = Bold;
			bool italicBefore = Italic;
			bool underlineBefore = Underline;

			// A checked box posts "on" under this control's key plus "$" and the checkbox ID. An
			// unchecked box posts nothing, so it reads as false.
			bool newBold = postCollection[postDataKey + "$IsBold"] == "on";
			bool newItalic = postCollection[postDataKey + "$IsItalic"] == "on";
			bool newUnderline = postCollection[postDataKey + "$IsUnderlined"] == "on";

			bool stateChanged = (boldBefore != newBold ||
								 italicBefore != newItalic ||
								 underlineBefore != newUnderline);

			Bold = newBold;
			Italic = newItalic;
			Underline = newUnderline;

			// Returning true makes the page call RaisePostDataChangedEvent, which raises Changed.
			return stateChanged;
		}

		public void RaisePostDataChangedEvent()
		{
			if (Changed != null)
			{
				// fire an event on this control
				Changed(this, EventArgs.Empty);
			}			
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Registering makes LoadPostData run on every postback.
			Page.RegisterRequiresPostBack(this);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// The table is built during Render, so the checkboxes are never in the tree while
			// postback data is processed. The flags come from the post collection instead.
			Controls.Add(CreateTable());

			_boldPanel.CssClass = Bold ? "Selected" : "";
			_italicPanel.CssClass = Italic ? "Selected" : "";
			_underlinePanel.CssClass = Underline ? "Selected" : "";

			base.Render(writer);
		}

		private Panel AddLetterPanel(TableRow row, string checkBoxId, string letterResourceKey, string innerHtml, bool isChecked)
		{
			TableCell cell = new TableCell();

			Panel letterPanel = new Panel();
			// The localized letter is placed into the wrapper format, for example "<b>{0}</b>"
			// around the bold letter.
			string html = String.Format(innerHtml, ResourceContext.ResourceProvider.GetText(ResourceType.Lookup, letterResourceKey));
	
			CheckBox checkBox = new CheckBox();
			checkBox.ID = checkBoxId;
			checkBox.Checked = isChecked;

			letterPanel.Controls.Add(checkBox);
			letterPanel.Controls.Add(new LiteralControl(html));

			// The client script flips both the panel's Selected class and its checkbox, so the
			// posted state matches what the user sees.
			letterPanel.Attributes["onclick"] = "$(this).toggleClass('Selected');var checkBox = $('input:checkbox', this);checkBox.attr('checked', !checkBox.attr('checked'));";
			
			cell.Controls.Add(letterPanel);
			row.Cells.Add(cell);

			return letterPanel;
		}

		private Panel CreateTable()
		{
			TableRow row = new TableRow();

			_boldPanel = AddLetterPanel(row, "IsBold", "FontToolbarLetterBold", "<b>{0}</b>", Bold);
			_italicPanel = AddLetterPanel(row, "IsItalic", "FontToolbarLetterItalic", "<i>{0}</i>", Italic);
			_underlinePanel = AddLetterPanel(row, "IsUnderlined", "FontToolbarLetterUnderline", "<u>{0}</u>", Underline);
			
			Table table = new Table();
			table.CellPadding = 0;
			table.CellSpacing = 0;
			table.Rows.Add(row);

			Panel bigPanel = new Panel();
			bigPanel.Controls.Add(table);
			bigPanel.CssClass = "BIU";

			return bigPanel;
		}
	}
}
