/*
 * A base web user control wraps a list view that subclasses supply through GetListView, and turns
 * that list view's row commands into control-level events. OnInit subscribes to the inner
 * ListView's ItemCommand. For data rows, the entity id is read from the first data key, then
 * raised as Copy, Delete or Edit, followed by ItemCommand. The generic subclass pulls its rows
 * from whoever handles GetData, and can filter them through a TextSearcher. The parent-aware
 * subclass also fetches a parent entity through GetParentData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Text;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Core.UserControls
{
    public abstract class ListUserControl : BaseUserControl, IListUserControl
    {
        /// <summary>
        /// Both flags default to true, so a page only needs to set them to turn the entity
        /// description or link button off.
        /// </summary>
        private bool _showEntityDescription = true;
        private bool _showLinkButton = true;

        #region Events

        public event ClearDataDelegate ClearData;
        public event ListUserControlCommandHandler Copy;
        public event ListUserControlCommandHandler Delete;
        public event ListUserControlCommandHandler Edit;
        public event EventHandler<EventArgs> ItemAdded;
        public event EventHandler<ListViewCommandEventArgs> ItemCommand;
        public event EventHandler<EventArgs> NewItem;

        #endregion

        #region Public properties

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

        #endregion

        #region Asbtract methods



        /// <summary>
        /// Called at init, on every bind and for every row command; the ItemCommand handler is
        /// attached only to the ListView this returns during OnInit.
        /// </summary>
        public abstract ListViewDecorator GetListView();
        #endregion

        #region Public methods

        /// <summary>
        /// Rebinding on activation keeps paging state consistent with the current data after a tab
        /// switch.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            //Need data bind on tab change so paging works correctly.
            GetListView().DataBind();
        }

        /// <summary>
        /// Throws rather than silently doing nothing when no ClearData handler is attached, so a
        /// missing wiring shows up at the first call.
        /// </summary>
        public void ClearCache()
        {
            if (ClearData == null)
            {
                throw new Exception("You must provide a handler for ClearData for class " + GetType().Name);
            }
            ClearData();
        }

        /// <summary>
        /// Reads data key index 0 of the clicked item as an Int32, so the list view's first
        /// DataKeyName must hold the integer entity id.
        /// </summary>
        public int GetEntityId(ListViewCommandEventArgs e)
        {
            return GetListView().GetDataKey<Int32>(e.Item, 0);
        }
        #endregion

        #region Event triggers

        /// <summary>
        /// Wired from markup; just raises NewItem, which does nothing when no handler is attached.
        /// </summary>
        public void NewButton_Click(object sender, EventArgs e)
        {
            OnNewItem();
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Subscribing during init makes the handler exist before postback events are dispatched,
        /// so row commands raised on postback reach it.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            GetListView().ListView.ItemCommand += ListView_ItemCommand;
        }
        /// <summary>
        /// Each On* trigger checks for subscribers first and passes the entity id plus this control
        /// as sender.
        /// </summary>
        protected void OnCopyItem(int entityId)
        {
            if (Copy != null)
            {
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
        protected void OnEditItem(int entityId)
        {
            if (Edit != null)
            {
                Edit(entityId, this, EventArgs.Empty);
            }
        }
        protected void OnItemAdded()
        {
            if (ItemAdded != null)
            {
                ItemAdded(this, EventArgs.Empty);
            }
        }
        protected void OnNewItem()
        {
            if (NewItem != null)
            {
                NewItem(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Private methods

        private void OnItemCommand(ListViewCommandEventArgs e)
        {
            if (ItemCommand != null)
            {
                ItemCommand(this, e);
            }
        }

        #endregion

        #region Private Event Triggers

        /// <summary>
        /// Header, footer, empty and other non-data items return before ItemCommand is raised,
        /// because they have no data key to read.
        /// </summary>
        private void ListView_ItemCommand(object sender, ListViewCommandEventArgs e)
        {
            if (e.Item.ItemType != ListViewItemType.DataItem)
            {
                return;
            }
            // The id is read for every data-item command, not just the three recognised names.
            var entityId = GetEntityId(e);
            // The command names are matched case-sensitively; for example "CopyItem" raises Copy,
            // while "copyitem" only reaches ItemCommand.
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

            // Runs after the specific event, so ItemCommand subscribers see every data-item
            // command, including Copy, Delete and Edit.
            OnItemCommand(e);
        }
        #endregion
    }

    public abstract class ListUserControl<T> : ListUserControl
    {
        private readonly TextHighlighter _highligter = new TextHighlighter();
        /// <summary>
        /// The searcher is shared by PerformSearch, which sets its filter, and
        /// HighlightSearchResults, which reads its search terms.
        /// </summary>
        private readonly TextSearcher _textSearcher = new TextSearcher(true);

        public event GetDataDelegate<List<T>> GetData;

        #region Public properties

        public TextHighlighter Highligter
        {
            get { return _highligter; }
        }

        /// <summary>
        /// Each read calls the GetData handler again, so callers that need the rows twice should
        /// keep the result; with no handler it throws.
        /// </summary>
        public List<T> List
        {
            get
            {
                if (GetData != null)
                {
                    return GetData();
                }
                throw new Exception("GetData event needs to be handled.");
            }
        }

        protected TextSearcher TextSearcher
        {
            get { return _textSearcher; }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Binding here always uses the full, unfiltered list, which replaces any result set by
        /// PerformSearch.
        /// </summary>
        public override void DataBind()
        {
            GetListView().DataSource = List;
            base.DataBind();

        }

        /// <summary>
        /// Highlights using the terms from the most recent PerformSearch.
        /// </summary>
        protected string HighlightSearchResults(string text)
        {
            return Highligter.HighlightMatches(text, TextSearcher.SearchTerms);
        }

        /// <summary>
        /// The filter is set before the rows are filtered, so a predicate that consults
        /// TextSearcher sees the new terms; ToList evaluates the predicate once per row
        /// immediately.
        /// </summary>
        protected void PerformSearch(string searchText, Func<T, bool> predicate)
        {
            TextSearcher.Filter = searchText;
            GetListView().DataSource = List.Where(predicate).ToList();
            GetListView().DataBind();
        }
        #endregion
    }

    public abstract class ParentListUserControl<TParent, TListItem> : ListUserControl<TListItem>
    {
        /// <summary>
        /// This event MUST be hooked elsewhere, also recommended to be the implementing class.
        /// </summary>
        public event GetDataDelegate<TParent> GetParentData;
        #region Public properties

        /// <summary>
        /// Like List, each read calls the handler again and throws when none is attached.
        /// </summary>
        public TParent Entity
        {
            get
            {
                if (GetParentData != null)
                {
                    return GetParentData();
                }
                throw new Exception("GetParentData event needs to be overridden.");
            }
        }
        #endregion
    }
}
