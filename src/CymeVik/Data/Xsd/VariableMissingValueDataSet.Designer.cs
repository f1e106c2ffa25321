#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableMissingValueDataSet : global::System.Data.DataSet {
        
        private VariableMissingValueDataTable tableVariableMissingValue;
        
        public VariableMissingValueDataSet() {
            this.InitClass();
        }
        
        public VariableMissingValueDataTable VariableMissingValue {
            get {
                return this.tableVariableMissingValue;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            VariableMissingValueDataSet cln = ((VariableMissingValueDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableVariableMissingValue = ((VariableMissingValueDataTable)(base.Tables["VariableMissingValue"]));
            if ((this.tableVariableMissingValue != null)) {
                this.tableVariableMissingValue.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariableMissingValueDataSet";
            this.tableVariableMissingValue = new VariableMissingValueDataTable();
            base.Tables.Add(this.tableVariableMissingValue);
        }
        
        public partial class VariableMissingValueDataTable : global::System.Data.TypedTableBase<VariableMissingValueRow> {
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnMissingValueBegin;
            
            private global::System.Data.DataColumn columnMissingValueEnd;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnVariableMissingValueId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariableMissingValueDataTable() {
                this.TableName = "VariableMissingValue";
                this.InitClass();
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
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn MissingValueBeginColumn {
                get {
                    return this.columnMissingValueBegin;
                }
            }
            
            public global::System.Data.DataColumn MissingValueEndColumn {
                get {
                    return this.columnMissingValueEnd;
                }
            }
            
            public global::System.Data.DataColumn VariableIdentityColumn {
                get {
                    return this.columnVariableIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariableMissingValueIdColumn {
                get {
                    return this.columnVariableMissingValueId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddVariableMissingValueRow(VariableMissingValueRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                VariableMissingValueDataTable cln = ((VariableMissingValueDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnGlobalId = base.Columns["GlobalId"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnMissingValueBegin = base.Columns["MissingValueBegin"];
                this.columnMissingValueEnd = base.Columns["MissingValueEnd"];
                this.columnVariableIdentity = base.Columns["VariableIdentity"];
                this.columnVariableMissingValueId = base.Columns["VariableMissingValueId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnMissingValueBegin = new global::System.Data.DataColumn("MissingValueBegin", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueBegin);
                this.columnMissingValueEnd = new global::System.Data.DataColumn("MissingValueEnd", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMissingValueEnd);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnVariableMissingValueId = new global::System.Data.DataColumn("VariableMissingValueId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableMissingValueId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnVariableMissingValueId.AutoIncrement = true;
                this.columnVariableMissingValueId.AutoIncrementSeed = -1;
                this.columnVariableMissingValueId.AutoIncrementStep = -1;
            }
            
            public VariableMissingValueRow NewVariableMissingValueRow() {
                return ((VariableMissingValueRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableMissingValueRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableMissingValueRow);
            }
        }
        
        public partial class VariableMissingValueRow : global::System.Data.DataRow {
            
            private VariableMissingValueDataTable tableVariableMissingValue;
            
            internal VariableMissingValueRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableMissingValue = ((VariableMissingValueDataTable)(this.Table));
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableVariableMissingValue.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.DisplayNameColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariableMissingValue.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.LastUpdateUserIdColumn] = value;
                }
            }
            
            public double MissingValueBegin {
                get {
                    try {
                        return ((double)(this[this.tableVariableMissingValue.MissingValueBeginColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MissingValueBegin\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.MissingValueBeginColumn] = value;
                }
            }
            
            public double MissingValueEnd {
                get {
                    try {
                        return ((double)(this[this.tableVariableMissingValue.MissingValueEndColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MissingValueEnd\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.MissingValueEndColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariableMissingValue.VariableIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableIdentity\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.VariableIdentityColumn] = value;
                }
            }
            
            public int VariableMissingValueId {
                get {
                    try {
                        return ((int)(this[this.tableVariableMissingValue.VariableMissingValueIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableMissingValueId\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.VariableMissingValueIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableVariableMissingValue.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'VariableMissingValue\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableMissingValue.LastUpdateDateColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
