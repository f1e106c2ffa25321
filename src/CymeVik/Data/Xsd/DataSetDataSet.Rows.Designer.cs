#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class DataSetDataSet : global::System.Data.DataSet {
        public partial class DataSetInputVariableRow : global::System.Data.DataRow {
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.VariableTypeIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.CategoryIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.ProjectIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MedicationId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.MedicationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.MedicationIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int MedicationGroupId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.MedicationGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationGroupId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.MedicationGroupIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.VariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.SystemVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetInputVariable.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetInputVariable.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DataExportNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.IntervalIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OutputIntervalId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.OutputIntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.OutputIntervalIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetInputVariable.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.IntervalNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DataSetVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableDataSetInputVariable.DataSetVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetVariableAlias\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DataSetVariableAliasColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsInCalculation {
                get {
                    try {
                        return ((bool)(this[this.tableDataSetInputVariable.IsInCalculationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsInCalculation\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.IsInCalculationColumn] = value;
                }
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsExportable {
                get {
                    try {
                        return ((bool)(this[this.tableDataSetInputVariable.IsExportableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExportable\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.IsExportableColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.LastUpdateUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableDataSetInputVariable.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.LastUpdateDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetOutputVariableIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.DataSetOutputVariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetOutputVariableIdNull() {
                this[this.tableDataSetInputVariable.DataSetOutputVariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.DataSetIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetIdNull() {
                this[this.tableDataSetInputVariable.DataSetIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariableTypeIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.VariableTypeIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariableTypeIdNull() {
                this[this.tableDataSetInputVariable.VariableTypeIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsCategoryIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.CategoryIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetCategoryIdNull() {
                this[this.tableDataSetInputVariable.CategoryIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.ProjectIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetProjectIdNull() {
                this[this.tableDataSetInputVariable.ProjectIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedicationIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.MedicationIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedicationIdNull() {
                this[this.tableDataSetInputVariable.MedicationIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMedicationGroupIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.MedicationGroupIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetMedicationGroupIdNull() {
                this[this.tableDataSetInputVariable.MedicationGroupIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsVariableIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.VariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetVariableIdNull() {
                this[this.tableDataSetInputVariable.VariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsSystemVariableIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.SystemVariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetSystemVariableIdNull() {
                this[this.tableDataSetInputVariable.SystemVariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableDataSetInputVariable.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tableDataSetInputVariable.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataExportNameNull() {
                return this.IsNull(this.tableDataSetInputVariable.DataExportNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataExportNameNull() {
                this[this.tableDataSetInputVariable.DataExportNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.IntervalIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalIdNull() {
                this[this.tableDataSetInputVariable.IntervalIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOutputIntervalIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.OutputIntervalIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOutputIntervalIdNull() {
                this[this.tableDataSetInputVariable.OutputIntervalIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIntervalNameNull() {
                return this.IsNull(this.tableDataSetInputVariable.IntervalNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIntervalNameNull() {
                this[this.tableDataSetInputVariable.IntervalNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetVariableAliasNull() {
                return this.IsNull(this.tableDataSetInputVariable.DataSetVariableAliasColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetVariableAliasNull() {
                this[this.tableDataSetInputVariable.DataSetVariableAliasColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsInCalculationNull() {
                return this.IsNull(this.tableDataSetInputVariable.IsInCalculationColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsInCalculationNull() {
                this[this.tableDataSetInputVariable.IsInCalculationColumn] = global::System.Convert.DBNull;
            }

            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsExportableNull() {
                return this.IsNull(this.tableDataSetInputVariable.IsExportableColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsExportableNull() {
                this[this.tableDataSetInputVariable.IsExportableColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableDataSetInputVariable.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableDataSetInputVariable.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableDataSetInputVariable.LastUpdateDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableDataSetInputVariable.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public class RecodedVariableValueRow : global::System.Data.DataRow {
            private RecodedVariableValueDataTable tableRecodedVariableValue;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecodedVariableValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRecodedVariableValue = ((RecodedVariableValueDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RecodedVariableValueId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValue.RecodedVariableValueIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RecodedVariableValueId\' in table \'RecodedVariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.RecodedVariableValueIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int OriginalRecodedVariableValueId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValue.OriginalRecodedVariableValueIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OriginalRecodedVariableValueId\' in table \'RecodedVariableValue\' " +
                                "is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.OriginalRecodedVariableValueIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValue.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'RecodedVariableValue\' is" +
                                " DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal RecodedVariableValue {
                get {
                    try {
                        return ((decimal)(this[this.tableRecodedVariableValue.RecodedVariableValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RecodedVariableValue\' in table \'RecodedVariableValue\' is DB" +
                                "Null.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.RecodedVariableValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableRecodedVariableValue.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'RecodedVariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.DisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public short DisplayOrder {
                get {
                    try {
                        return ((short)(this[this.tableRecodedVariableValue.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'RecodedVariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.DisplayOrderColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsMissingValue {
                get {
                    try {
                        return ((bool)(this[this.tableRecodedVariableValue.IsMissingValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMissingValue\' in table \'RecodedVariableValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.IsMissingValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValue.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'RecodedVariableValue\' is DBNul" +
                                "l.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.LastUpdateUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableRecodedVariableValue.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'RecodedVariableValue\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValue.LastUpdateDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRecodedVariableValueIdNull() {
                return this.IsNull(this.tableRecodedVariableValue.RecodedVariableValueIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRecodedVariableValueIdNull() {
                this[this.tableRecodedVariableValue.RecodedVariableValueIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsOriginalRecodedVariableValueIdNull() {
                return this.IsNull(this.tableRecodedVariableValue.OriginalRecodedVariableValueIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetOriginalRecodedVariableValueIdNull() {
                this[this.tableRecodedVariableValue.OriginalRecodedVariableValueIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDataSetOutputVariableIdNull() {
                return this.IsNull(this.tableRecodedVariableValue.DataSetOutputVariableIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDataSetOutputVariableIdNull() {
                this[this.tableRecodedVariableValue.DataSetOutputVariableIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRecodedVariableValueNull() {
                return this.IsNull(this.tableRecodedVariableValue.RecodedVariableValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRecodedVariableValueNull() {
                this[this.tableRecodedVariableValue.RecodedVariableValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayNameNull() {
                return this.IsNull(this.tableRecodedVariableValue.DisplayNameColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayNameNull() {
                this[this.tableRecodedVariableValue.DisplayNameColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsDisplayOrderNull() {
                return this.IsNull(this.tableRecodedVariableValue.DisplayOrderColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetDisplayOrderNull() {
                this[this.tableRecodedVariableValue.DisplayOrderColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsIsMissingValueNull() {
                return this.IsNull(this.tableRecodedVariableValue.IsMissingValueColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetIsMissingValueNull() {
                this[this.tableRecodedVariableValue.IsMissingValueColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateUserIdNull() {
                return this.IsNull(this.tableRecodedVariableValue.LastUpdateUserIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateUserIdNull() {
                this[this.tableRecodedVariableValue.LastUpdateUserIdColumn] = global::System.Convert.DBNull;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsLastUpdateDateNull() {
                return this.IsNull(this.tableRecodedVariableValue.LastUpdateDateColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetLastUpdateDateNull() {
                this[this.tableRecodedVariableValue.LastUpdateDateColumn] = global::System.Convert.DBNull;
            }
        }

        /// <summary>
        ///Represents strongly named DataRow class.
        ///</summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Data.Design.TypedDataSetGenerator", "2.0.0.0")]
        public partial class RecodedVariableValueElementRow : global::System.Data.DataRow {
            private RecodedVariableValueElementDataTable tableRecodedVariableValueElement;
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            internal RecodedVariableValueElementRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRecodedVariableValueElement = ((RecodedVariableValueElementDataTable)(this.Table));
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RecodedVariableValueElementId {
                get {
                    return ((int)(this[this.tableRecodedVariableValueElement.RecodedVariableValueElementIdColumn]));
                }
                set {
                    this[this.tableRecodedVariableValueElement.RecodedVariableValueElementIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int RecodedVariableValueId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValueElement.RecodedVariableValueIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RecodedVariableValueId\' in table \'RecodedVariableValueElemen" +
                                "t\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.RecodedVariableValueIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValueElement.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'RecodedVariableValueElem" +
                                "ent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int VariablePickListElementId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValueElement.VariablePickListElementIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementId\' in table \'RecodedVariableValueEl" +
                                "ement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.VariablePickListElementIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public string VariablePickListElementDisplayName {
                get {
                    try {
                        return ((string)(this[this.tableRecodedVariableValueElement.VariablePickListElementDisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementDisplayName\' in table \'RecodedVaria" +
                                "bleValueElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.VariablePickListElementDisplayNameColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal VariablePickListElementValue {
                get {
                    try {
                        return ((decimal)(this[this.tableRecodedVariableValueElement.VariablePickListElementValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementValue\' in table \'RecodedVariableVa" +
                                "lueElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.VariablePickListElementValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal BeginValue {
                get {
                    try {
                        return ((decimal)(this[this.tableRecodedVariableValueElement.BeginValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BeginValue\' in table \'RecodedVariableValueElement\' is DBNu" +
                                "ll.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.BeginValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public decimal EndValue {
                get {
                    try {
                        return ((decimal)(this[this.tableRecodedVariableValueElement.EndValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EndValue\' in table \'RecodedVariableValueElement\' is DBNull" +
                                ".", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.EndValueColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableRecodedVariableValueElement.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'RecodedVariableValueElement\' " +
                                "is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.LastUpdateUserIdColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableRecodedVariableValueElement.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'RecodedVariableValueElement\' is" +
                                " DBNull.", e);
                    }
                }
                set {
                    this[this.tableRecodedVariableValueElement.LastUpdateDateColumn] = value;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public bool IsRecodedVariableValueIdNull() {
                return this.IsNull(this.tableRecodedVariableValueElement.RecodedVariableValueIdColumn);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public void SetRecodedVariableValueIdNull() {
                this[this.tableRecodedVariableValueElement.RecodedVariableValueIdColumn] = global::System.Convert.DBNull;
            }
        }
    }
}

#pragma warning restore 1591
