/*
 * Lists medication classes and, on submit, filters them by matching the search text against each
 * class's name and description.
 */
using System;

using CymeVik.Data.Xsd;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.DataLoaders;

namespace CymeVik.Web.UI
{

    public partial class MedicationClasses_Controls_List
        : ListUserControl<MedicationDataSet.MedicationClassRow>
    {

		public override Controls.ListViews.ListViewDecorator GetListView()
		{
			return ListView;
		}

		protected void SubmitButton_Click(object sender, EventArgs e)
		{
		    // A null description is searched as an empty string, so such classes can match only on
		    // their name.
		    PerformSearch(SearchText.Text, mc => TextSearcher.IsMatch(mc.MedicationClassName, mc.IsDescriptionNull() ? "" : mc.Description));
		}

    }

}
