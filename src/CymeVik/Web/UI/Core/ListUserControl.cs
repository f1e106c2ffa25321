/*
 * Non-generic base for list user controls. During init it hooks the decorated list view's
 * ItemCommand. CopyItem, DeleteItem and EditItem commands on data rows become Copy, Delete and
 * Edit events carrying the row's first data key as the entity id, and every data-row command is
 * then passed on through ItemCommand. Activate rebinds the list, ClearCache requires a ClearData
 * handler, and NewButton_Click raises NewItem.
 */
using System;
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Navigation;
using Telerik.Web.UI;

namespace CymeVik.Web.UI.Core
{
	public abstract class ListUserControl : BaseUserControl, IListUserControl
	{
		/// <summary>
		///     Provide an extension point to allow delete to be handled in a custom way.
		/// </summary>
		public bool CustomDelete { get; set; }

		public UrlCreator NewLinkUrlCreator { get; set; }

		public bool ShowEntityDescription
		{
			get { return _showEntityDescription; }
			set { _showEntityDescription = value; }
		}

		public bool ShowLinkButton
		{
			get { return _showLinkButton; }
			set { _showLinkButton = value; }
		}

		public override void Activate()
		{
			base.Activate();

			var listView = GetListView();
			listView.DataBind();
		}

		#region IListUserControl Members

		public event ClearDataDelegate ClearData;
		public event ListUserControlCommandHandler Copy;
		public event ListUserControlCommandHandler Delete;
		public event ListUserControlCommandHandler Edit;
		public event EventHandler<EventArgs> ItemAdded;
		public event EventHandler<ListViewCommandEventArgs> ItemCommand;
		public event EventHandler<EventArgs> NewItem;

		public void ClearCache()
		{
			// Throws with the concrete type name instead of silently skipping a missing handler.
			if (ClearData == null)
			{
				throw new Exception("You must provide a handler for ClearData for class " +
				                    GetType().Name);
			}
			ClearData();
		}

		public int GetEntityId(ListViewCommandEventArgs e)
		{
			// Key index 0 is the first name in DataKeyNames, converted to int; with DataKeyNames
			// "Id,Name" this returns the Id value.
			return GetListView().GetDataKey<int>(e.Item, 0);
		}

		public abstract ListViewDecorator GetListView();

		public void NewButton_Click(object sender, EventArgs e)
		{
			OnNewItem();
		}

		#endregion

		#region Events

		protected void OnCopyItem(int entityId)
		{
			if (Copy != null)
			{
				// Handlers receive the entity id first, then this control as the sender.
				Copy(entityId, this, EventArgs.Empty);
			}
		}

		protected void OnDeleteItem(int entityId)
		{
			if (Delete != null)
			{
				Delete(entityId, this, EventArgs.Empty);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Attaches to the inner ListView directly, so the decorator's child list must already
			// exist here; otherwise its ListView property is still null.
			GetListView().ListView.ItemCommand += ListView_ItemCommand;
		}


		protected void OnEditItem(int entityId)
		{
			if (Edit != null)
			{
				Edit(entityId, this, EventArgs.Empty);
			}
		}

		protected void OnNewItem()
		{
			if (NewItem != null)
			{
				NewItem(this, EventArgs.Empty);
			}
		}

		protected void OnItemAdded()
		{
			if (ItemAdded != null)
			{
				ItemAdded(this, EventArgs.Empty);
			}
		}

		private void OnItemCommand(ListViewCommandEventArgs e)
		{
			if (ItemCommand != null)
			{
				ItemCommand(this, e);
			}
		}

		private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
		{
			// Returning here keeps non-data rows away from GetEntityId, which casts the item to
			// ListViewDataItem.
			if (e.Item.ItemType != ListViewItemType.DataItem)
			{
				// Get only data items in the listview, ignore template and footer items.
				return;
			}

			var entityId = GetEntityId(e);

			if (e.CommandName == "CopyItem")
			{
				OnCopyItem(entityId);
			}
			else if (e.CommandName == "DeleteItem")
			{
				OnDeleteItem(entityId);
			}
			else if (e.CommandName == "EditItem")
			{
				OnEditItem(entityId);
			}

			// Runs after any Copy, Delete or Edit event, and also for other command names on data
			// rows.
			OnItemCommand(e);
		}

		#endregion

		/// <summary>
		/// Both display flags default to true until a page sets them.
		/// </summary>
		private bool _showEntityDescription = true;
		private bool _showLinkButton = true;
	}
}
