/*
 * Typed row accessors, event-argument classes and delegates for an in-memory data set of
 * intervals, input and output variables and recoded variable values. The row types reach their
 * cells through a reference to their own typed table and that table's DataColumn objects, so
 * callers get typed values instead of plain objects. Typed getters turn a DBNull cell into a
 * StrongTypingException, so the matching IsXxxNull method should be checked first, and SetXxxNull
 * writes DBNull back. Six EventArgs classes, each with a delegate, carry a changed row together
 * with its DataRowAction.
 */
namespace CymeVik.Data.Xsd {
    /// <summary>
    ///Represents a strongly typed in-memory cache of data.
    ///</summary>
    public partial class DataSetDataSet : global::System.Data.DataSet {
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        public partial class RecodedVariableValueElementRow : global::System.Data.DataRow {
            /// <summary>
            /// Tests this row's DataSetOutputVariableId cell for DBNull through DataRow.IsNull,
            /// using the column object from the row's table reference. Check it before reading the
            /// cell as a typed value, because unboxing DBNull throws.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetOutputVariableIdNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.DataSetOutputVariableIdColumn);
            }
            
            /// <summary>
            /// Writes Convert.DBNull into the cell. If the column does not allow DBNull, the
            /// DataRow indexer throws NoNullAllowedException, and like any cell write it raises the
            /// table's column-change events.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetOutputVariableIdNull() {
                this[this.tableRecodedVariableValueElement.DataSetOutputVariableIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The same DBNull test, applied to the VariablePickListElementId column.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariablePickListElementIdNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.VariablePickListElementIdColumn);
            }
            
