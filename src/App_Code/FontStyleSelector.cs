/*
 * Renders three clickable letter panels for bold, italic and underline, each holding a checkbox,
 * and keeps the three flags in view state across postbacks. OnInit registers the control for
 * postback data, so LoadPostData reads the checkbox fields on every postback, updates the flags
 * and reports whether any of them differed. After that the page calls RaisePostDataChangedEvent to
 * fire Changed. Render builds the table again each time and marks the selected panels with a CSS
 * class.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

namespace App_Code
{
    public class FontStyleSelector : CompositeControl, IPostBackDataHandler
    {
        private Panel _boldPanel;
        private Panel _italicPanel;
        private Panel _underlinePanel;
        public event EventHandler<EventArgs> Changed;

        public bool Bold
        {
            // An unset view state entry reads as false.
            get { return ViewState["Bold"] != null && (bool)ViewState["Bold"]; }
            set { ViewState["Bold"] = value; }
        }

        public bool Italic
        {
            get { return ViewState["Italic"] != null && (bool)ViewState["Italic"]; }
            set { ViewState["Italic"] = value; }
        }

        public bool Underline
        {
            get { return ViewState["Underline"] != null && (bool)ViewState["Underline"]; }
            set { ViewState["Underline"] = value; }
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            // A checked checkbox posts "on" and an unchecked one posts nothing, so a missing key
            // reads as false. Each key is the control's unique id, then "$", then the checkbox id
            // given in CreateTable, so those ids must match.
            bool tempBold = postCollection[postDataKey + "$IsBold"] == "on";
            bool tempItalic = postCollection[postDataKey + "$IsItalic"] == "on";
            bool tempUnderline = postCollection[postDataKey + "$IsUnderlined"] == "on";
            bool changed = (tempBold != Bold
                            || tempItalic != Italic
                            || tempUnderline != Underline);

            Bold = tempBold;
            Italic = tempItalic;
            Underline = tempUnderline;

            return changed;
        }

        /// <summary>
        /// The page calls this only when LoadPostData returned true.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            Page.RegisterRequiresPostBack(this);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The table is added during Render, so the child checkboxes are rebuilt from the
            // current flags on each request rather than kept between requests.
            Controls.Add(CreateTable());

            _boldPanel.CssClass = Bold ? "Selected" : "";
            _italicPanel.CssClass = Italic ? "Selected" : "";
            _underlinePanel.CssClass = Underline ? "Selected" : "";

            base.Render(writer);
        }

        private Panel AddLetterPanel(TableRow row, string checkBoxId, string letterResourceKey, string innerHtml, bool isChecked)
        {
            TableCell cell = new TableCell();
            Panel panel = new Panel();

            // innerHtml is a format string whose {0} receives the localized letter.
            string span = String.Format(innerHtml, ApplicationContext.ResourceProvider.GetText(ResourceType.Label, letterResourceKey));

            #region Create the check box
            CheckBox checkBox = new CheckBox();
            checkBox.ID = checkBoxId;
            checkBox.Checked = isChecked;

            panel.Controls.Add(checkBox);
            panel.Controls.Add(new LiteralControl(span));
            // A click toggles the panel's Selected class and flips the checkbox on the client with
            // jQuery, so the posted checkbox state matches what is shown.
            panel.Attributes["onclick"] = "$(this).toggleClass('Selected');var checkBox = $('input:checkbox', this);checkBox.attr('checked', !checkBox.attr('checked'));";

            #endregion

            cell.Controls.Add(panel);
            row.Cells.Add(cell);

            return panel;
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

            return new Panel { Controls = { table }, CssClass = "BIU" };
        }
    }
}
