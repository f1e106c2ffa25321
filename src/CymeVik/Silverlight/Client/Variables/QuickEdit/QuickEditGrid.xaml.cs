/*
 * Code-behind for an editable grid of SLCVariable rows that works on a server-side copy of a
 * variable group. On load it wires the SOAP client's completion events and asks the service to
 * create the group copy. When that completes, the variables are fetched, bound and sorted by
 * DisplayOrder. Edits go out one variable at a time through UpdateVariable, which counts the calls
 * in UpdatesInProgress so the exit logic can wait for them. A cancelled exit asks the service to
 * restore the group copy. A saving exit commits the open cell and finalizes once the pending
 * updates complete. Copy and delete act on the selected rows and then reload the list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using CymeVik.Silverlight.Client.Core;
using CymeVik.Silverlight.Client.QuickEditServiceReference;

namespace CymeVik.Silverlight.Client.Variables.QuickEdit
{
    public partial class QuickEditGrid : UpdateUserControl
    {
        #region Private Fields

        /// <summary>
        /// One client for the control's lifetime; Loaded attaches every completion handler to it.
        /// </summary>
        private readonly QuickEditServiceSoapClient _client;

        /// <summary>
        /// Set by SaveForExit when an open edit must be committed first. UpdateVariable_Completed
        /// then finalizes the exit.
        /// </summary>
        private bool _exitAfterUpdate;

        /// <summary>
        /// Becomes true once any cell in the current row ends with a value different from its old
        /// one. UpdateVariable clears it.
        /// </summary>
        private bool _rowChanged;

        /// <summary>
        /// Set when a type combo box picks a different type. RowEditEnded clears it and rebinds the
        /// grid.
        /// </summary>
        private bool _variableTypeChanged;

        #endregion

        #region Constructors

        public QuickEditGrid()
        {
            InitializeComponent();
            Loaded += QuickEditGrid_Loaded;
            _client = ServiceUtils.GetClientReference();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Builds a new list on every read, so callers can remove items from their copy without
        /// affecting later reads.
        /// </summary>
        private static List<SLCVariableType> VariableTypes
        {
            get
            {
                return new List<SLCVariableType>
                {
                    SLCVariableType.Checkbox,
                    SLCVariableType.Date,
                    SLCVariableType.Document,
                    SLCVariableType.DropDownList,
                    SLCVariableType.Memo,
                    SLCVariableType.Numeric,
                    SLCVariableType.NumericCalculation,
                    SLCVariableType.RadioButtonHorizontal,
                    SLCVariableType.RadioButtonVertical,
                    SLCVariableType.Text
                };
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Decides which column fields each variable type may edit. It returns false for a listed
        /// type and field pair and true for anything else, including unlisted types or field names.
        /// Names are compared exactly and case-sensitively. For example, Text with MinValue gives
        /// false, while Text with Length gives true.
        /// </summary>
        public static bool IsFieldAllowed(SLCVariableType variableType, string fieldName)
        {
            if (variableType == SLCVariableType.Date &&
                (fieldName == "Length" || fieldName == "NumberOfTextLines"))
            {
                return false;
            }

            if (variableType == SLCVariableType.Numeric &&
                (fieldName == "Length" || fieldName == "NumberOfTextLines"))
            {
                return false;
            }

            if (variableType == SLCVariableType.NumericCalculation &&
                (fieldName == "Length" || fieldName == "NumberOfTextLines" ||
                 fieldName == "DefaultValue" || fieldName == "MinValue" ||
                 fieldName == "MaxValue" || fieldName == "RequiredType"))
            {
                return false;
            }

            if (variableType == SLCVariableType.Text &&
                (fieldName == "MinValue" || fieldName == "MaxValue"))
            {
                return false;
            }

            if (variableType == SLCVariableType.Memo &&
                (fieldName == "Length" || fieldName == "MinValue" ||
                 fieldName == "MaxValue" || fieldName == "DefaultValue"))
            {
                return false;
            }

            if (variableType == SLCVariableType.Document &&
                (fieldName == "Length" || fieldName == "MinValue" || fieldName == "MaxValue" ||
                 fieldName == "NumberOfTextLines" || fieldName == "DefaultValue"))
            {
                return false;
            }

            if (variableType == SLCVariableType.Checkbox &&
                (fieldName == "Length" || fieldName == "MinValue" || fieldName == "MaxValue" ||
                 fieldName == "NumberOfTextLines" || fieldName == "DefaultValue" ||
                 fieldName == "RequiredType"))
            {
                return false;
            }

            if ((variableType == SLCVariableType.RadioButtonHorizontal || variableType == SLCVariableType.RadioButtonVertical ||
                 variableType == SLCVariableType.DropDownList) &&
                (fieldName == "Length" || fieldName == "MinValue" || fieldName == "MaxValue" ||
                 fieldName == "NumberOfTextLines"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the service to restore the group copy and returns false.
        /// RestoreVariableGroupCopy_Completed finalizes the exit when the restore returns.
        /// </summary>
        protected override bool CancelForExit()
        {
            _client.RestoreVariableGroupCopyAsync();
            return false;
        }

        /// <summary>
        /// With no cell in edit mode it returns true at once. Otherwise it flags the exit and
        /// commits the open cell. The result is true only when no update is pending afterwards; if
        /// one is pending, its completion finalizes the exit.
        /// </summary>
        protected override bool SaveForExit()
        {
            if (GridView.CurrentCell == null || !GridView.CurrentCell.IsInEditMode)
            {
                return true;
            }

            _exitAfterUpdate = true;

            GridView.CurrentCell.CommitEdit();

            return UpdatesInProgress == 0;
        }

        private void UpdateVariable(SLCVariable variable)
        {
            // The counter rises before the call so SaveForExit sees the update as pending.
            // Clearing the row flag keeps RowEditEnded from sending the same row again.
            UpdatesInProgress++;
            _client.UpdateVariableAsync(variable);
            _rowChanged = false;
        }

        #endregion

        #region Event Processors

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            var variables = new ObservableCollection<SLCVariable>();
            // The selected rows are copied into a new collection for the service call.
            variables.AddRange(GridView.SelectedItems.Cast<SLCVariable>());
            _client.CopyVariablesAsync(variables);
        }

        private void CopyVariables_Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (BaseUserControl.HandleError(e))
            {
                return;
            }

            // Reloads the whole list so the new copies appear.
            _client.GetVariablesAsync();
        }

        private void CreateVariableGroupCopy_Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (BaseUserControl.HandleError(e))
            {
                return;
            }

            // The first load of the list waits until the group copy has been created.
            _client.GetVariablesAsync();
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            var variables = new ObservableCollection<SLCVariable>();
            variables.AddRange(GridView.SelectedItems.Cast<SLCVariable>());
            _client.DeleteVariablesAsync(variables);
        }

        private void DeleteVariables_Completed(object sender, DeleteVariablesCompletedEventArgs e)
        {
            if (BaseUserControl.HandleError(e))
            {
                return;
            }

            // A non-null result carries a message that is shown to the user, but the list is
            // reloaded either way.
            if (e.Result != null)
            {
                BaseUserControl.ShowError(e.Result.Message);
            }

            _client.GetVariablesAsync();
        }

        private void GetVariables_Completed(object sender, GetVariablesCompletedEventArgs e)
        {
            if (BaseUserControl.HandleError(e))
            {
                return;
            }

            // The new result replaces the items source, and a DisplayOrder sort descriptor is
            // added on every reload.
            GridView.ItemsSource = e.Result;
            var sd = new SortDescriptor();
            sd.Member = "DisplayOrder";
            GridView.SortDescriptors.Add(sd);
        }

        private void GridView_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only the first differing cell matters; after that the flag stays true until
            // UpdateVariable clears it. For string cells a null old value counts as empty, so an
            // untouched empty cell does not count as a change.
            if (!_rowChanged)
            {
                var oldValue = e.OldData;
                if (e.NewData is string && oldValue == null)
                {
                    oldValue = "";
                }
                _rowChanged = (e.NewData != oldValue);
            }
        }

        private void GridView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            var variable = (SLCVariable) e.Row.Item;
            var fieldName = e.Cell.Column.UniqueName;

            // Enabled bool cells never enter edit mode. A click flips the property named by the
            // column's UniqueName, cancels the edit and sends the update at once.
            if (e.Cell.IsEnabled && e.Cell.DataColumn.DataType == typeof (bool))
            {
                var value = !(bool) GetProperty(e.Row.Item, fieldName);
                SetProperty(e.Row.Item, fieldName, value);
                e.Cancel = true;
                UpdateVariable(variable);
            }
        }

        private void GridView_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // The row is sent only when one of its cells actually changed.
            if (_rowChanged)
            {
                UpdateVariable((SLCVariable) e.Row.Item);
            }

            // After a type change the flag is cleared first and then the grid is rebound.
            if (_variableTypeChanged)
            {
                _variableTypeChanged = false;
                GridView.Rebind();
            }
        }

        private void QuickEditGrid_Loaded(object sender, RoutedEventArgs e)
        {
            _client.DeleteVariablesCompleted += DeleteVariables_Completed;
            _client.CopyVariablesCompleted += CopyVariables_Completed;
            _client.CreateVariableGroupCopyCompleted += CreateVariableGroupCopy_Completed;
            _client.GetVariablesCompleted += GetVariables_Completed;
            _client.RestoreVariableGroupCopyCompleted += RestoreVariableGroupCopy_Completed;
            _client.UpdateVariableCompleted += UpdateVariable_Completed;
            // Creating the group copy starts the chain that loads the list, through
            // CreateVariableGroupCopy_Completed.
            _client.CreateVariableGroupCopyAsync();
        }

        private void RequiredType_Changed(object sender, SelectionChangedEventArgs e)
        {
            var variable = (SLCVariable) GridView.CurrentCell.DataContext;

            // If several items are added, the last one wins. The update is sent even when the
            // value did not change.
            foreach (RequiredType item in e.AddedItems)
            {
                variable.RequiredType = item;
            }

            UpdateVariable(variable);
        }

        private void RequiredType_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = (RadComboBox) sender;

            // The three choices are rebuilt each time the editor loads, and the current cell's
            // value is preselected.
            var requiredTypes = new List<RequiredType>();
            requiredTypes.Add(RequiredType.No);
            requiredTypes.Add(RequiredType.Yes_ValueCanBeNull);
            requiredTypes.Add(RequiredType.Yes_ValueCanNOTBeNull);
            comboBox.ItemsSource = requiredTypes;
            comboBox.SelectedItem = GetProperty(GridView.CurrentCell.DataContext, GridView.CurrentCell.Column.UniqueName);
        }

        private void RestoreVariableGroupCopy_Completed(object sender, AsyncCompletedEventArgs e)
        {
            // The exit is finalized before any error is reported, so a failed restore still
            // finishes the exit.
            FinalizeBeforeExit();
            BaseUserControl.HandleError(e);
        }

        private void UpdateVariable_Completed(object sender, UpdateVariableCompletedEventArgs e)
        {
            // The counter drops even when the call failed, so a failed call no longer counts as
            // pending.
            UpdatesInProgress--;

            if (BaseUserControl.HandleError(e))
            {
                return;
            }

            // A non-null result means the service rejected the change. After the message, the grid
            // row with the same VariableId is reset to the returned variable for the six fields
            // copied here.
            var exception = e.Result;
            if (exception != null)
            {
                System.Windows.MessageBox.Show(exception.Message, "Error", System.Windows.MessageBoxButton.OK);
                var oldVariable = GridView.ItemsSource as ObservableCollection<SLCVariable>;
                SLCVariable sv = oldVariable.Where(v => v.VariableId == exception.Variable.VariableId).SingleOrDefault();
                sv.VariableType = exception.Variable.VariableType;
                sv.DataExportName = exception.Variable.DataExportName;
                sv.DefaultValue = exception.Variable.DefaultValue;
                sv.MinValue = exception.Variable.MinValue;
                sv.MaxValue = exception.Variable.MaxValue;
                sv.Length = exception.Variable.Length;
            }

            // Finalizes a save-and-exit requested by SaveForExit. A failed call returns earlier
            // and skips this step.
            if (_exitAfterUpdate)
            {
                FinalizeBeforeExit();
            }
        }

        private void VariableType_Changed(object sender, SelectionChangedEventArgs e)
        {
            var variable = (SLCVariable) GridView.CurrentCell.DataContext;

            foreach (SLCVariableType item in e.AddedItems)
            {
                // Only a selection that differs from the current type flags the change and sends
                // an update; choosing the same type again does nothing.
                if (variable.VariableType != item)
                {
                    _variableTypeChanged = true;
                    variable.VariableType = item;
                }
            }

            if (_variableTypeChanged)
            {
                UpdateVariable(variable);
            }
        }

        /// <summary>
        /// Builds the type choices offered for the current cell's variable.
        /// </summary>
        private void VariableType_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = (RadComboBox) sender;
            var variable = (SLCVariable) GridView.CurrentCell.DataContext;

            var variableTypes = new List<SLCVariableType>(VariableTypes);
            // When the variable has stored data, its type is locked, except that the three
            // pick-list types can switch among themselves.
            if (variable.HasData)
            {
                variableTypes.Clear();
                switch (variable.VariableType)
                {
                    case SLCVariableType.Numeric:
                    case SLCVariableType.Date:
                    case SLCVariableType.Text:
                    case SLCVariableType.Document:
                    case SLCVariableType.NumericCalculation:
                    case SLCVariableType.Memo:
                    case SLCVariableType.Checkbox:
                        variableTypes.Add(variable.VariableType);
                        break;
                    case SLCVariableType.RadioButtonHorizontal:
                    case SLCVariableType.RadioButtonVertical:
                    case SLCVariableType.DropDownList:
                        variableTypes.Add(SLCVariableType.DropDownList);
                        variableTypes.Add(SLCVariableType.RadioButtonHorizontal);
                        variableTypes.Add(SLCVariableType.RadioButtonVertical);
                        break;
                }
            }
            else
            {
                // Without data, NumericCalculation is offered only if it is already the type. The
                // pick-list types are offered only if the variable already is one or has pick-list
                // elements. For example, a Text variable with no elements is offered Checkbox,
                // Date, Document, Memo, Numeric and Text.
                if (variable.VariableType != SLCVariableType.NumericCalculation)
                {
                    variableTypes.Remove(SLCVariableType.NumericCalculation);
                }

                var isPickListType = variable.VariableType == SLCVariableType.DropDownList ||
                                                 variable.VariableType == SLCVariableType.RadioButtonHorizontal ||
                                                 variable.VariableType == SLCVariableType.RadioButtonVertical;

                if (!isPickListType && !variable.HasPickListElements)
                {
                    variableTypes.Remove(SLCVariableType.DropDownList);
                    variableTypes.Remove(SLCVariableType.RadioButtonHorizontal);
                    variableTypes.Remove(SLCVariableType.RadioButtonVertical);
                }
            }

            comboBox.ItemsSource = variableTypes;
            comboBox.SelectedItem = variable.VariableType;
        }

        #endregion
    }
}
