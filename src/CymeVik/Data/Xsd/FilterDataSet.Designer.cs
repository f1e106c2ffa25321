#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class FilterDataSet : global::System.Data.DataSet {
        
        private FilterDataTable tableFilter;
        
        private FilterVariableDataTable tableFilterVariable;
        
        public FilterDataSet() {
            this.InitClass();
        }
        
        public FilterDataTable Filter {
            get {
                return this.tableFilter;
            }
        }
        
        public FilterVariableDataTable FilterVariable {
            get {
                return this.tableFilterVariable;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "FilterDataSet";
            this.tableFilter = new FilterDataTable();
            base.Tables.Add(this.tableFilter);
            this.tableFilterVariable = new FilterVariableDataTable();
            base.Tables.Add(this.tableFilterVariable);
        }
        
        public partial class FilterDataTable : global::System.Data.TypedTableBase<FilterRow> {
            
            private global::System.Data.DataColumn columnFilterId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnOutputIntervalGroupId;
            
            private global::System.Data.DataColumn columnIntervalGroupName;
            
            private global::System.Data.DataColumn columnIsForSubjectVariablesOnly;
            
            private global::System.Data.DataColumn columnFilterName;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnWhereClause;
            
            private global::System.Data.DataColumn columnRawWhereClause;
            
            private global::System.Data.DataColumn columnDisplayWhereClause;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public FilterDataTable() {
                this.TableName = "Filter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn FilterIdColumn {
                get {
                    return this.columnFilterId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalGroupIdColumn {
                get {
                    return this.columnOutputIntervalGroupId;
                }
            }
            
            public global::System.Data.DataColumn IntervalGroupNameColumn {
                get {
                    return this.columnIntervalGroupName;
                }
            }
            
            public global::System.Data.DataColumn IsForSubjectVariablesOnlyColumn {
                get {
                    return this.columnIsForSubjectVariablesOnly;
                }
            }
            
            public global::System.Data.DataColumn FilterNameColumn {
                get {
                    return this.columnFilterName;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn WhereClauseColumn {
                get {
                    return this.columnWhereClause;
                }
            }
            
            public global::System.Data.DataColumn RawWhereClauseColumn {
                get {
                    return this.columnRawWhereClause;
                }
            }
            
            public global::System.Data.DataColumn DisplayWhereClauseColumn {
                get {
                    return this.columnDisplayWhereClause;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public FilterRow this[int index] {
                get {
                    return ((FilterRow)(this.Rows[index]));
                }
            }
            
            public void AddFilterRow(FilterRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnFilterId = new global::System.Data.DataColumn("FilterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnOutputIntervalGroupId = new global::System.Data.DataColumn("OutputIntervalGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalGroupId);
                this.columnIntervalGroupName = new global::System.Data.DataColumn("IntervalGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalGroupName);
                this.columnIsForSubjectVariablesOnly = new global::System.Data.DataColumn("IsForSubjectVariablesOnly", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsForSubjectVariablesOnly);
                this.columnFilterName = new global::System.Data.DataColumn("FilterName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnWhereClause = new global::System.Data.DataColumn("WhereClause", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnWhereClause);
                this.columnRawWhereClause = new global::System.Data.DataColumn("RawWhereClause", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRawWhereClause);
                this.columnDisplayWhereClause = new global::System.Data.DataColumn("DisplayWhereClause", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayWhereClause);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnFilterId.AutoIncrement = true;
                this.columnFilterId.AutoIncrementSeed = -1;
                this.columnFilterId.AutoIncrementStep = -1;
            }
            
            public FilterRow NewFilterRow() {
                return ((FilterRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FilterRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(FilterRow);
            }
        }
        
        public partial class FilterVariableDataTable : global::System.Data.TypedTableBase<FilterVariableRow> {
            
            private global::System.Data.DataColumn columnFilterVariableId;
            
            private global::System.Data.DataColumn columnFilterId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnDataSetVariableAlias;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnMedicationGroupId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnOutputIntervalId;
            
            private global::System.Data.DataColumn columnEntityId;
            
            private global::System.Data.DataColumn columnEntityTypeId;
            
            private global::System.Data.DataColumn columnVariableTypeId;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnIsExportable;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public FilterVariableDataTable() {
                this.TableName = "FilterVariable";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn FilterVariableIdColumn {
                get {
                    return this.columnFilterVariableId;
                }
            }
            
            public global::System.Data.DataColumn FilterIdColumn {
                get {
                    return this.columnFilterId;
                }
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn DataSetVariableAliasColumn {
                get {
                    return this.columnDataSetVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
                }
            }
            
            public global::System.Data.DataColumn MedicationGroupIdColumn {
                get {
                    return this.columnMedicationGroupId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn SystemVariableIdColumn {
                get {
                    return this.columnSystemVariableId;
                }
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalIdColumn {
                get {
                    return this.columnOutputIntervalId;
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
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn IntervalNameColumn {
                get {
                    return this.columnIntervalName;
                }
            }
            
            public global::System.Data.DataColumn IsExportableColumn {
                get {
                    return this.columnIsExportable;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public FilterVariableRow this[int index] {
                get {
                    return ((FilterVariableRow)(this.Rows[index]));
                }
            }
            
            public void AddFilterVariableRow(FilterVariableRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnFilterVariableId = new global::System.Data.DataColumn("FilterVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterVariableId);
                this.columnFilterId = new global::System.Data.DataColumn("FilterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFilterId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnDataSetVariableAlias = new global::System.Data.DataColumn("DataSetVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataSetVariableAlias);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnMedicationGroupId = new global::System.Data.DataColumn("MedicationGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationGroupId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnOutputIntervalId = new global::System.Data.DataColumn("OutputIntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalId);
                this.columnEntityId = new global::System.Data.DataColumn("EntityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityId);
                this.columnEntityTypeId = new global::System.Data.DataColumn("EntityTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEntityTypeId);
                this.columnVariableTypeId = new global::System.Data.DataColumn("VariableTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableTypeId);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnIsExportable = new global::System.Data.DataColumn("IsExportable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExportable);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnFilterVariableId.AutoIncrement = true;
                this.columnFilterVariableId.AutoIncrementSeed = -1;
                this.columnFilterVariableId.AutoIncrementStep = -1;
            }
            
            public FilterVariableRow NewFilterVariableRow() {
                return ((FilterVariableRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new FilterVariableRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(FilterVariableRow);
            }
        }
        
        public partial class FilterRow : global::System.Data.DataRow {
            
            private FilterDataTable tableFilter;
            
            internal FilterRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFilter = ((FilterDataTable)(this.Table));
            }
            
            public int FilterId {
                get {
                    try {
                        return ((int)(this[this.tableFilter.FilterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterId\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.FilterIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableFilter.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.ProjectIdColumn] = value;
                }
            }
            
            public int OutputIntervalGroupId {
                get {
                    try {
                        return ((int)(this[this.tableFilter.OutputIntervalGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalGroupId\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.OutputIntervalGroupIdColumn] = value;
                }
            }
            
            public string IntervalGroupName {
                get {
                    try {
                        return ((string)(this[this.tableFilter.IntervalGroupNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalGroupName\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.IntervalGroupNameColumn] = value;
                }
            }
            
            public bool IsForSubjectVariablesOnly {
                get {
                    try {
                        return ((bool)(this[this.tableFilter.IsForSubjectVariablesOnlyColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsForSubjectVariablesOnly\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.IsForSubjectVariablesOnlyColumn] = value;
                }
            }
            
            public string FilterName {
                get {
                    try {
                        return ((string)(this[this.tableFilter.FilterNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterName\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.FilterNameColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableFilter.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.DescriptionColumn] = value;
                }
            }
            
            public string WhereClause {
                get {
                    try {
                        return ((string)(this[this.tableFilter.WhereClauseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'WhereClause\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.WhereClauseColumn] = value;
                }
            }
            
            public string RawWhereClause {
                get {
                    try {
                        return ((string)(this[this.tableFilter.RawWhereClauseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RawWhereClause\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.RawWhereClauseColumn] = value;
                }
            }
            
            public string DisplayWhereClause {
                get {
                    try {
                        return ((string)(this[this.tableFilter.DisplayWhereClauseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayWhereClause\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.DisplayWhereClauseColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableFilter.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.LastUpdateUserIdColumn] = value;
                }
            }
            
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableFilter.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'Filter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilter.LastUpdateDateColumn] = value;
                }
            }
            
            public bool IsFilterIdNull() {
                return this.IsNull(this.tableFilter.FilterIdColumn);
            }
            
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableFilter.ProjectIdColumn);
            }
            
            public bool IsOutputIntervalGroupIdNull() {
                return this.IsNull(this.tableFilter.OutputIntervalGroupIdColumn);
            }
            
            public bool IsIntervalGroupNameNull() {
                return this.IsNull(this.tableFilter.IntervalGroupNameColumn);
            }
            
            public bool IsIsForSubjectVariablesOnlyNull() {
                return this.IsNull(this.tableFilter.IsForSubjectVariablesOnlyColumn);
            }
            
            public bool IsFilterNameNull() {
                return this.IsNull(this.tableFilter.FilterNameColumn);
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableFilter.DescriptionColumn);
            }
            
            public bool IsWhereClauseNull() {
                return this.IsNull(this.tableFilter.WhereClauseColumn);
            }
            
            public bool IsRawWhereClauseNull() {
                return this.IsNull(this.tableFilter.RawWhereClauseColumn);
            }
        }
        
        public partial class FilterVariableRow : global::System.Data.DataRow {
            
            private FilterVariableDataTable tableFilterVariable;
            
            internal FilterVariableRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableFilterVariable = ((FilterVariableDataTable)(this.Table));
            }
            
            public int FilterVariableId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.FilterVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterVariableId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.FilterVariableIdColumn] = value;
                }
            }
            
            public int FilterId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.FilterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FilterId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.FilterIdColumn] = value;
                }
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.CategoryIdColumn] = value;
                }
            }
            
            public string DataSetVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableFilterVariable.DataSetVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataSetVariableAlias\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.DataSetVariableAliasColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.ProjectIdColumn] = value;
                }
            }
            
            public int MedicationId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.MedicationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.MedicationIdColumn] = value;
                }
            }
            
            public int MedicationGroupId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.MedicationGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationGroupId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.MedicationGroupIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.VariableIdColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.SystemVariableIdColumn] = value;
                }
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.IntervalIdColumn] = value;
                }
            }
            
            public int OutputIntervalId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.OutputIntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.OutputIntervalIdColumn] = value;
                }
            }
            
            public int EntityId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.EntityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EntityId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.EntityIdColumn] = value;
                }
            }
            
            public int EntityTypeId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.EntityTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EntityTypeId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.EntityTypeIdColumn] = value;
                }
            }
            
            public int VariableTypeId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.VariableTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableTypeId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.VariableTypeIdColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableFilterVariable.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.DisplayNameColumn] = value;
                }
            }
            
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableFilterVariable.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.IntervalNameColumn] = value;
                }
            }
            
            public bool IsExportable {
                get {
                    try {
                        return ((bool)(this[this.tableFilterVariable.IsExportableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExportable\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.IsExportableColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableFilterVariable.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.LastUpdateUserIdColumn] = value;
                }
            }
            
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableFilterVariable.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'FilterVariable\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableFilterVariable.LastUpdateDateColumn] = value;
                }
            }
            
            public bool IsFilterIdNull() {
                return this.IsNull(this.tableFilterVariable.FilterIdColumn);
            }
            
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableFilterVariable.ProjectIdColumn);
            }
            
            public bool IsMedicationIdNull() {
                return this.IsNull(this.tableFilterVariable.MedicationIdColumn);
            }
            
            public bool IsMedicationGroupIdNull() {
                return this.IsNull(this.tableFilterVariable.MedicationGroupIdColumn);
            }
            
            public bool IsVariableIdNull() {
                return this.IsNull(this.tableFilterVariable.VariableIdColumn);
            }
            
            public bool IsSystemVariableIdNull() {
                return this.IsNull(this.tableFilterVariable.SystemVariableIdColumn);
            }
            
            public bool IsIntervalIdNull() {
                return this.IsNull(this.tableFilterVariable.IntervalIdColumn);
            }
            
            public bool IsOutputIntervalIdNull() {
                return this.IsNull(this.tableFilterVariable.OutputIntervalIdColumn);
            }
            
            public bool IsIntervalNameNull() {
                return this.IsNull(this.tableFilterVariable.IntervalNameColumn);
            }
        }
    }
}

#pragma warning restore 1591
