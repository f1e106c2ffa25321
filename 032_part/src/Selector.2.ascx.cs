using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Aspose.Cells;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Parameters;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.DataLoaders;
using CymeVik.Web.UI.Routing;

public partial class Medications_Controls_SingleSelector : ListUserControl<MedicationDataSet.MedicationRow>
{
	/// <summary>
	/// Occurs when [selected].
	/// </summary>
	public event EventHandler<MedicationSingleSelectorEventArgs> Selected;

	private readonly TextHighlighter _highligter = new TextHighlighter();
	/// <summary>
	/// Gets the highligter.
	/// </summary>
	/// <value>The highligter.</value>
	protected TextHighlighter Highligter
	{
		get
		{
			return _highligter;
		}
	}

	/// <summary>
	/// Gets the search terms.
	/// </summary>
	/// <value>The search terms.</value>
	protected string[] SearchTerms { get; private set; }

	#region Bind functions
	/// <summary>
	/// Binds this instance.
	/// </summary>
	public override void DataBind()
	{
		// Binding always reapplies the current search text, so a rebind never shows an unfiltered
		// list while a search is entered.
		PerformSearch();
	}

	#endregion

	#region Implementation of abstract members
	/// <summary>
	/// Gets the list view.
	/// </summary>
	/// <returns></returns>
	public override ListViewDecorator GetListView()
	{
		return ListView;
	}
	#endregion

	#region Events
	/// <summary>
	/// Handles the ItemCommand event of the ListView control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="System.Web.UI.WebControls.ListViewCommandEventArgs"/> instance containing the event data.</param>
	protected void MedicationListView_ItemCommand(object sender, ListViewCommandEventArgs e)
	{
		// Nothing is raised when no handler is attached, so a click with no subscriber does
		// nothing.
		if (e.CommandName == "SelectItem" && Selected != null)
		{
			// The id comes from the list view data key of the clicked row, not from the command
			// argument.
			int medicationId = ListView.GetDataKey<int>(e.Item, 0);
			Selected(sender, new MedicationSingleSelectorEventArgs(medicationId));
		}
	}

	/// <summary>
	/// Handles the Click event of the SubmitButton control.
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
	protected void SubmitButton_Click(object sender, EventArgs e)
	{
		PerformSearch();
	}
	#endregion

	private void PerformSearch()
	{
		// The search text is split into terms once; those terms drive both the filter and the
		// highlighting in the template.
		TextSearcher searcher = new TextSearcher(SearchText.Text, true);
		SearchTerms = searcher.SearchTerms;
		// Only generic and trade names are searched here, not the export code. The query is
		// deferred and runs when the list view binds.
		ListView.DataSource = List.Where(m => searcher.IsMatch(m.GenericName, m.TradeName));
		ListView.DataBind();
	}
}

public class MedicationSingleSelectorEventArgs : EventArgs
{
	/// <summary>
	/// Gets the medication id.
	/// </summary>
	/// <value>The medication id.</value>
	public int MedicationId { get; private set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="MedicationSingleSelectorEventArgs"/> class.
	/// </summary>
	/// <param name="medicationId">The medication id.</param>
	public MedicationSingleSelectorEventArgs(int medicationId)
	{
		MedicationId = medicationId;
	}
}
