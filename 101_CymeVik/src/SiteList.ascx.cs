/*
 * Site picker used inside a project. Each row has a selection checkbox and a max-enrollment text
 * box. It does not change data itself. Checking a box raises SiteAdded, clearing it raises
 * SiteRemoved, and editing an enrollment raises SiteUpdated with the site id and the parsed value.
 * Listeners react to these events, and the list rebinds during PreRender on postbacks so it shows
 * their changes.
 */
using System;
using CymeVik.Business.Data.Dao.Contracts;
using CymeVik.Business.Sites;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Core;

public partial class Projects_Controls_SiteList : ListUserControl<SiteDataSet.SiteTableRow>, IUpdateEntityUserControl
{
	private bool _readOnly;
	public bool ReadOnly
	{
		get
		{
			return _readOnly;
		}
		set
		{
			_readOnly = value;
		}
	}

	protected SiteListView ListView;
	protected CheckBox IsSelected;
	protected TextBox MaxEnrollment;

	/// <summary>
	/// Raised with the site id and the new max enrollment when a row's enrollment text changes.
	/// </summary>
	public event EventHandler<SiteListEventArgs>
	   SiteUpdated;

	public event EventHandler<EntityEventArgs>
	   SiteAdded;

	public event EventHandler<EntityEventArgs>
		SiteRemoved;

	public override ListViewDecorator GetListView()
	{
		return ListView;
	}

	/// <summary>
	/// Satisfies IUpdateEntityUserControl; this control's changes leave only through its events.
	/// </summary>
	public void Save()
	{

	}

	public bool Validate()
	{
		return true;
	}

	protected override void OnPreRender(EventArgs e)
	{
		// On a postback the event handlers above run before PreRender, so rebinding here shows
		// what the listeners changed.
		if (IsPostBack)
			ListView.DataBind();

		base.OnPreRender(e);
	}



	protected void IsSelected_OnCheckedChanged(object sender, EventArgs e)
	{
		var checkbox = (CheckBox)sender;

		// Change events from disabled checkboxes are ignored, so a read-only row cannot add or
		// remove a site.
		if (!checkbox.Enabled)
			return;

		// The checkbox sits inside a list item; data key 0 of that item is the site id sent to
		// listeners.
		var item = (ListViewDataItem<SiteDataSet.SiteTableRow>)checkbox.NamingContainer;
		var entityId = ListView.GetDataKey<int>(item, 0);

		// was checked

		if (checkbox.Checked && SiteAdded != null)
		{
			SiteAdded(this, new EntityEventArgs(entityId));
		}
		else if (!checkbox.Checked && SiteRemoved != null)
		{
			// Rebinding after removal resets the row's checkbox state to what the data now says.
			SiteRemoved(this, new EntityEventArgs(entityId));

			// force deselect
			ReDataBind();
		}
	}

	protected void MaxEnrollment_TextChanged(object sender, EventArgs e)
	{
		var maxEnrollmentTextBox = (TextBox)sender;
		// The text box carries its site id in ItemData, because the text itself holds the
		// enrollment value.
		var siteId = TypeConvert.ChangeType<int>(maxEnrollmentTextBox.ItemData);
		var maxEnrollment = TypeConvert.ChangeType<int?>(maxEnrollmentTextBox.Text);
		SiteUpdated(this, new SiteListEventArgs(siteId, maxEnrollment));
	}
}

/// <summary>
/// EntityEventArgs that also carries the optional max enrollment of a site.
/// </summary>
public class SiteListEventArgs : EntityEventArgs
{
	public SiteListEventArgs(int entityId, int? maxEnrollment) : base(entityId)
	{
		MaxEnrollment = maxEnrollment;
	}

	public int? MaxEnrollment
	{
		get;
		set;
	}
}
