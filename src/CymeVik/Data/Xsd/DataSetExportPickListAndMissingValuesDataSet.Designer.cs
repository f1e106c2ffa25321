#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class DataSetExportPickListAndMissingValuesDataSet : global::System.Data.DataSet {
        
        private PickListAndMissingValueDataTable tablePickListAndMissingValue;
        
        public DataSetExportPickListAndMissingValuesDataSet() {
            this.InitClass();
        }
        
        public PickListAndMissingValueDataTable PickListAndMissingValue {
            get {
                return this.tablePickListAndMissingValue;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "DataSetExportPickListAndMissingValuesDataSet";
            this.tablePickListAndMissingValue = new PickListAndMissingValueDataTable();
            base.Tables.Add(this.tablePickListAndMissingValue);
        }
        
        public partial class PickListAndMissingValueDataTable : global::System.Data.TypedTableBase<PickListAndMissingValueRow> {
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnOutputVariableTypeId;
            
            private global::System.Data.DataColumn columnVariablePickListElementId;
            
            private global::System.Data.DataColumn columnVariableMissingValueId;
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnVariablePickListElementValue;
            
            private global::System.Data.DataColumn columnMissingValueBegin;
            
            private global::System.Data.DataColumn columnMissingValueEnd;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnIsMissingValue;
            
            public PickListAndMissingValueDataTable() {
                this.TableName = "PickListAndMissingValue";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn OutputVariableTypeIdColumn {
                get {
                    return this.columnOutputVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementIdColumn {
                get {
                    return this.columnVariablePickListElementId;
                }
            }
            
            public global::System.Data.DataColumn SiteIdColumn {
                get {
                    return this.columnSiteId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementValueColumn {
                get {
                    return this.columnVariablePickListElementValue;
                }
            }
            
            public global::System.Data.DataColumn MissingValueBeginColumn {
                get {
                    return this.columnMissingValueBegin;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public global::System.Data.DataColumn IsMissingValueColumn {
                get {
                    return this.columnIsMissingValue;
                }
            }
            
            public void AddPickListAndMissingValueRow(PickListAndMissingValueRow row) {
                this.Rows.Add(row);
            }
            
            public PickListAndMissingValueRow AddPickListAndMissingValueRow(int DataSetOutputVariableId, int VariableId, int OutputVariableTypeId, int VariablePickListElementId, int VariableMissingValueId, int SiteId, double VariablePickListElementValue, double MissingValueBegin, double MissingValueEnd, string DisplayName, int DisplayOrder, bool IsMissingValue) {
                PickListAndMissingValueRow rowPickListAndMissingValueRow = ((PickListAndMissingValueRow)(this.NewRow()));
                object[] columnValuesArray = new object[] {
                        DataSetOutputVariableId,
                        VariableId,
                        OutputVariableTypeId,
                        VariablePickListElementId,
                        VariableMissingValueId,
                        SiteId,
                        VariablePickListElementValue,
                        MissingValueBegin,
                        MissingValueEnd,
                        DisplayName,
                        DisplayOrder,
                        IsMissingValue};
                rowPickListAndMissingValueRow.ItemArray = columnValuesArray;
                this.Rows.Add(rowPickListAndMissingValueRow);
                return rowPickListAndMissingValueRow;
            }
            
            private void InitClass() {
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnOutputVariableTypeId = new global::System.Data.DataColumn("OutputVariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputVariableTypeId);
                this.columnVariablePickListElementId = new global::System.Data.DataColumn("VariablePickListElementId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementId);
                this.columnVariableMissingValueId = new global::System.Data.DataColumn("VariableMissingValueId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableMissingValueId);
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnVariablePickListElementValue = new global::System.Data.DataColumn("VariablePickListElementValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementValue);
                this.columnMissingValueBegin = new global::System.Data.DataColumn("MissingValueBegin", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueBegin);
                this.columnMissingValueEnd = new global::System.Data.DataColumn("MissingValueEnd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueEnd);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnIsMissingValue = new global::System.Data.DataColumn("IsMissingValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMissingValue);
            }
            
            public PickListAndMissingValueRow NewPickListAndMissingValueRow() {
                return ((PickListAndMissingValueRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PickListAndMissingValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PickListAndMissingValueRow);
            }
        }
        
        public partial class PickListAndMissingValueRow : global::System.Data.DataRow {
            
            private PickListAndMissingValueDataTable tablePickListAndMissingValue;
            
            internal PickListAndMissingValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePickListAndMissingValue = ((PickListAndMissingValueDataTable)(this.Table));
            }
            
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.VariableIdColumn] = value;
                }
            }
            
            public int OutputVariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.OutputVariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputVariableTypeId\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.OutputVariableTypeIdColumn] = value;
                }
            }
            
            public int VariablePickListElementId {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.VariablePickListElementIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementId\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.VariablePickListElementIdColumn] = value;
                }
            }
            
            public int SiteId {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.SiteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteId\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.SiteIdColumn] = value;
                }
            }
            
            public double VariablePickListElementValue {
                get {
                    try {
                        return ((double)(this[this.tablePickListAndMissingValue.VariablePickListElementValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementValue\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.VariablePickListElementValueColumn] = value;
                }
            }
            
            public double MissingValueBegin {
                get {
                    try {
                        return ((double)(this[this.tablePickListAndMissingValue.MissingValueBeginColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MissingValueBegin\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.MissingValueBeginColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tablePickListAndMissingValue.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.DisplayNameColumn] = value;
                }
            }
            
            public int DisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tablePickListAndMissingValue.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.DisplayOrderColumn] = value;
                }
            }
            
            public bool IsMissingValue {
                get {
                    try {
                        return ((bool)(this[this.tablePickListAndMissingValue.IsMissingValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMissingValue\' in table \'PickListAndMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tablePickListAndMissingValue.IsMissingValueColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