            /// <summary>
            /// Clearing the pick-list element id leaves the display name and value columns as they
            /// are; each column is cleared only by its own method.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariablePickListElementIdNull() {
                this[this.tableRecodedVariableValueElement.VariablePickListElementIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// A missing display name is DBNull here, not an empty string, so this test matches
            /// what SetVariablePickListElementDisplayNameNull writes, while an empty string counts
            /// as present.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariablePickListElementDisplayNameNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.VariablePickListElementDisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariablePickListElementDisplayNameNull() {
                this[this.tableRecodedVariableValueElement.VariablePickListElementDisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariablePickListElementValueNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.VariablePickListElementValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariablePickListElementValueNull() {
                this[this.tableRecodedVariableValueElement.VariablePickListElementValueColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// BeginValue and EndValue are tested independently, so a row may have one null and the
            /// other set; callers that need both must check both.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsBeginValueNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.BeginValueColumn);
            }
            
            /// <summary>
            /// Sets only BeginValue to DBNull; EndValue keeps whatever it held.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetBeginValueNull() {
                this[this.tableRecodedVariableValueElement.BeginValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsEndValueNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.EndValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetEndValueNull() {
                this[this.tableRecodedVariableValueElement.EndValueColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The two audit columns, LastUpdateUserId and LastUpdateDate, each have their own null
            /// test and setter; nothing in this row type fills them.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableRecodedVariableValueElement.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.LastUpdateDateColumn);
            }
            
            /// <summary>
            /// Like any other cell write, storing DBNull can move an attached, unchanged row to the
            /// Modified state.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableRecodedVariableValueElement.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataSetIntervalRow : global::System.Data.DataRow {
            
            /// <summary>
            /// The row's own table, typed as DataSetIntervalDataTable, so each accessor reaches its
            /// DataColumn directly instead of looking the column up by name.
            /// </summary>
            private DataSetIntervalDataTable tableDataSetInterval;
            
            /// <summary>
            /// Rows are built only from a DataRowBuilder, as DataTable.NewRow supplies. The cast of
            /// Table throws InvalidCastException if the builder belongs to a table of another type.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal DataSetIntervalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetInterval = ((DataSetIntervalDataTable)(this.Table));
            }
            
            /// <summary>
            /// The getter unboxes the cell to int. A DBNull cell fails that cast and is rethrown as
            /// StrongTypingException naming the column, with the InvalidCastException kept as the
            /// inner exception. Example: after SetDataSetIntervalIdNull, reading DataSetIntervalId
            /// throws while IsDataSetIntervalIdNull returns true.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetIntervalId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.DataSetIntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetIntervalId\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                // Assigning boxes the int into the cell through the DataRow indexer, which checks
                // the value against the column's type and raises the table's column-change events.
                set {
                    this[this.tableDataSetInterval.DataSetIntervalIdColumn] = value;
                }
            }
            
            /// <summary>
            /// This property and the id properties below follow the same unbox-or-throw pattern as
            /// DataSetIntervalId, each naming its own column in the exception message.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'DataSetInterval\' is DBNull" +
                                ".", e) {
                        };
                    }
                }
                set {
                    this[this.tableDataSetInterval.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.DataSetIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetId\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                set {
                    this[this.tableDataSetInterval.DataSetIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                set {
                    this[this.tableDataSetInterval.IntervalIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OutputIntervalId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.OutputIntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalId\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                set {
                    this[this.tableDataSetInterval.OutputIntervalIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Read like the ids. When the cell is DBNull the getter throws, so
            /// IsLastUpdateUserIdNull is the check to make first.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInterval.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                set {
                    this[this.tableDataSetInterval.LastUpdateUserIdColumn] = value;
                }
            }
            
            /// <summary>
            /// Unboxes to DateTime instead of int. DBNull again becomes StrongTypingException, so
            /// IsLastUpdateDateNull guards it.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableDataSetInterval.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'DataSetInterval\' is DBNull.", e) {
                        };
                    }
                }
                // The DateTime is stored as given; this setter does no time-zone or range
                // conversion.
                set {
                    this[this.tableDataSetInterval.LastUpdateDateColumn] = value;
                }
            }
            
            /// <summary>
            /// Together with SetDataSetIntervalIdNull, this is the only way to see or produce a
            /// missing interval id without an exception from the typed property.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetIntervalIdNull() {
                return this.IsNull(this.tableDataSetInterval.DataSetIntervalIdColumn);
            }
            
            /// <summary>
            /// Once this cell holds DBNull, DataSetIntervalId cannot be read without an exception
            /// until a new int is assigned.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetIntervalIdNull() {
                this[this.tableDataSetInterval.DataSetIntervalIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetOutputVariableIdNull() {
                return this.IsNull(this.tableDataSetInterval.DataSetOutputVariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetOutputVariableIdNull() {
                this[this.tableDataSetInterval.DataSetOutputVariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetIdNull() {
                return this.IsNull(this.tableDataSetInterval.DataSetIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetIdNull() {
                this[this.tableDataSetInterval.DataSetIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// IntervalId and OutputIntervalId are separate columns with separate null states;
            /// clearing one does not clear the other.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalIdNull() {
                return this.IsNull(this.tableDataSetInterval.IntervalIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalIdNull() {
                this[this.tableDataSetInterval.IntervalIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOutputIntervalIdNull() {
                return this.IsNull(this.tableDataSetInterval.OutputIntervalIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOutputIntervalIdNull() {
                this[this.tableDataSetInterval.OutputIntervalIdColumn] = global::System.Convert.DBNull;
            }
            
            /// <summary>
            /// The audit pair of this row type follows the same pattern: test with IsXxxNull before
            /// reading, and clear with SetXxxNull.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableDataSetInterval.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableDataSetInterval.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableDataSetInterval.LastUpdateDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableDataSetInterval.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataSetRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// The row the event is about, set once in the constructor and exposed read-only
            /// through Row.
            /// </summary>
            private DataSetRow eventRow;
            
            /// <summary>
            /// What happened to the row, as a DataRowAction value such as Add, Change or Delete.
            /// </summary>
            private global::System.Data.DataRowAction eventAction;
            
            /// <summary>
            /// Stores both arguments as given, with no null check, so Row is null if the caller
            /// passes null.
            /// </summary>
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetRowChangeEvent(DataSetRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataSetOutputVariableRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Same shape as DataSetRowChangeEvent but typed for DataSetOutputVariableRow, so
            /// handlers get the row without a cast.
            /// </summary>
            private DataSetOutputVariableRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetOutputVariableRowChangeEvent(DataSetOutputVariableRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetOutputVariableRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataSetInputVariableRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Same shape again, typed for DataSetInputVariableRow; row and action are fixed at
            /// construction.
            /// </summary>
            private DataSetInputVariableRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetInputVariableRowChangeEvent(DataSetInputVariableRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetInputVariableRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecodedVariableValueRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Carries a RecodedVariableValueRow and its action, read-only after construction.
            /// </summary>
            private RecodedVariableValueRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecodedVariableValueRowChangeEvent(RecodedVariableValueRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecodedVariableValueRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecodedVariableValueElementRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Carries a RecodedVariableValueElementRow, the row type whose null tests and setters
            /// appear at the top of this data set.
            /// </summary>
            private RecodedVariableValueElementRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecodedVariableValueElementRowChangeEvent(RecodedVariableValueElementRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public RecodedVariableValueElementRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        ///Row event argument class
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class DataSetIntervalRowChangeEvent : global::System.EventArgs {
            
            /// <summary>
            /// Carries a DataSetIntervalRow, so a handler can use the typed properties and null
            /// tests above on the changed row.
            /// </summary>
            private DataSetIntervalRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetIntervalRowChangeEvent(DataSetIntervalRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public DataSetIntervalRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
        
        /// <summary>
        /// Each delegate pairs an object sender with its matching EventArgs class, so a handler
        /// receives the typed row and action directly.
        /// </summary>
        public delegate void DataSetRowChangeEventHandler(object sender, DataSetRowChangeEvent e);
        
        public delegate void DataSetOutputVariableRowChangeEventHandler(object sender, DataSetOutputVariableRowChangeEvent e);
        
        public delegate void DataSetInputVariableRowChangeEventHandler(object sender, DataSetInputVariableRowChangeEvent e);
        
        public delegate void RecodedVariableValueRowChangeEventHandler(object sender, RecodedVariableValueRowChangeEvent e);
        
        public delegate void RecodedVariableValueElementRowChangeEventHandler(object sender, RecodedVariableValueElementRowChangeEvent e);
        
        /// <summary>
        /// Handler type for interval row changes, taking DataSetIntervalRowChangeEvent.
        /// </summary>
        public delegate void DataSetIntervalRowChangeEventHandler(object sender, DataSetIntervalRowChangeEvent e);
    }
}
