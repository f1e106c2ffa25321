/*
 * Grid for quick-editing variable groups, using the exit protocol of its base class. On load it
 * reads start-up parameters and requests the groups asynchronously; the reply becomes the grid's
 * items, and edits change those objects in place. Saving sends the whole collection and fires the
 * page's callback only after the server accepts it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CymeVik.Silverlight.Client.Core;
using CymeVik.Silverlight.Client.QuickEditServiceReference;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace CymeVik.Silverlight.Client.VariableGroups.QuickEdit
{
    public partial class QuickEditGrid : UpdateUserControl
    {
        private readonly QuickEditServiceSoapClient _client;
        private ObservableCollection<SLCVariableGroup> _variableGroups = new ObservableCollection<SLCVariableGroup>();

        private Boolean ProjectHasVersioning { get; set; }

        public QuickEditGrid()
        {
            InitializeComponent();
            Loaded += QuickEditGrid_Loaded;
            _client = ServiceUtils.GetClientReference();
        }

        protected override Boolean SaveForExit()
        {
            // With no current cell nothing is sent, and returning true lets Save invoke the
            // callback at once.
            if (GridView.CurrentCell == null)
                return true;
            // Counted before the call so WaitForUpdates sees the pending save. The commit pushes
            // the open cell's edit into the bound object before the collection is sent.
            UpdatesInProgress +=1;
            GridView.CurrentCell.CommitEdit();
            _client.SaveVariableGroupsAsync(_variableGroups);
            // False defers the callback to SaveVariableGroup_Completed.
            return false;
        }

        protected void SaveVariableGroup_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // Decremented before the error check, so a failed save still releases WaitForUpdates.
            UpdatesInProgress -= 1;
            if (HandleError(e))
                return;
            var result = (SaveVariableGroupsCompletedEventArgs)e;
            var exception = result.Result;
            // A non-null Result carries the server's message, and the callback is withheld so the
            // page does not exit.
            if (exception != null)
            {
                MessageBox.Show(exception.Message, "Error", MessageBoxButton.OK);
                return;
            }

            FinalizeBeforeExit();
        }

       

        private void GetVariableGroups_Completed(object sender, GetVariableGroupsCompletedEventArgs e)
        {
            if (HandleError(e))
                return;

            _variableGroups = e.Result;
            GridView.ItemsSource = _variableGroups;
        }

        private void GridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var variableGroup = (SLCVariableGroup) e.Row.Item;
            var propertyName = e.Cell.Column.UniqueName;

            // An enabled boolean cell flips on a single click instead of opening an editor: false
            // becomes true, and Cancel stops edit mode. The column's UniqueName must equal the
            // group's property name.
            if (e.Cell.IsEnabled && e.Cell.DataColumn.DataType == typeof (bool))
            {
                var value = !(bool)GetProperty(e.Row.Item, propertyName);
                SetProperty(e.Row.Item, propertyName, value);
                e.Cancel = true;
            }
        }


        private void GridView_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            if ((e.Row is GridViewRow) && !(e.Row is GridViewHeaderRow))
            {
                var variableGroup = (SLCVariableGroup)e.Row.DataContext;
                // With versioning on, a published group gives false and locks every cell except
                // DisplayOrder; with versioning off every row stays editable.
                var enableRow = !ProjectHasVersioning || (ProjectHasVersioning && !variableGroup.IsPublished);

                foreach (var cell in e.Row.Cells)
                {
                    if (cell.Column.UniqueName != "DisplayOrder")
                        cell.IsEnabled = enableRow;
                }
            }
        }

        private void QuickEditGrid_Loaded(object sender, RoutedEventArgs e)
        {
            _client.GetVariableGroupsCompleted += GetVariableGroups_Completed;
            _client.SaveVariableGroupsCompleted += SaveVariableGroup_Completed;

            var app = (App) Application.Current;

            if (app.InitParams.ContainsKey("UseVersioning"))
            {
                ProjectHasVersioning = Boolean.Parse(app.InitParams["UseVersioning"]);
            }

            // Category and CustomerId must be present and numeric; if ProjectId is absent, null is
            // sent.
            var categoryId = Int32.Parse(app.InitParams["Category"]);
            var customerId = Int32.Parse(app.InitParams["CustomerId"]);
            var category= (VariableGroupCategory)categoryId;
            int? projectId = null;

            if (app.InitParams.ContainsKey("ProjectId"))
            {
                projectId = Int32.Parse(app.InitParams["ProjectId"]);
            }
            _client.GetVariableGroupsAsync(customerId, projectId, category);
        }
    }
}
