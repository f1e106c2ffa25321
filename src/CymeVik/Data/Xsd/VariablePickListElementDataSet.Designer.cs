#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariablePickListElementDataSet : global::System.Data.DataSet {
        
        private VariablePickListElementDataTable tableVariablePickListElement;
        
        public VariablePickListElementDataSet() {
            this.InitClass();
        }
        
        public VariablePickListElementDataTable VariablePickListElement {
            get {
                return this.tableVariablePickListElement;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            VariablePickListElementDataSet cln = ((VariablePickListElementDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableVariablePickListElement = ((VariablePickListElementDataTable)(base.Tables["VariablePickListElement"]));
            if ((this.tableVariablePickListElement != null)) {
                this.tableVariablePickListElement.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariablePickListElementDataSet";
            this.tableVariablePickListElement = new VariablePickListElementDataTable();
            base.Tables.Add(this.tableVariablePickListElement);
        }
        
        public partial class VariablePickListElementDataTable : global::System.Data.TypedTableBase<VariablePickListElementRow> {
            
            private global::System.Data.DataColumn columnCurrentVariablePickListElementGlobalId;
            
            private global::System.Data.DataColumn columnDataEntryOverride;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnIsMissingValue;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnRevision;
            
            private global::System.Data.DataColumn columnVariableIdentity;
            
            private global::System.Data.DataColumn columnVariablePickListElementId;
            
            private global::System.Data.DataColumn columnVariablePickListElementIdentity;
            
            private global::System.Data.DataColumn columnVariablePickListElementValue;
            
            private global::System.Data.DataColumn columnIsMissingValueText;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public VariablePickListElementDataTable() {
                this.TableName = "VariablePickListElement";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CurrentVariablePickListElementGlobalIdColumn {
                get {
                    return this.columnCurrentVariablePickListElementGlobalId;
                }
            }
            
            public global::System.Data.DataColumn DataEntryOverrideColumn {
                get {
                    return this.columnDataEntryOverride;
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
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn IsMissingValueColumn {
                get {
                    return this.columnIsMissingValue;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn RevisionColumn {
                get {
                    return this.columnRevision;
                }
            }
            
            public global::System.Data.DataColumn VariableIdentityColumn {
                get {
                    return this.columnVariableIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementIdColumn {
                get {
                    return this.columnVariablePickListElementId;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementIdentityColumn {
                get {
                    return this.columnVariablePickListElementIdentity;
                }
            }
            
            public global::System.Data.DataColumn VariablePickListElementValueColumn {
                get {
                    return this.columnVariablePickListElementValue;
                }
            }
            
            public global::System.Data.DataColumn IsMissingValueTextColumn {
                get {
                    return this.columnIsMissingValueText;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public void AddVariablePickListElementRow(VariablePickListElementRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                VariablePickListElementDataTable cln = ((VariablePickListElementDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnCurrentVariablePickListElementGlobalId = base.Columns["CurrentVariablePickListElementGlobalId"];
                this.columnDataEntryOverride = base.Columns["DataEntryOverride"];
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnDisplayOrder = base.Columns["DisplayOrder"];
                this.columnGlobalId = base.Columns["GlobalId"];
                this.columnIsMissingValue = base.Columns["IsMissingValue"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnRevision = base.Columns["Revision"];
                this.columnVariableIdentity = base.Columns["VariableIdentity"];
                this.columnVariablePickListElementId = base.Columns["VariablePickListElementId"];
                this.columnVariablePickListElementIdentity = base.Columns["VariablePickListElementIdentity"];
                this.columnVariablePickListElementValue = base.Columns["VariablePickListElementValue"];
                this.columnIsMissingValueText = base.Columns["IsMissingValueText"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnCurrentVariablePickListElementGlobalId = new global::System.Data.DataColumn("CurrentVariablePickListElementGlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariablePickListElementGlobalId);
                this.columnDataEntryOverride = new global::System.Data.DataColumn("DataEntryOverride", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataEntryOverride);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnIsMissingValue = new global::System.Data.DataColumn("IsMissingValue", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMissingValue);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnRevision = new global::System.Data.DataColumn("Revision", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRevision);
                this.columnVariableIdentity = new global::System.Data.DataColumn("VariableIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableIdentity);
                this.columnVariablePickListElementId = new global::System.Data.DataColumn("VariablePickListElementId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementId);
                this.columnVariablePickListElementIdentity = new global::System.Data.DataColumn("VariablePickListElementIdentity", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementIdentity);
                this.columnVariablePickListElementValue = new global::System.Data.DataColumn("VariablePickListElementValue", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariablePickListElementValue);
                this.columnIsMissingValueText = new global::System.Data.DataColumn("IsMissingValueText", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsMissingValueText);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnVariablePickListElementIdentity.AutoIncrement = true;
                this.columnVariablePickListElementIdentity.AutoIncrementSeed = -1;
                this.columnVariablePickListElementIdentity.AutoIncrementStep = -1;
            }
            
            public VariablePickListElementRow NewVariablePickListElementRow() {
                return ((VariablePickListElementRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariablePickListElementRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariablePickListElementRow);
            }
        }
        
        public partial class VariablePickListElementRow : global::System.Data.DataRow {
            
            private VariablePickListElementDataTable tableVariablePickListElement;
            
            internal VariablePickListElementRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariablePickListElement = ((VariablePickListElementDataTable)(this.Table));
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableVariablePickListElement.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.DisplayNameColumn] = value;
                }
            }
            
            public int DisplayOrder {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.DisplayOrderColumn] = value;
                }
            }
            
            public bool IsMissingValue {
                get {
                    try {
                        return ((bool)(this[this.tableVariablePickListElement.IsMissingValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMissingValue\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.IsMissingValueColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int Revision {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.RevisionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Revision\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.RevisionColumn] = value;
                }
            }
            
            public int VariableIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.VariableIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableIdentity\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.VariableIdentityColumn] = value;
                }
            }
            
            public int VariablePickListElementId {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.VariablePickListElementIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementId\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.VariablePickListElementIdColumn] = value;
                }
            }
            
            public int VariablePickListElementIdentity {
                get {
                    try {
                        return ((int)(this[this.tableVariablePickListElement.VariablePickListElementIdentityColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementIdentity\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.VariablePickListElementIdentityColumn] = value;
                }
            }
            
            public double VariablePickListElementValue {
                get {
                    try {
                        return ((double)(this[this.tableVariablePickListElement.VariablePickListElementValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariablePickListElementValue\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.VariablePickListElementValueColumn] = value;
                }
            }
            
            public string IsMissingValueText {
                get {
                    try {
                        return ((string)(this[this.tableVariablePickListElement.IsMissingValueTextColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsMissingValueText\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.IsMissingValueTextColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableVariablePickListElement.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'VariablePickListElement\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariablePickListElement.LastUpdateDateColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
