/*
 * Wraps a generic ListView<T>, which it creates as a child control with the ID "ListView". It
 * forwards item events, templates, the data source, data keys and items to that inner list. Every
 * forwarding member calls EnsureChildControls first, so the inner list exists in whatever order
 * markup or code sets these members. The ListView getter and the GetDataKey overloads read the
 * field directly, so they need child controls to exist already. Subclasses add behaviour by
 * hooking the inner list through ListView.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.ListViews
{
    public class ListViewDecorator<T> : ListViewDecorator
    {
        #region Private Variables

        /// <summary>
        /// Null until CreateChildControls runs.
        /// </summary>
        private ListView<T> _listView;

        #endregion

        #region Event Handlers

        /// <summary>
        /// Attaching a handler creates child controls if needed, so the handler lands on the list
        /// that will actually raise the event.
        /// </summary>
        public event EventHandler <ListViewCommandEventArgs> ItemCommand
        {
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

        public event EventHandler <ListViewItemEventArgs> ItemDataBound
        {
            // Like ItemCommand, this forces the inner list to exist before a handler is attached.
            add { EnsureChildControls(); _listView.ItemDataBound += value; }

            remove { EnsureChildControls(); _listView.ItemDataBound -= value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Templates are write-only and go straight to the inner list. Setting one from markup
        /// creates the inner list early.
        /// </summary>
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

        /// <summary>
        /// Reads and writes go to the inner list, which EnsureChildControls creates first.
        /// </summary>
        public override object DataSource
        {
            get { EnsureChildControls(); return _listView.DataSource; }
            set { EnsureChildControls(); _listView.DataSource = value; }
        }

        /// <summary>
        /// Returns the field without calling EnsureChildControls, so it is null before child
        /// controls are created.
        /// </summary>
        public override ListView ListView
        {
            get { return _listView; }
        }

        #endregion

        #region Write-through Properties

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

        public IList <ListViewDataItem> Items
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

        #region Public Methods

        /// <summary>
        /// The child's NamingContainer must be a ListViewDataItem, so the control must sit directly
        /// in an item template. Otherwise the cast throws InvalidCastException.
        /// </summary>
        public TType GetDataKey <TType>(Control child, int keyNumber)
        {
            var item = (ListViewDataItem) child.NamingContainer;

            return GetDataKey <TType>(item, keyNumber);
        }

        public TType GetDataKey <TType>(ListViewItem item, int keyNumber)
        {
            return _listView.GetDataKey <TType>(item, keyNumber);
        }

        /// <summary>
        /// Casts childControl to Control and its naming container to ListViewDataItem. Either cast
        /// throws when the object is something else.
        /// </summary>
        public TType GetDataKey <TType>(object childControl, int keyNumber)
        {
            var control = (Control) childControl;
            var item = (ListViewDataItem) control.NamingContainer;

            return _listView.GetDataKey <TType>(item, keyNumber);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The base children are created first. The inner list's fixed ID "ListView" is what
        /// PagingListView gives its DataPager to find it.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Instantiate the list and add it to the controls collection.
            _listView = new ListView <T> {ID = "ListView"};
            Controls.Add(_listView);
        }

        #endregion
    }
}
