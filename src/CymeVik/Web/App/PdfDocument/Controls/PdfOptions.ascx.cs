/*
 * PDF page options editor covering page size, orientation and four margins. Save parses the two
 * drop-down values into their enums and stores the margin text unchanged. Validate checks each
 * margin with the shared measurement check and reports all problems together.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Business.Pdf;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.App.PdfDocument.Controls
{
    public class Options : UpdateEntityUserControl<IPdfOptions>
    {
        protected static PropertyMetadata MarginMetadata = new PropertyMetadata("Margin", true, 12, typeof(string));

        protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;
        protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop PageOrientation;
        protected CymeVik.Web.UI.Controls.Input.DataBound.ResourceDrop PageSize;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MarginTop;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MarginLeft;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MarginBottom;
        protected CymeVik.Web.UI.Controls.Input.Generic.TextBox MarginRight;

        public override void Save()
        {
            // Both drop-downs must carry integer values, since int.Parse throws on anything else.
            // The parsed number is cast straight to the enum without a range check here.
            Entity.PageSize = (CymeVik.Business.Reports.PageSize)int.Parse(PageSize.SelectedValue);
            Entity.PageOrientation = (CymeVik.Business.Reports.PageOrientation)int.Parse(PageOrientation.SelectedValue);
            Entity.MarginTop = MarginTop.Text;
            Entity.MarginBottom = MarginBottom.Text;
            Entity.MarginLeft = MarginLeft.Text;
            Entity.MarginRight = MarginRight.Text;
        }

        public override bool Validate()
        {
            // Messages from the four checks are appended to the first list, so a single
            // FailedValidation carries them all. For example, bad top and right margins put two
            // messages, labelled "top" and "right", on the page.
            var result = PdfDocumentMeasurement.Validate(MarginTop.Text, "top");
            result.AddRange(PdfDocumentMeasurement.Validate(MarginBottom.Text, "bottom"));
            result.AddRange(PdfDocumentMeasurement.Validate(MarginLeft.Text, "left"));
            result.AddRange(PdfDocumentMeasurement.Validate(MarginRight.Text, "right"));

            if (result.Count > 0)
            {
                Page.Validators.Add(new FailedValidation(result));
                return false;
            }
            return true;
        }
    }
}
