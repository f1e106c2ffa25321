#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class DataSetOutputMetaDataDataSet : global::System.Data.DataSet {
        
        private SiteMetaDataDataTable tableSiteMetaData;
        
        private VariableMedicationMetaDataDataTable tableVariableMedicationMetaData;
        
        private IntervalMetaDataDataTable tableIntervalMetaData;
        
        private DataSetOutputVariableDataTable tableDataSetOutputVariable;
        
        private DataSetInputVariableDataTable tableDataSetInputVariable;
        
        private DataSetIntervalDataTable tableDataSetInterval;
        
        public DataSetOutputMetaDataDataSet() {
            this.InitClass();
        }
        
        public SiteMetaDataDataTable SiteMetaData {
            get {
                return this.tableSiteMetaData;
            }
        }
        
        public VariableMedicationMetaDataDataTable VariableMedicationMetaData {
            get {
                return this.tableVariableMedicationMetaData;
            }
        }
        
        public IntervalMetaDataDataTable IntervalMetaData {
            get {
                return this.tableIntervalMetaData;
            }
        }
        
        public DataSetOutputVariableDataTable DataSetOutputVariable {
            get {
                return this.tableDataSetOutputVariable;
            }
        }
        
        public DataSetInputVariableDataTable DataSetInputVariable {
            get {
                return this.tableDataSetInputVariable;
            }
        }
        
        public DataSetIntervalDataTable DataSetInterval {
            get {
                return this.tableDataSetInterval;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "DataSetOutputMetaDataDataSet";
            this.tableSiteMetaData = new SiteMetaDataDataTable();
            base.Tables.Add(this.tableSiteMetaData);
            this.tableVariableMedicationMetaData = new VariableMedicationMetaDataDataTable();
            base.Tables.Add(this.tableVariableMedicationMetaData);
            this.tableIntervalMetaData = new IntervalMetaDataDataTable();
            base.Tables.Add(this.tableIntervalMetaData);
            this.tableDataSetOutputVariable = new DataSetOutputVariableDataTable();
            base.Tables.Add(this.tableDataSetOutputVariable);
            this.tableDataSetInputVariable = new DataSetInputVariableDataTable();
            base.Tables.Add(this.tableDataSetInputVariable);
            this.tableDataSetInterval = new DataSetIntervalDataTable();
            base.Tables.Add(this.tableDataSetInterval);
        }
        
        public partial class SiteMetaDataDataTable : global::System.Data.TypedTableBase<SiteMetaDataRow> {
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnSiteName;
            
            public SiteMetaDataDataTable() {
                this.TableName = "SiteMetaData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn SiteNameColumn {
                get {
                    return this.columnSiteName;
                }
            }
            
            public SiteMetaDataRow FindBySiteId(int SiteId) {
                return ((SiteMetaDataRow)(this.Rows.Find(new object[] {
                            SiteId})));
            }
            
            private void InitClass() {
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnSiteName = new global::System.Data.DataColumn("SiteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteName);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("SiteMetaDataKey1", new global::System.Data.DataColumn[] {
                                this.columnSiteId}, true));
                this.columnSiteId.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SiteMetaDataRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SiteMetaDataRow);
            }
        }
        
        public partial class VariableMedicationMetaDataDataTable : global::System.Data.TypedTableBase<VariableMedicationMetaDataRow> {
            
            private global::System.Data.DataColumn columnEntityId;
            
            private global::System.Data.DataColumn columnEntityTypeId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnFieldSize;
            
            private global::System.Data.DataColumn columnIncludeMissingValues;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            public VariableMedicationMetaDataDataTable() {
                this.TableName = "VariableMedicationMetaData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn EntityIdColumn {
                get {
                    return this.columnEntityId;
                }
            }
            
            public global::System.Data.DataColumn EntityTypeIdColumn {
                get {
                    return this.columnEntityTypeId;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn FieldSizeColumn {
                get {
                    return this.columnFieldSize;
                }
            }
            
            public global::System.Data.DataColumn IncludeMissingValuesColumn {
                get {
                    return this.columnIncludeMissingValues;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public VariableMedicationMetaDataRow FindByEntityIdEntityTypeIdCategoryId(int EntityId, int EntityTypeId, int CategoryId) {
                return ((VariableMedicationMetaDataRow)(this.Rows.Find(new object[] {
                            EntityId,
                            EntityTypeId,
                            CategoryId})));
            }
            
            private void InitClass() {
                this.columnEntityId = new global::System.Data.DataColumn("EntityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityId);
                this.columnEntityTypeId = new global::System.Data.DataColumn("EntityTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityTypeId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnFieldSize = new global::System.Data.DataColumn("FieldSize", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFieldSize);
                this.columnIncludeMissingValues = new global::System.Data.DataColumn("IncludeMissingValues", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeMissingValues);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("VariableMedicationMetaDataKey1", new global::System.Data.DataColumn[] {
                                this.columnEntityId,
                                this.columnEntityTypeId,
                                this.columnCategoryId}, true));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableMedicationMetaDataRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableMedicationMetaDataRow);
            }
        }
        
        public partial class IntervalMetaDataDataTable : global::System.Data.TypedTableBase<IntervalMetaDataRow> {
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnIsIntervalFixed;
            
            public IntervalMetaDataDataTable() {
                this.TableName = "IntervalMetaData";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn IntervalNameColumn {
                get {
                    return this.columnIntervalName;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public IntervalMetaDataRow this[int index] {
                get {
                    return ((IntervalMetaDataRow)(this.Rows[index]));
                }
            }
            
            public IntervalMetaDataRow FindByIntervalId(int IntervalId) {
                return ((IntervalMetaDataRow)(this.Rows.Find(new object[] {
                            IntervalId})));
            }
            
            private void InitClass() {
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnIsIntervalFixed = new global::System.Data.DataColumn("IsIntervalFixed", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntervalFixed);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("IntervalMetaDataKey1", new global::System.Data.DataColumn[] {
                                this.columnIntervalId}, true));
                this.columnIntervalId.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IntervalMetaDataRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(IntervalMetaDataRow);
            }
        }
        
        public partial class DataSetOutputVariableDataTable : global::System.Data.TypedTableBase<DataSetOutputVariableRow> {
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnOutputVariableTypeId;
            
            private global::System.Data.DataColumn columnApplyIntervalsMethodId;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnIncludeMissingValues;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            public DataSetOutputVariableDataTable() {
                this.TableName = "DataSetOutputVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn OutputVariableTypeIdColumn {
                get {
                    return this.columnOutputVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn ApplyIntervalsMethodIdColumn {
                get {
                    return this.columnApplyIntervalsMethodId;
                }
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn IncludeMissingValuesColumn {
                get {
                    return this.columnIncludeMissingValues;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            public DataSetOutputVariableRow FindByDataSetOutputVariableId(int DataSetOutputVariableId) {
                return ((DataSetOutputVariableRow)(this.Rows.Find(new object[] {
                            DataSetOutputVariableId})));
            }
            
            private void InitClass() {
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnOutputVariableTypeId = new global::System.Data.DataColumn("OutputVariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputVariableTypeId);
                this.columnApplyIntervalsMethodId = new global::System.Data.DataColumn("ApplyIntervalsMethodId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnApplyIntervalsMethodId);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnIncludeMissingValues = new global::System.Data.DataColumn("IncludeMissingValues", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeMissingValues);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("DataSetOutputVariableKey1", new global::System.Data.DataColumn[] {
                                this.columnDataSetOutputVariableId}, true));
                this.columnDataSetOutputVariableId.Unique = true;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetOutputVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetOutputVariableRow);
            }
        }
        
        public partial class DataSetInputVariableDataTable : global::System.Data.TypedTableBase<DataSetInputVariableRow> {
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnEntityId;
            
            private global::System.Data.DataColumn columnEntityTypeId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnIncludeMissingValues;
            
            private global::System.Data.DataColumn columnIsInCalculation;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            public DataSetInputVariableDataTable() {
                this.TableName = "DataSetInputVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn EntityIdColumn {
                get {
                    return this.columnEntityId;
                }
            }
            
            public global::System.Data.DataColumn EntityTypeIdColumn {
                get {
                    return this.columnEntityTypeId;
                }
            }
            
            public global::System.Data.DataColumn VariableTypeIdColumn {
                get {
                    return this.columnVariableTypeId;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn IncludeMissingValuesColumn {
                get {
                    return this.columnIncludeMissingValues;
                }
            }
            
            public global::System.Data.DataColumn IsInCalculationColumn {
                get {
                    return this.columnIsInCalculation;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
                }
            }
            
            private void InitClass() {
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnEntityId = new global::System.Data.DataColumn("EntityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityId);
                this.columnEntityTypeId = new global::System.Data.DataColumn("EntityTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityTypeId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnIncludeMissingValues = new global::System.Data.DataColumn("IncludeMissingValues", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIncludeMissingValues);
                this.columnIsInCalculation = new global::System.Data.DataColumn("IsInCalculation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsInCalculation);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(short), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetInputVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetInputVariableRow);
            }
        }
        
        public partial class DataSetIntervalDataTable : global::System.Data.TypedTableBase<DataSetIntervalRow> {
            
            private global::System.Data.DataColumn columnDataSetOutputVariableId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnIsForAllIntervals;
            
            public DataSetIntervalDataTable() {
                this.TableName = "DataSetInterval";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn DataSetOutputVariableIdColumn {
                get {
                    return this.columnDataSetOutputVariableId;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public DataSetIntervalRow FindByDataSetOutputVariableIdIntervalId(int DataSetOutputVariableId, int IntervalId) {
                return ((DataSetIntervalRow)(this.Rows.Find(new object[] {
                            DataSetOutputVariableId,
                            IntervalId})));
            }
            
            private void InitClass() {
                this.columnDataSetOutputVariableId = new global::System.Data.DataColumn("DataSetOutputVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetOutputVariableId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnIsForAllIntervals = new global::System.Data.DataColumn("IsForAllIntervals", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsForAllIntervals);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("DataSetIntervalKey1", new global::System.Data.DataColumn[] {
                                this.columnDataSetOutputVariableId,
                                this.columnIntervalId}, true));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new DataSetIntervalRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(DataSetIntervalRow);
            }
        }
        
        public partial class SiteMetaDataRow : global::System.Data.DataRow {
            
            private SiteMetaDataDataTable tableSiteMetaData;
            
            internal SiteMetaDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSiteMetaData = ((SiteMetaDataDataTable)(this.Table));
            }
            
            public string SiteName {
                get {
                    try {
                        return ((string)(this[this.tableSiteMetaData.SiteNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteName\' in table \'SiteMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSiteMetaData.SiteNameColumn] = value;
                }
            }
        }
        
        public partial class VariableMedicationMetaDataRow : global::System.Data.DataRow {
            
            private VariableMedicationMetaDataDataTable tableVariableMedicationMetaData;
            
            internal VariableMedicationMetaDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableMedicationMetaData = ((VariableMedicationMetaDataDataTable)(this.Table));
            }
            
            public int EntityId {
                get {
                    return ((int)(this[this.tableVariableMedicationMetaData.EntityIdColumn]));
                }
                set {
                    this[this.tableVariableMedicationMetaData.EntityIdColumn] = value;
                }
            }
            
            public int EntityTypeId {
                get {
                    return ((int)(this[this.tableVariableMedicationMetaData.EntityTypeIdColumn]));
                }
                set {
                    this[this.tableVariableMedicationMetaData.EntityTypeIdColumn] = value;
                }
            }
            
            public int CategoryId {
                get {
                    return ((int)(this[this.tableVariableMedicationMetaData.CategoryIdColumn]));
                }
                set {
                    this[this.tableVariableMedicationMetaData.CategoryIdColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableVariableMedicationMetaData.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.VariableTypeIdColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableVariableMedicationMetaData.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.DisplayNameColumn] = value;
                }
            }
            
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableVariableMedicationMetaData.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.DataExportNameColumn] = value;
                }
            }
            
            public int FieldSize {
                get {
                    try {
                        return ((int)(this[this.tableVariableMedicationMetaData.FieldSizeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FieldSize\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.FieldSizeColumn] = value;
                }
            }
            
            public bool IncludeMissingValues {
                get {
                    try {
                        return ((bool)(this[this.tableVariableMedicationMetaData.IncludeMissingValuesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeMissingValues\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.IncludeMissingValuesColumn] = value;
                }
            }
            
            public short DisplayOrder {
                get {
                    try {
                        return ((short)(this[this.tableVariableMedicationMetaData.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'VariableMedicationMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMedicationMetaData.DisplayOrderColumn] = value;
                }
            }
            
            public bool IsFieldSizeNull() {
                return this.IsNull(this.tableVariableMedicationMetaData.FieldSizeColumn);
            }
        }
        
        public partial class IntervalMetaDataRow : global::System.Data.DataRow {
            
            private IntervalMetaDataDataTable tableIntervalMetaData;
            
            internal IntervalMetaDataRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIntervalMetaData = ((IntervalMetaDataDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    return ((int)(this[this.tableIntervalMetaData.IntervalIdColumn]));
                }
                set {
                    this[this.tableIntervalMetaData.IntervalIdColumn] = value;
                }
            }
            
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableIntervalMetaData.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'IntervalMetaData\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalMetaData.IntervalNameColumn] = value;
                }
            }
        }
        
        public partial class DataSetOutputVariableRow : global::System.Data.DataRow {
            
            private DataSetOutputVariableDataTable tableDataSetOutputVariable;
            
            internal DataSetOutputVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetOutputVariable = ((DataSetOutputVariableDataTable)(this.Table));
            }
            
            public int DataSetOutputVariableId {
                get {
                    return ((int)(this[this.tableDataSetOutputVariable.DataSetOutputVariableIdColumn]));
                }
                set {
                    this[this.tableDataSetOutputVariable.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            public int OutputVariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.OutputVariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputVariableTypeId\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.OutputVariableTypeIdColumn] = value;
                }
            }
            
            public int ApplyIntervalsMethodId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ApplyIntervalsMethodId\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.ApplyIntervalsMethodIdColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DisplayNameColumn] = value;
                }
            }
            
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableDataSetOutputVariable.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DataExportNameColumn] = value;
                }
            }
            
            public bool IncludeMissingValues {
                get {
                    try {
                        return ((bool)(this[this.tableDataSetOutputVariable.IncludeMissingValuesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeMissingValues\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.IncludeMissingValuesColumn] = value;
                }
            }
            
            public short DisplayOrder {
                get {
                    try {
                        return ((short)(this[this.tableDataSetOutputVariable.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'DataSetOutputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetOutputVariable.DisplayOrderColumn] = value;
                }
            }
        }
        
        public partial class DataSetInputVariableRow : global::System.Data.DataRow {
            
            private DataSetInputVariableDataTable tableDataSetInputVariable;
            
            internal DataSetInputVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetInputVariable = ((DataSetInputVariableDataTable)(this.Table));
            }
            
            public int DataSetOutputVariableId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.DataSetOutputVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetOutputVariableId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            public int EntityId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.EntityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EntityId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.EntityIdColumn] = value;
                }
            }
            
            public int EntityTypeId {
                get {
                    try {
                        return ((int)(this[this.tableDataSetInputVariable.EntityTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EntityTypeId\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.EntityTypeIdColumn] = value;
                }
            }
            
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
            
            public bool IncludeMissingValues {
                get {
                    try {
                        return ((bool)(this[this.tableDataSetInputVariable.IncludeMissingValuesColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeMissingValues\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.IncludeMissingValuesColumn] = value;
                }
            }
            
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
            
            public short DisplayOrder {
                get {
                    try {
                        return ((short)(this[this.tableDataSetInputVariable.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'DataSetInputVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableDataSetInputVariable.DisplayOrderColumn] = value;
                }
            }
        }
        
        public partial class DataSetIntervalRow : global::System.Data.DataRow {
            
            private DataSetIntervalDataTable tableDataSetInterval;
            
            internal DataSetIntervalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableDataSetInterval = ((DataSetIntervalDataTable)(this.Table));
            }
            
            public int DataSetOutputVariableId {
                get {
                    return ((int)(this[this.tableDataSetInterval.DataSetOutputVariableIdColumn]));
                }
                set {
                    this[this.tableDataSetInterval.DataSetOutputVariableIdColumn] = value;
                }
            }
            
            public int IntervalId {
                get {
                    return ((int)(this[this.tableDataSetInterval.IntervalIdColumn]));
                }
                set {
                    this[this.tableDataSetInterval.IntervalIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
