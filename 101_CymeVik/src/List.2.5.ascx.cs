/*
 * Site list control whose search box filters rows in memory. SubmitButton_Click passes the search
 * text and a per-row predicate to the inherited PerformSearch. The predicate asks TextSearcher
 * whether the text matches the site name, description or code.
 */
using System;
using CymeVik.Business.Data.Dao.Contracts;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Core;

public partial class Sites_Controls_List : ListUserControl<SiteDataSet.SiteTableRow>
{
	protected NewButton NewSiteButton;
	protected TextBox SearchText;
	protected SiteListView ListView;
	protected DeleteButton DeleteButton;

	// Properties

	public bool AllowSelection
	{
		get;
		set;
	}

	// Implemented Methods
	public override ListViewDecorator GetListView()
	{
		return ListView;
	}

	// Event Handlers

	protected void SubmitButton_Click(object sender, EventArgs e)
	{
		// PerformSearch calls the predicate with each SiteTableRow to decide whether that row is
		// kept.
		PerformSearch(SearchText.Text,
			s =>
			{
				// A typed DataSet row throws when a null column is read through its property. The
				// IsDescriptionNull check therefore substitutes an empty string, so a site without
				// a description can still match on its name or code.
				return TextSearcher.IsMatch(s.SiteName,

				(s.IsDescriptionNull() ? "" : s.Description),

				s.SiteCode); ;
			});

	}
}
