/*
 * Applies imported subject values to an in-memory VariableDataEntryDataSet, then recomputes each
 * variable group's completion status from that same dataset, and defines the fixed set of system
 * columns an import sheet may name. AddNewVariableValue validates a value and hands it to
 * ProcessSettingVariableValue, which adds, updates or deletes a VariableValue row and records
 * pick-list display text for categorical variables. AddChangeReason then stamps a reason on rows
 * whose state shows a change, including rows already marked Deleted. It skips Unchanged rows, so
 * it must run after the values are set. CalculateVariableGroupDataEntryStatus reads those value
 * rows to write one VariableGroupStatus row per group.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import {
    /// <summary>
    /// Stateless helpers; all shared state lives in the VariableDataEntryDataSet passed in, and row
    /// changes are tracked through ADO.NET DataRowState rather than separate flags.
    /// </summary>
    public static class SubjectImportDataEntryDataSetAdaptor {

        #region Internal methods

        /// <summary>
        /// Does nothing when the project has change reasons turned off. Otherwise each id goes
        /// through SetChangeReason, which also skips an empty reason, a variable with no value row,
        /// and a row the import left Unchanged.
        /// </summary>
        internal static void AddChangeReason( VariableDataEntryDataSet dataSet, IList<Int32> variableIds, string changeReason, SubjectDataImportMappings importMappings ) {

            if ( !importMappings.ProjectValue.UseChangeReason )
                return;

            foreach ( Int32 variableId in variableIds ) {
                SetChangeReason( dataSet, variableId, changeReason );
            }
        }

        /// <summary>
        /// A rejected value returns a result with all three flags false, the same shape
        /// ProcessSettingVariableValue returns when an accepted value changes nothing.
        /// </summary>
        internal static ValueUpdateResult AddNewVariableValue( int projectId, VariableDataEntryDataSet variableValuesDs, int subjectId, string referenceId, string sheetName,
                                                               Variable variable, string value, Boolean ignoreBlankValues, ImportActionPlan actionPlan ) {

            if ( !SubjectImportUtils.IsValueValidForVariable( variable, value, referenceId, sheetName, ignoreBlankValues, actionPlan ) )
                return new ValueUpdateResult( false, false, false ); // rejected.

            return ProcessSettingVariableValue( projectId, variable, variableValuesDs, subjectId, value );
        }

        /// <summary>
        /// Walks every VariableGroup row in the dataset but only recalculates groups whose id is in
        /// the set. A null or empty set returns false with nothing written. The return value is
        /// true only when at least one group ends up Partial after not being Partial before;
        /// transitions to any other status leave it false.
        /// </summary>
        internal static bool CalculateVariableGroupDataEntryStatus( VariableDataEntryDataSet dataSet, HashSet<Int32> variableGroupIdsToCalculate, int projectId, int? subjectId, int? encounterId,
                                                                    HashSet<int> variableGroupsWithModifiedDependentVariables ) {
            if ( variableGroupIdsToCalculate == null || variableGroupIdsToCalculate.Count == 0 ) {
                return false;
            }

            Boolean isDataEntryMissingCountUpdated = false;

            foreach ( VariableDataEntryDataSet.VariableGroupRow vgRow in dataSet.VariableGroup.Rows ) {

                Int32 variableGroupId = vgRow.VariableGroupId;
                if ( !variableGroupIdsToCalculate.Contains( variableGroupId ) ) {
                    continue;
                }

                // A group that has no status row yet keeps this cast value as its initial status,
                // so it never equals Partial and a new group that turns Partial counts as an
                // update.
                DataCompletionStatus initialCompletionStatus = (DataCompletionStatus)99;

                // find status row.
                VariableDataEntryDataSet.VariableGroupStatusRow statusRow = dataSet.VariableGroupStatus.FindByVariableGroupId( variableGroupId );
                // Groups without a status row get one, so every recalculated group ends up with
                // exactly one status row to write to.
                if ( statusRow == null ) {
                    statusRow = CreateNewStatusRow( dataSet, projectId, variableGroupId, subjectId, encounterId );
                } else {
                    initialCompletionStatus = (DataCompletionStatus)statusRow.DataCompletionStatusId;
                }

                // We get all the variables for that variable group.
                DataRow[] varRows = dataSet.Variable.Select( "VariableGroupId=" + variableGroupId );
                Boolean hasAtLeastOneRequiredVariableWithNoValue = false;
                Boolean hasAtLeastOneValue = false; // we need at least one non-null value for a variable group to be not missing.
                Boolean hasAtLeastOneVisibleRequiredVariable = false; // at least one visible required variable for a variable group to be not missing.

                foreach ( DataRow row in varRows ) {
                    VariableDataEntryDataSet.VariableRow varRow = (VariableDataEntryDataSet.VariableRow)row;

                    // Once any value is found, optional variables cannot change the outcome, so
                    // only required ones are still examined.
                    if ( hasAtLeastOneValue && !SubjectImportUtils.IsVariableRequired( varRow ) ) {
                        continue;
                    }

                    // hasValue is false both when no value row exists and when the row is Deleted
                    // or Detached, so a value cleared during import counts as missing.
                    Boolean hasValue = HasValue( dataSet, varRow.VariableId );
                    if ( hasValue ) {
                        hasAtLeastOneValue = true;

                    } else { // no value.
                        if ( SubjectImportUtils.IsVariableRequired( varRow ) ) {
                            // In a group listed as having modified dependent variables, the first
                            // empty required variable forces Partial and ends the scan; hidden
                            // status is not checked here.
                            if ( variableGroupsWithModifiedDependentVariables.Contains( variableGroupId ) ) { // var is hidden because dependance failed.
                                hasAtLeastOneRequiredVariableWithNoValue = true;
                                break;
                            }
                            // hasAtLeastOneVisibleRequiredVariable in effect means a visible
                            // required variable with no value; hidden required variables never set
                            // it.
                            if ( !SubjectImportUtils.IsVariableHidden( dataSet, varRow.VariableId ) ) {
                                hasAtLeastOneVisibleRequiredVariable = true;
                            }
                        }
                    }

                    // Early exit changes nothing: this flag can only be set when the group is not
                    // in the modified-dependency set, so the Partial flag can no longer become
                    // true.
                    if ( hasAtLeastOneVisibleRequiredVariable && hasAtLeastOneValue ) {
                        break;
                    }
                }

                DataCompletionStatus completionStatus;
                // Worked cases: empty required variable in a modified-dependency group gives
                // Partial; no values plus an empty visible required variable gives NotStarted; no
                // values and no empty visible required variable gives NotApplicable; some value
                // plus an empty visible required variable gives None; some value and every visible
                // required variable filled gives Complete.
                if ( hasAtLeastOneRequiredVariableWithNoValue ) {
                    completionStatus = DataCompletionStatus.Partial;
                    if ( initialCompletionStatus != DataCompletionStatus.Partial ) {
                        isDataEntryMissingCountUpdated = true;
                    }
                } else if ( !hasAtLeastOneValue ) {
                    completionStatus = hasAtLeastOneVisibleRequiredVariable ? DataCompletionStatus.NotStarted : DataCompletionStatus.NotApplicable;
                } else if ( hasAtLeastOneVisibleRequiredVariable ) {
                    completionStatus = DataCompletionStatus.None;
                } else {
                    completionStatus = DataCompletionStatus.Complete;
                }

                // set status on table.
                statusRow.DataCompletionStatusId = (int)completionStatus;
            }
            return isDataEntryMissingCountUpdated;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Expects variableGroupId to belong to an existing VariableGroup row, because identity and
        /// category are copied from it. Subject and encounter ids are left at the column default
        /// when null. The row is added to the table before being returned, so the caller's status
        /// assignment lands on a tracked row.
        /// </summary>
        private static VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow( VariableDataEntryDataSet dataSet, int projectId, int variableGroupId,
                                                                                                 int? subjectId, int? encounterId ) {

            VariableDataEntryDataSet.VariableGroupRow vgRow = dataSet.VariableGroup.FindByVariableGroupId( variableGroupId );

            VariableDataEntryDataSet.VariableGroupStatusRow newRow = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
            newRow.VariableGroupId = variableGroupId;
            newRow.VariableGroupIdentity = vgRow.VariableGroupIdentity;
            newRow.CategoryId = vgRow.CategoryId;
            newRow.ProjectId = projectId;
            if ( encounterId.HasValue ) {
                newRow.EncounterId = encounterId.Value;
            }
            if ( subjectId.HasValue ) {
                newRow.SubjectId = subjectId.Value;
            }

            dataSet.VariableGroupStatus.AddVariableGroupStatusRow( newRow );
            return newRow;
        }

        /// <summary>
        /// Returns true only for a value row that exists in a state other than Detached or Deleted.
        /// </summary>
        private static Boolean HasValue( VariableDataEntryDataSet dataSet, int variableId ) {
            VariableDataEntryDataSet.VariableValueRow vvRow = dataSet.VariableValue.FindByVariableId( variableId );
            if ( vvRow == null ) {
                const DataViewRowState deletedRowState = DataViewRowState.Deleted;
                string filterExpression = "VariableId=" + variableId;

                // haven't found in active values... deleted values are never active, so look for one in the deleted ones
                VariableDataEntryDataSet.VariableValueRow[] rows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select( filterExpression, "", deletedRowState );

                // Exactly one deleted match is required; zero or several matches leave vvRow null.
                if ( rows.Length == 1 ) {
                    vvRow = rows[ 0 ];
                }
            }
            Boolean hasValue = vvRow != null && vvRow.RowState != DataRowState.Detached && vvRow.RowState != DataRowState.Deleted;
            return hasValue;
        }

        /// <summary>
        /// Same lookup as HasValue, but a Deleted row is returned rather than treated as absent, so
        /// SetChangeReason can still stamp a reason on a value the import removed.
        /// </summary>
        private static VariableDataEntryDataSet.VariableValueRow FindVariableValueRow( VariableDataEntryDataSet dataSet, Int32 variableId ) {
            VariableDataEntryDataSet.VariableValueRow vvRow = dataSet.VariableValue.FindByVariableId( variableId );
            if ( vvRow == null ) {
                const DataViewRowState deletedRowState = DataViewRowState.Deleted;
                string filterExpression = "VariableId=" + variableId;

                // haven't found in active values... - deleted values are never active, so look for one in the deleted ones
                VariableDataEntryDataSet.VariableValueRow[] rows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select( filterExpression, "", deletedRowState );

                if ( rows.Length == 1 ) {
                    vvRow = rows[ 0 ];
                }
            }
            return vvRow;
        }

        private static void SetChangeReason( VariableDataEntryDataSet dataSet, Int32 variableId, String reason ) {

            // An empty reason is never written, so rows keep whatever ChangeReason they already
            // had.
            if ( StringUtils.IsEmpty( reason ) ) // assumes change reason defauls to blank
                return;
            VariableDataEntryDataSet.VariableValueRow vvRow = FindVariableValueRow( dataSet, variableId );
            if ( vvRow != null ) {
                // An Unchanged row was not altered by the import, so it gets no reason.
                if ( vvRow.RowState == DataRowState.Unchanged )
                    return;

                // Fields of a Deleted row cannot be assigned in ADO.NET. RejectChanges restores
                // the row to its original version, the reason is set, AcceptChanges folds that
                // into the original version, and Delete marks it Deleted again, so the reason is
                // carried by the deleted row's original values. Any edits accepted before deletion
                // in ProcessSettingVariableValue, such as OldPickListValue, survive this round
                // trip.
                if ( vvRow.RowState == DataRowState.Deleted ) {
                    vvRow.RejectChanges();
                    vvRow.ChangeReason = reason;
                    vvRow.AcceptChanges();
                    vvRow.Delete();
                } else {
                    vvRow.ChangeReason = reason;
                }
            }
        }

        /// <summary>
        /// Picks one of three paths. An existing row with an empty value is deleted; an existing
        /// row with a value is updated only when it differs; a missing row is added only when the
        /// value is non-empty. An empty value for a variable with no row changes nothing and
        /// returns all flags false.
        /// </summary>
        private static ValueUpdateResult ProcessSettingVariableValue( int projectId, Variable variable, VariableDataEntryDataSet variableDataSet, int subjectId,
                                                                      string variableValue ) {
            
            ValueUpdateResult result = new ValueUpdateResult( false, false, false );

            int variableId = variable.VariableId;

            VariableDataEntryDataSet.VariableValueRow vvRow = variableDataSet.VariableValue.FindByVariableId( variableId );

            // does this exist in the dataset already with a value?
            if ( vvRow != null ) {
                if ( StringUtils.IsEmpty( variableValue ) ) // if row exists and value is null, delete the row from the dataset
                {
                    result.ValueDeleted = true;

                    // For a stored row, the old pick-list text is read from the original version
                    // before AcceptChanges. AcceptChanges then makes the current values, including
                    // that text, the original version kept by the Deleted row. A row that was only
                    // Added is removed from the table by Delete instead, so it leaves no deletion
                    // record.
                    if ( (vvRow.RowState == DataRowState.Unchanged) || (vvRow.RowState == DataRowState.Modified) ) {
                        if ( variable.VariableType.IsCategorical() ) {
                            SetOldPickListTextOnVariableValueRow( vvRow, variableDataSet, variableId );
                        }
                        vvRow.AcceptChanges();
                        vvRow.Delete();
                    } else {
                        vvRow.Delete();
                    }
                } else {
                    // The default value column serves numeric and date values; memo values switch
                    // to the memo column below.
                    DataColumn column = VariableManager.GetVariableValueColumn( variableDataSet );

                    if ( variable.VariableType.HasNumericValue() ) {
                        const System.Globalization.NumberStyles parsingStyles = System.Globalization.NumberStyles.Float;
                        // NumberStyles.Float with the current culture accepts sign, decimal point,
                        // exponent and surrounding whitespace, for example " 1.5e2" parses to 150.
                        // Thousands separators are not accepted.
                        double dVarVal = Double.Parse( variableValue, parsingStyles );

                        // Set the table
                        bool isUpdated = DataSetUtils.SetDoubleOnStringValue( vvRow, column, dVarVal );

                        // Flags and pick-list texts change only when the helper reports that the
                        // stored value actually differed. Old text comes from the row's original
                        // version and new text from its current version.
                        if ( isUpdated ) {
                            result.ValueUpdated = true;
                            if ( variable.VariableType.IsCategorical() ) {
                                SetOldPickListTextOnVariableValueRow( vvRow, variableDataSet, variableId );
                                SetNewPickListTextOnVariableValueRow( vvRow, variableDataSet, variableId );
                            }
                        }
                    } else {
                        if ( variable.VariableType == VariableType.Date ) {
                            // Dates are converted from current-culture text to the neutral form
                            // before being compared with and stored in the row.
                            variableValue = DateUtils.ConvertCurrentCultureDateToNeutral( variableValue );
                        } else if ( variable.VariableType == VariableType.Memo ) {
                            column = VariableManager.GetVariableValueMemoColumn( variableDataSet );
                        }
                        bool isUpdated = DataSetUtils.SetStringValue( vvRow, column, variableValue );
                        if ( isUpdated ) {
                            result.ValueUpdated = true;
                        }
                    }
                }
            } else { // not in the table yet
                // make sure value exists
                if ( !StringUtils.IsEmpty( variableValue ) ) {
                    result.ValueAdded = true;

                    vvRow = variableDataSet.VariableValue.NewVariableValueRow();
                    vvRow.VariableId = variableId;
                    vvRow.ProjectId = projectId;
                    vvRow.SubjectId = subjectId;
                    vvRow.CategoryId = variable.CategoryId;
                    if ( variable.VariableType.HasNumericValue() ) {
                        // Numeric values are normalised through double, so an input of "1.50" is
                        // stored as "1.5" under a culture that uses a period as the decimal mark.
                        vvRow.VariableValue = Double.Parse( variableValue, System.Globalization.NumberStyles.Float ).ToString();
                        if ( variable.VariableType.IsCategorical() ) {
                            // A new row has no previous value, so only the new pick-list text is
                            // recorded.
                            SetNewPickListTextOnVariableValueRow( vvRow, variableDataSet, variableId );
                        }
                    } else if ( variable.VariableType == VariableType.Date ) {
                        vvRow.VariableValue = DateUtils.ConvertCurrentCultureDateToNeutral( variableValue );
                    } else if ( variable.VariableType == VariableType.Memo ) {
                        vvRow.Memo = variableValue;
                    } else {
                        vvRow.VariableValue = variableValue;
                    }
                    variableDataSet.VariableValue.AddVariableValueRow( vvRow );
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the value column's original version; when that is empty, OldPickListValue is left
        /// untouched. The text is parsed as a double and matched on (variableId, value), so an
        /// original "2" finds the element whose value is 2.0. When no element matches, the field is
        /// not set.
        /// </summary>
        private static void SetOldPickListTextOnVariableValueRow( VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId ) {
            DataColumn originalValueColumn = VariableManager.GetVariableValueColumn( variableDataSet );
            string originalValue = DataSetUtils.GetOriginalStringValue( row, originalValueColumn );
            if ( StringUtils.IsEmpty( originalValue ) ) {
                return;
            }

            var dOriginalValue = Double.Parse( originalValue, System.Globalization.NumberStyles.Float );
            VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue( variableId, dOriginalValue );
            if ( pickListRow != null ) {
                row.OldPickListValue = pickListRow.DisplayName;
            }
        }

        /// <summary>
        /// Same lookup as SetOldPickListTextOnVariableValueRow, but it uses the row's current
        /// VariableValue and writes NewPickListValue.
        /// </summary>
        private static void SetNewPickListTextOnVariableValueRow( VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId ) {
            string originalValue = row.VariableValue;
            if ( StringUtils.IsEmpty( originalValue ) ) {
                return;
            }

            var dOriginalValue = Double.Parse( originalValue, System.Globalization.NumberStyles.Float );
            VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue( variableId, dOriginalValue );
            if ( pickListRow != null ) {
                row.NewPickListValue = pickListRow.DisplayName;
            }
        }

        #endregion Private methods
    }

    /// <summary>
    /// Closed set of system columns: the constructor is private, so only the static instances below
    /// exist. Each pairs a display name with a SystemVariableEnum value, whose DataExportName
    /// provides the second accepted spelling.
    /// </summary>
    public sealed class SubjectImportSystemColumn {
        public string DataExportName {
            get { return _systemVariable.DataExportName; }
        }

        public string FullName {
            get { return _fullName; }
        }

        public SystemVariableEnum SystemVariable {
            get { return _systemVariable; }
        }

        #region Public methods

        /// <summary>
        /// Case-insensitive match against either the display name or the export name. For example,
        /// "reference id" matches ReferenceId through its display name.
        /// </summary>
        public bool IsNameEqual( string variableName ) {

            if ( StringUtils.IsEqualIgnoreCase( _fullName, variableName ) )
                return true;

            if ( StringUtils.IsEqualIgnoreCase( DataExportName, variableName ) )
                return true;

            return false;
        }

        #endregion Public methods

        #region Public members

        /// <summary>
        /// Display names are the exact strings IsNameEqual compares against; changing one changes
        /// which sheet headers are recognised.
        /// </summary>
        public static readonly SubjectImportSystemColumn ReferenceId = new SubjectImportSystemColumn( "Reference ID", SystemVariableEnum.ReferenceId );
        public static readonly SubjectImportSystemColumn EnrollmentDate = new SubjectImportSystemColumn( "Enrollment Date", SystemVariableEnum.EnrollmentDate );
        public static readonly SubjectImportSystemColumn FirstName = new SubjectImportSystemColumn( "First Name", SystemVariableEnum.FirstName );
        public static readonly SubjectImportSystemColumn MiddleInitial = new SubjectImportSystemColumn( "Middle Initial", SystemVariableEnum.MiddleInitial );
        public static readonly SubjectImportSystemColumn LastName = new SubjectImportSystemColumn( "Last Name", SystemVariableEnum.LastName );
        public static readonly SubjectImportSystemColumn SiteCode = new SubjectImportSystemColumn( "Site Code", SystemVariableEnum.SiteCode );
        public static readonly SubjectImportSystemColumn Username = new SubjectImportSystemColumn( "User Name", SystemVariableEnum.Username );
        public static readonly SubjectImportSystemColumn Password = new SubjectImportSystemColumn( "Password", SystemVariableEnum.Password );
        public static readonly SubjectImportSystemColumn Email = new SubjectImportSystemColumn( "Email Address", SystemVariableEnum.Email );
        public static readonly SubjectImportSystemColumn IsUserActive = new SubjectImportSystemColumn( "Is User Active", SystemVariableEnum.IsUserActive );
        public static readonly SubjectImportSystemColumn ReceiveNotifications = new SubjectImportSystemColumn( "Receive Encounter Due Notifications", SystemVariableEnum.ReceiveNotifications );
        public static readonly SubjectImportSystemColumn ScreeningDate = new SubjectImportSystemColumn( "Screening Date", SystemVariableEnum.ScreeningDate );
        public static readonly SubjectImportSystemColumn ProjectSpecificId = new SubjectImportSystemColumn( "Project Specific ID", SystemVariableEnum.ProjectSpecificId );
        public static readonly SubjectImportSystemColumn EncounterDate = new SubjectImportSystemColumn( "Encounter Date", SystemVariableEnum.EncounterDate );
        public static readonly SubjectImportSystemColumn EncounterSequence = new SubjectImportSystemColumn( "Encounter Sequence", SystemVariableEnum.EncounterSequence );
        public static readonly SubjectImportSystemColumn TradeName = new SubjectImportSystemColumn( "Trade Name", SystemVariableEnum.MedicationTradeName );
        public static readonly SubjectImportSystemColumn BeginDate = new SubjectImportSystemColumn( "Begin Date", SystemVariableEnum.MedicationBeginDate );
        public static readonly SubjectImportSystemColumn EndDate = new SubjectImportSystemColumn( "End Date", SystemVariableEnum.MedicationEndDate );
        public static readonly SubjectImportSystemColumn MedicationDose = new SubjectImportSystemColumn( "Dose", SystemVariableEnum.MedicationDose );
        public static readonly SubjectImportSystemColumn TimesPerDay = new SubjectImportSystemColumn( "Times Per Day", SystemVariableEnum.MedicationTimesPerDay );
        public static readonly SubjectImportSystemColumn AdministrationRoute = new SubjectImportSystemColumn( "Administration Route", SystemVariableEnum.MedicationAdministrationRoute );
        public static readonly SubjectImportSystemColumn Indication = new SubjectImportSystemColumn( "Indication", SystemVariableEnum.MedicationIndication );
        public static readonly SubjectImportSystemColumn SubjectMedicationNote = new SubjectImportSystemColumn( "Note", SystemVariableEnum.SubjectMedicationNote );
        public static readonly SubjectImportSystemColumn MedicationClassName = new SubjectImportSystemColumn( "Medication Class", SystemVariableEnum.MedicationClassName );
        #endregion Public members

        #region Private

        /// <summary>
        /// Private so that the static instances above are the only values, which lets reference
        /// equality identify a column.
        /// </summary>
        private SubjectImportSystemColumn( string fullName, SystemVariableEnum systemVariable ) {
            _fullName = fullName;
            _systemVariable = systemVariable;
        }
        private readonly string _fullName;

        private readonly SystemVariableEnum _systemVariable;

        #endregion Private
    }
}
