/*
 * Shows bold, italic and underline toggles, each a clickable panel that holds a checkbox, and
 * keeps the three flags in ViewState. The checkboxes are built only at render time, so on postback
 * LoadPostData reads their posted fields directly, updates the flags and reports whether any
 * changed. The page then calls RaisePostDataChangedEvent, which raises Changed.
 */
using System;
using System.Collections.Specialized;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Web.UI.App_Code.Controls
{
    public class FontStyleSelector : CompositeControl, IPostBackDataHandler
    {
        public event EventHandler<EventArgs> Changed;
        public bool Bold
        {
            get
            {
                // A flag that was never set reads as false.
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
            // The keys are postDataKey plus $ and the checkbox id given in CreateTable. A checked
            // box posts "on" and an unchecked one posts nothing, which reads as false. E.g. with
            // Bold stored as false, a posted IsBold=on sets Bold and returns true.
            var wasBold = postCollection[postDataKey + "$IsBold"] == "on";
            var wasItalic = postCollection[postDataKey + "$IsItalic"] == "on";
            var wasUnderlined = postCollection[postDataKey + "$IsUnderlined"] == "on";

            var wasChanged = wasBold != Bold
                     || wasItalic != Italic
                     || wasUnderlined != Underline;

            Bold = wasBold;
            Italic = wasItalic;
            Underline = wasUnderlined;

            return wasChanged;
        }

        public void RaisePostDataChangedEvent()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Registering makes the page call LoadPostData even though no form field matches this
            // control's own name.
            Page.RegisterRequiresPostBack(this);
        }
        protected override void Render(HtmlTextWriter writer)
        {
            // Building here uses the flags as LoadPostData already updated them, and marks each
            // panel Selected when its flag is set.
            Controls.Add(CreateTable());

            _boldPanel.CssClass = Bold ? "Selected" : "";
            _italicPanel.CssClass = Italic ? "Selected" : "";
            _underlinePanel.CssClass = Underline ? "Selected" : "";

            base.Render(writer);
        }

        private Panel AddLetterPanel(TableRow row, string checkBoxId, string letterResourceKey, string innerHtml, bool isChecked)
        {
            var cell = new TableCell();
            var checkPanel = new Panel();
            var letter = string.Format(innerHtml, ResourceContext.ResourceProvider.GetText(ResourceType.Label, letterResourceKey));
            var checkBox = new CheckBox { ID = checkBoxId, Checked = isChecked };
            checkPanel.Controls.Add(checkBox);
            checkPanel.Controls.Add(new LiteralControl(letter));
            // Clicking the panel toggles its Selected class and flips the checkbox with jQuery, so
            // the posted fields follow what the user sees.
            checkPanel.Attributes["onclick"] = "$(this).toggleClass('Selected');var checkBox = $('input:checkbox', this);checkBox.attr('checked', !checkBox.attr('checked'));";
            cell.Controls.Add(checkPanel);
            row.Cells.Add(cell);
            return checkPanel;
        }

        private Panel CreateTable()
        {
            var row = new TableRow();
            // The ids IsBold, IsItalic and IsUnderlined must match the keys read in LoadPostData.
            _boldPanel = AddLetterPanel(row, "IsBold", "FontToolbarLetterBold", "<b>{0}</b>", Bold);
            _italicPanel = AddLetterPanel(row, "IsItalic", "FontToolbarLetterItalic", "<i>{0}</i>", Italic);
            _underlinePanel = AddLetterPanel(row, "IsUnderlined", "FontToolbarLetterUnderline", "<u>{0}</u>", Underline);

            var table = new Table { CellPadding = 0, CellSpacing = 0 };
            table.Rows.Add(row);
            return new Panel { Controls = { table }, CssClass = "BIU" };
        }
    }
}
