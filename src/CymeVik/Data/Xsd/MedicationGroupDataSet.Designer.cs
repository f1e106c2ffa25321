#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class MedicationGroupDataSet : global::System.Data.DataSet {
        
        private MedicationGroupDataTable tableMedicationGroup;
        
        private MedicationGroupMedicationDataTable tableMedicationGroupMedication;
        
        public MedicationGroupDataSet() {
            this.InitClass();
        }
        
        public MedicationGroupDataTable MedicationGroup {
            get {
                return this.tableMedicationGroup;
            }
        }
        
        public MedicationGroupMedicationDataTable MedicationGroupMedication {
            get {
                return this.tableMedicationGroupMedication;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "MedicationGroupDataSet";
            this.tableMedicationGroup = new MedicationGroupDataTable();
            base.Tables.Add(this.tableMedicationGroup);
            this.tableMedicationGroupMedication = new MedicationGroupMedicationDataTable();
            base.Tables.Add(this.tableMedicationGroupMedication);
        }
        
        public partial class MedicationGroupDataTable : global::System.Data.TypedTableBase<MedicationGroupRow> {
            
            private global::System.Data.DataColumn columnMedicationGroupId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnMedicationGroupName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnUnitOfMeasure;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public MedicationGroupDataTable() {
                this.TableName = "MedicationGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn MedicationGroupIdColumn {
                get {
                    return this.columnMedicationGroupId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn MedicationGroupNameColumn {
                get {
                    return this.columnMedicationGroupName;
                }
            }
            
            public global::System.Data.DataColumn DataExportNameColumn {
                get {
                    return this.columnDataExportName;
                }
            }
            
            public global::System.Data.DataColumn UnitOfMeasureColumn {
                get {
                    return this.columnUnitOfMeasure;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public MedicationGroupRow this[int index] {
                get {
                    return ((MedicationGroupRow)(this.Rows[index]));
                }
            }
            
            public void AddMedicationGroupRow(MedicationGroupRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnMedicationGroupId = new global::System.Data.DataColumn("MedicationGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationGroupId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnMedicationGroupName = new global::System.Data.DataColumn("MedicationGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationGroupName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnUnitOfMeasure = new global::System.Data.DataColumn("UnitOfMeasure", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitOfMeasure);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnMedicationGroupId.AutoIncrement = true;
                this.columnMedicationGroupId.AutoIncrementSeed = -1;
                this.columnMedicationGroupId.AutoIncrementStep = -1;
            }
            
            public MedicationGroupRow NewMedicationGroupRow() {
                return ((MedicationGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MedicationGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MedicationGroupRow);
            }
        }
        
        public partial class MedicationGroupMedicationDataTable : global::System.Data.TypedTableBase<MedicationGroupMedicationRow> {
            
            private global::System.Data.DataColumn columnMedicationGroupId;
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnTradeName;
            
            private global::System.Data.DataColumn columnGenericName;
            
            private global::System.Data.DataColumn columnMultiplier;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public MedicationGroupMedicationDataTable() {
                this.TableName = "MedicationGroupMedication";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn MedicationGroupIdColumn {
                get {
                    return this.columnMedicationGroupId;
                }
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
                }
            }
            
            public global::System.Data.DataColumn TradeNameColumn {
                get {
                    return this.columnTradeName;
                }
            }
            
            public global::System.Data.DataColumn GenericNameColumn {
                get {
                    return this.columnGenericName;
                }
            }
            
            public global::System.Data.DataColumn MultiplierColumn {
                get {
                    return this.columnMultiplier;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public void AddMedicationGroupMedicationRow(MedicationGroupMedicationRow row) {
                this.Rows.Add(row);
            }
            
            public MedicationGroupMedicationRow FindByMedicationGroupIdMedicationId(int MedicationGroupId, int MedicationId) {
                return ((MedicationGroupMedicationRow)(this.Rows.Find(new object[] {
                            MedicationGroupId,
                            MedicationId})));
            }
            
            private void InitClass() {
                this.columnMedicationGroupId = new global::System.Data.DataColumn("MedicationGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationGroupId);
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnTradeName = new global::System.Data.DataColumn("TradeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTradeName);
                this.columnGenericName = new global::System.Data.DataColumn("GenericName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGenericName);
                this.columnMultiplier = new global::System.Data.DataColumn("Multiplier", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMultiplier);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("MedicationGroupMedicationKey1", new global::System.Data.DataColumn[] {
                                this.columnMedicationGroupId,
                                this.columnMedicationId}, true));
            }
            
            public MedicationGroupMedicationRow NewMedicationGroupMedicationRow() {
                return ((MedicationGroupMedicationRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MedicationGroupMedicationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MedicationGroupMedicationRow);
            }
        }
        
        public partial class MedicationGroupRow : global::System.Data.DataRow {
            
            private MedicationGroupDataTable tableMedicationGroup;
            
            internal MedicationGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMedicationGroup = ((MedicationGroupDataTable)(this.Table));
            }
            
            public int MedicationGroupId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationGroup.MedicationGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationGroupId\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.MedicationGroupIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationGroup.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.ProjectIdColumn] = value;
                }
            }
            
            public string MedicationGroupName {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroup.MedicationGroupNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationGroupName\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.MedicationGroupNameColumn] = value;
                }
            }
            
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroup.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.DataExportNameColumn] = value;
                }
            }
            
            public string UnitOfMeasure {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroup.UnitOfMeasureColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitOfMeasure\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.UnitOfMeasureColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroup.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.DescriptionColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationGroup.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'MedicationGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroup.LastUpdateUserIdColumn] = value;
                }
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableMedicationGroup.DescriptionColumn);
            }
        }
        
        public partial class MedicationGroupMedicationRow : global::System.Data.DataRow {
            
            private MedicationGroupMedicationDataTable tableMedicationGroupMedication;
            
            internal MedicationGroupMedicationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMedicationGroupMedication = ((MedicationGroupMedicationDataTable)(this.Table));
            }
            
            public int MedicationGroupId {
                get {
                    return ((int)(this[this.tableMedicationGroupMedication.MedicationGroupIdColumn]));
                }
                set {
                    this[this.tableMedicationGroupMedication.MedicationGroupIdColumn] = value;
                }
            }
            
            public int MedicationId {
                get {
                    return ((int)(this[this.tableMedicationGroupMedication.MedicationIdColumn]));
                }
                set {
                    this[this.tableMedicationGroupMedication.MedicationIdColumn] = value;
                }
            }
            
            public string TradeName {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroupMedication.TradeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TradeName\' in table \'MedicationGroupMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroupMedication.TradeNameColumn] = value;
                }
            }
            
            public string GenericName {
                get {
                    try {
                        return ((string)(this[this.tableMedicationGroupMedication.GenericNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GenericName\' in table \'MedicationGroupMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroupMedication.GenericNameColumn] = value;
                }
            }
            
            public double Multiplier {
                get {
                    try {
                        return ((double)(this[this.tableMedicationGroupMedication.MultiplierColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Multiplier\' in table \'MedicationGroupMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroupMedication.MultiplierColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationGroupMedication.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'MedicationGroupMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationGroupMedication.LastUpdateUserIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
