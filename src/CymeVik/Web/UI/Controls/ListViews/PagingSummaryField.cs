/*
 * Renders a pager field that shows the range of rows on the current page and the total as literal
 * text: the start, " - ", the end, the localized "Of" label and the total. For example,
 * startRowIndex 20, maximumRows 10 and totalRowCount 23 give 21, then 20 + 10 = 30, which is
 * capped to 23.
 */
using CymeVik.Common.Core.Applications;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingSummaryField : DataPagerField
    {
        #region Init

        private readonly TemplatePagerField _template;

        public PagingSummaryField()
        {
            _template = new TemplatePagerField();
            _template.PagerTemplate = new PagingSummaryFieldTemplate();
        }

        #endregion

        #region Overrides

        public override void CreateDataPagers(DataPagerFieldItem container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
        {
            int start = startRowIndex + 1;
            int end = startRowIndex + maximumRows;
            // Caps the end at the total so the last, partial page does not report rows that do not
            // exist.
            end = end > totalRowCount ? totalRowCount : end;

            container.Controls.Add(new LiteralControl(start.ToString()));
            container.Controls.Add(new LiteralControl(" - "));
            container.Controls.Add(new LiteralControl(end.ToString()));
            // Adds no spacing of its own around the label, so any spaces must come from the
            // resource text.
            container.Controls.Add(new LiteralControl(@ResourceContext.ResourceProvider.GetText(ResourceType.Label, "Of")));
            container.Controls.Add(new LiteralControl(totalRowCount.ToString()));
        }

        protected override DataPagerField CreateField()
        {
            // Returns a fresh instance when the pager clones its fields.
            return new PagingSummaryField();
        }

        #endregion

        /// <summary>
        /// The field only adds literal text and no buttons, so there is no command to handle.
        /// </summary>
        public override void HandleEvent(CommandEventArgs e)
        {
        }
    }
}
