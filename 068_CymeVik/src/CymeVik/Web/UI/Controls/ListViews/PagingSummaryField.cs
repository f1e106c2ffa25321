/*
 * Pager field that prints a "first - last Of total" summary for a DataPager. CreateDataPagers adds
 * the numbers and the localized "Of" text as literal controls, and CreateField supplies fresh
 * copies of the field.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class PagingSummaryField : DataPagerField
    {
        #region Fields (1) 
        private TemplatePagerField _template;
        #endregion Fields 

        #region Constructors (1) 

        public PagingSummaryField()
        {
            _template = new TemplatePagerField();
            _template.PagerTemplate = new PagingSummaryFieldTemplate();
        }

        #endregion Constructors 

        #region Methods (3) 

        // Public Methods (1) 

        public override void CreateDataPagers(DataPagerFieldItem container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
        {
            // Converts the zero-based start index to one-based and caps the last row at the total.
            // Example: start 20, page size 10, total 25 gives 21 - 25, then the Of text, then 25.
            // With a total of 0 it gives 1 - 0.
            int first = startRowIndex + 1;
            int last = startRowIndex + maximumRows;
            last = last > totalRowCount ? totalRowCount : last;
            container.Controls.Add(new LiteralControl(first.ToString()));
            container.Controls.Add(new LiteralControl(" - "));
            container.Controls.Add(new LiteralControl(last.ToString()));
            // Literals are added with no spacing, so any spaces around the Of text must be in the
            // resource itself.
            container.Controls.Add(new LiteralControl(ApplicationContext.ResourceProvider.GetText(ResourceType.User, "Of")));
            container.Controls.Add(new LiteralControl(totalRowCount.ToString()));
        }

        // Protected Methods (1) 

        protected override DataPagerField CreateField()
        {
            // DataPagerField uses this when copying the field, so it returns the same type.
            return new PagingSummaryField();
        }

        // Public Methods (1) 

        public override void HandleEvent(CommandEventArgs e)
        {
        }

        #endregion Methods 
    }
}
