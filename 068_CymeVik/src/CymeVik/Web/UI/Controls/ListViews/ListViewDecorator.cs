using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Controls.ListViews
{
	/// <summary>
	///     ListViewDecorator wraps a ListView and provides one convenience method
	///     GetDataKey<TType>(System.Web.UI.Control child, int key). This method only
	///     works if you call this from an event that has a child control as a sender. ex: button_Click.
	/// </summary>
	public abstract class ListViewDecorator : DataBoundControl, INamingContainer
	{
	    /// <summary>
	    /// Concrete decorators expose the ListView they wrap.
	    /// </summary>
	    public abstract ListView ListView { get; }

	    public TType GetDataKey<TType>(ListViewItem item, int keyNumber)
	    {
	        // Data keys are looked up by the row's DisplayIndex; the item must be a
	        // ListViewDataItem or the cast throws.
	        var dataKey = ListView.DataKeys[((ListViewDataItem) item).DisplayIndex];
	        return (TType) TypeConvert.ChangeType(dataKey.Values[keyNumber].ToString(), typeof (TType));
	    }
	}

	public class ListViewDecorator<T> : ListViewDecorator
	{
		private ListView<T> _listView;

		/// <summary>
		/// Utility method to retrieve the data key values for a particular reference.
		/// </summary>
		/// <typeparam name="TType"></typeparam>
		/// <param name="child">A child control from which the datakey is needed.</param>
		/// <param name="keyNumber">The index position of the data key name as specified in the ListView's DataKeyNames attribute.</param>
		/// <returns>The value of the data key.</returns>
		public TType GetDataKey<TType>(Control child, int keyNumber)
		{
			// The child's naming container must be the data item itself; a control nested inside
			// another naming container makes this cast fail.
			var listViewDataItem = (ListViewDataItem) child.NamingContainer;
			return GetDataKey<TType>(listViewDataItem, keyNumber);
		}

		public TType GetDataKey<TType>(ListViewItem item, int keyNumber)
		{
			return _listView.GetDataKey<TType>(item, keyNumber);
		}

		public T0 GetDataKey<T0>(object childControl, int keyNumber)
		{
			var child = (Control)childControl;
		    var listViewDataItem = (ListViewDataItem) child.NamingContainer;
			return _listView.GetDataKey<T0>(listViewDataItem, keyNumber);
		}

		#region pass-throughs

		public event EventHandler<ListViewCommandEventArgs> ItemCommand
		{
			// The inner list view is created in CreateChildControls, so it has to exist before a
			// handler is attached to it.
			add
			{
				EnsureChildControls();
				_listView.ItemCommand += value;
			}
			remove
			{
				EnsureChildControls();
				_listView.ItemCommand -= value;
			}
		}

		public event EventHandler<ListViewItemEventArgs> ItemDataBound
		{
			// Like ItemCommand, these accessors call EnsureChildControls so the inner list view
			// exists before a handler is attached to it.
			add { EnsureChildControls(); _listView.ItemDataBound += value; }
			remove { EnsureChildControls(); _listView.ItemDataBound -= value; }
		}

		public virtual ITemplate GroupTemplate
		{
			set
			{
				EnsureChildControls();
				_listView.GroupTemplate = value;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public virtual ITemplate ItemTemplate
		{
			set
			{
				EnsureChildControls();
				_listView.ItemTemplate = value;
			}
		}

		public override object DataSource
		{
			// EnsureChildControls creates the inner list view before DataSource is read or set.
			get { EnsureChildControls(); return _listView.DataSource; }
			set { EnsureChildControls(); _listView.DataSource = value; }
		}

		/// <summary>
		///     Provide a mechanism for casting the ListViewDecorator to its internal control.
		/// </summary>
		public override ListView ListView
		{
			get { return _listView; }
		}

		#endregion

		#region ListView-only members

		[TypeConverter(typeof (StringArrayConverter))]
		public string[] DataKeyNames
		{
			get
			{
				EnsureChildControls();
				return _listView.DataKeyNames;
			}
			set
			{
				EnsureChildControls();
				_listView.DataKeyNames = value;
			}
		}

		public DataKeyArray DataKeys
		{
			get
			{
				EnsureChildControls();
				return _listView.DataKeys;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate EmptyDataTemplate
		{
			set
			{
				EnsureChildControls();
				_listView.EmptyDataTemplate = value;
			}
		}

		public IList<ListViewDataItem> Items
		{
			get
			{
				EnsureChildControls();
				return _listView.Items;
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ITemplate LayoutTemplate
		{
			set
			{
				EnsureChildControls();
				_listView.LayoutTemplate = value;
			}
		}

		#endregion

		protected override void CreateChildControls()
		{
			base.CreateChildControls();
			// The fixed ID "ListView" gives the inner list view stable client IDs across
			// postbacks, which keeps view state and events matched to it.
			_listView = new ListView<T>();
			_listView.ID = "ListView";
			Controls.Add(_listView);
		}
	}
}
