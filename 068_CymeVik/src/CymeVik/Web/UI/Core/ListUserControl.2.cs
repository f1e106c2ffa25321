using System;
using System.Collections.Generic;

namespace CymeVik.Web.UI.Core
{
	/// <summary>
	/// List control whose rows come from the GetData event each time List is read.
	/// </summary>
	public abstract class ListUserControl<T> : ListUserControl

	{
		/// <summary>
		///     GetData returns all of the data items to be displayed in the ListView.
		/// </summary>
		public event GetDataDelegate<List<T>> GetData;

		public List<T> List
		{
			get
			{
				// Get all the properies needed for this control.
				if (GetData == null)
					throw new Exception("GetData event needs to be handled.");

				// No caching here: every read of List calls the handler again.
				var entityList = GetData();

				return entityList;
			}
		}

		public override void DataBind()
		{
			var listView = GetListView();

			// The data source must be set before base binding so the list view binds to fresh
			// data.
			listView.DataSource = List;

			base.DataBind();
		}
	}
}
