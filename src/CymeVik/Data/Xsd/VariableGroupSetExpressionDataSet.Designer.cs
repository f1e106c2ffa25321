#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableGroupSetExpressionDataSet : global::System.Data.DataSet {
        
        private VariableGroupSetExpressionDataTable tableVariableGroupSetExpression;
        
        private VariableGroupSetExpressionAliasDataTable tableVariableGroupSetExpressionAlias;
        
        public VariableGroupSetExpressionDataSet() {
            this.InitClass();
        }
        
        public VariableGroupSetExpressionDataTable VariableGroupSetExpression {
            get {
                return this.tableVariableGroupSetExpression;
            }
        }
        
        public VariableGroupSetExpressionAliasDataTable VariableGroupSetExpressionAlias {
            get {
                return this.tableVariableGroupSetExpressionAlias;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariableGroupSetExpressionDataSet";
            this.tableVariableGroupSetExpression = new VariableGroupSetExpressionDataTable();
            base.Tables.Add(this.tableVariableGroupSetExpression);
            this.tableVariableGroupSetExpressionAlias = new VariableGroupSetExpressionAliasDataTable();
            base.Tables.Add(this.tableVariableGroupSetExpressionAlias);
        }
        
        public partial class VariableGroupSetExpressionDataTable : global::System.Data.TypedTableBase<VariableGroupSetExpressionRow> {
            
            private global::System.Data.DataColumn columnAreAllSubjectsAtCurrentVersion;
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnHasAssignments;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableGroupSetExpressionDataTable() {
                this.TableName = "VariableGroupSetExpression";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AreAllSubjectsAtCurrentVersionColumn {
                get {
                    return this.columnAreAllSubjectsAtCurrentVersion;
                }
            }
            
            public global::System.Data.DataColumn ExecutableExpressionColumn {
                get {
                    return this.columnExecutableExpression;
                }
            }
            
            public global::System.Data.DataColumn ExecutableUserDefinedFunctionsColumn {
                get {
                    return this.columnExecutableUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
                }
            }
            
            public global::System.Data.DataColumn HasAssignmentsColumn {
                get {
                    return this.columnHasAssignments;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public VariableGroupSetExpressionRow this[int index] {
                get {
                    return ((VariableGroupSetExpressionRow)(this.Rows[index]));
                }
            }
            
            public void AddVariableGroupSetExpressionRow(VariableGroupSetExpressionRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAreAllSubjectsAtCurrentVersion = new global::System.Data.DataColumn("AreAllSubjectsAtCurrentVersion", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAreAllSubjectsAtCurrentVersion);
                this.columnExecutableExpression = new global::System.Data.DataColumn("ExecutableExpression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableExpression);
                this.columnExecutableUserDefinedFunctions = new global::System.Data.DataColumn("ExecutableUserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExecutableUserDefinedFunctions);
                this.columnExpression = new global::System.Data.DataColumn("Expression", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnExpression);
                this.columnHasAssignments = new global::System.Data.DataColumn("HasAssignments", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasAssignments);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnUserDefinedFunctions = new global::System.Data.DataColumn("UserDefinedFunctions", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserDefinedFunctions);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            public VariableGroupSetExpressionRow NewVariableGroupSetExpressionRow() {
                return ((VariableGroupSetExpressionRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupSetExpressionRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupSetExpressionRow);
            }
        }
        
        public partial class VariableGroupSetExpressionRow : global::System.Data.DataRow {
            
            private VariableGroupSetExpressionDataTable tableVariableGroupSetExpression;
            
            internal VariableGroupSetExpressionRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupSetExpression = ((VariableGroupSetExpressionDataTable)(this.Table));
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpression.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableGroupSetExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpression.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpression.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'VariableGroupSetExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpression.CustomerIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpression.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'VariableGroupSetExpression\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpression.ProjectIdColumn] = value;
                }
            }
            
            public bool IsExecutableExpressionNull() {
                return this.IsNull(this.tableVariableGroupSetExpression.ExecutableExpressionColumn);
            }
        }
        
        public partial class VariableGroupSetExpressionAliasDataTable : global::System.Data.TypedTableBase<VariableGroupSetExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnIsExternal;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnIsAliasUpdate;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnAliasId;
            
            public VariableGroupSetExpressionAliasDataTable() {
                this.TableName = "VariableGroupSetExpressionAlias";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IsExternalColumn {
                get {
                    return this.columnIsExternal;
                }
            }
            
            public global::System.Data.DataColumn IsIntermediateVariableColumn {
                get {
                    return this.columnIsIntermediateVariable;
                }
            }
            
            public global::System.Data.DataColumn VariableAliasColumn {
                get {
                    return this.columnVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn CurrentVariableAliasColumn {
                get {
                    return this.columnCurrentVariableAlias;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn IsAliasUpdateColumn {
                get {
                    return this.columnIsAliasUpdate;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SystemVariableIdColumn {
                get {
                    return this.columnSystemVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public void AddVariableGroupSetExpressionAliasRow(VariableGroupSetExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnIsExternal = new global::System.Data.DataColumn("IsExternal", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExternal);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnIsAliasUpdate = new global::System.Data.DataColumn("IsAliasUpdate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAliasUpdate);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnAliasId = new global::System.Data.DataColumn("AliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasId);
            }
            
            public VariableGroupSetExpressionAliasRow NewVariableGroupSetExpressionAliasRow() {
                return ((VariableGroupSetExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableGroupSetExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableGroupSetExpressionAliasRow);
            }
        }
        
        public partial class VariableGroupSetExpressionAliasRow : global::System.Data.DataRow {
            
            private VariableGroupSetExpressionAliasDataTable tableVariableGroupSetExpressionAlias;
            
            internal VariableGroupSetExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableGroupSetExpressionAlias = ((VariableGroupSetExpressionAliasDataTable)(this.Table));
            }
            
            public bool IsExternal {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupSetExpressionAlias.IsExternalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExternal\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.IsExternalColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupSetExpressionAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupSetExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableVariableGroupSetExpressionAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.CustomerIdColumn] = value;
                }
            }
            
            public bool IsAliasUpdate {
                get {
                    try {
                        return ((bool)(this[this.tableVariableGroupSetExpressionAlias.IsAliasUpdateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsAliasUpdate\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.IsAliasUpdateColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.ProjectIdColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableVariableGroupSetExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'VariableGroupSetExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableGroupSetExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public bool IsCurrentVariableAliasNull() {
                return this.IsNull(this.tableVariableGroupSetExpressionAlias.CurrentVariableAliasColumn);
            }
        }
    }
}

#pragma warning restore 1591
