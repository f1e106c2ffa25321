#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class MedicationDataSet : global::System.Data.DataSet {
        
        private MedicationDataTable tableMedication;
        
        private MedicationClassDataTable tableMedicationClass;
        
        private MedicationClassMedicationDataTable tableMedicationClassMedication;
        
        public MedicationDataSet() {
            this.InitClass();
        }
        
        public MedicationDataTable Medication {
            get {
                return this.tableMedication;
            }
        }
        
        public MedicationClassDataTable MedicationClass {
            get {
                return this.tableMedicationClass;
            }
        }
        
        public MedicationClassMedicationDataTable MedicationClassMedication {
            get {
                return this.tableMedicationClassMedication;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "MedicationDataSet";
            this.tableMedication = new MedicationDataTable();
            base.Tables.Add(this.tableMedication);
            this.tableMedicationClass = new MedicationClassDataTable();
            base.Tables.Add(this.tableMedicationClass);
            this.tableMedicationClassMedication = new MedicationClassMedicationDataTable();
            base.Tables.Add(this.tableMedicationClassMedication);
        }
        
        public partial class MedicationDataTable : global::System.Data.TypedTableBase<MedicationRow> {
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnTradeName;
            
            private global::System.Data.DataColumn columnGenericName;
            
            private global::System.Data.DataColumn columnDataExportName;
            
            private global::System.Data.DataColumn columnUnitOfMeasure;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnHasData;
            
            private global::System.Data.DataColumn columnIsSelected;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public MedicationDataTable() {
                this.TableName = "Medication";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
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
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn HasDataColumn {
                get {
                    return this.columnHasData;
                }
            }
            
            public global::System.Data.DataColumn IsSelectedColumn {
                get {
                    return this.columnIsSelected;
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
            
            public MedicationRow this[int index] {
                get {
                    return ((MedicationRow)(this.Rows[index]));
                }
            }
            
            public void AddMedicationRow(MedicationRow row) {
                this.Rows.Add(row);
            }
            
            public MedicationRow FindByMedicationId(int MedicationId) {
                return ((MedicationRow)(this.Rows.Find(new object[] {
                            MedicationId})));
            }
            
            private void InitClass() {
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnTradeName = new global::System.Data.DataColumn("TradeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTradeName);
                this.columnGenericName = new global::System.Data.DataColumn("GenericName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGenericName);
                this.columnDataExportName = new global::System.Data.DataColumn("DataExportName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataExportName);
                this.columnUnitOfMeasure = new global::System.Data.DataColumn("UnitOfMeasure", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitOfMeasure);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnHasData = new global::System.Data.DataColumn("HasData", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasData);
                this.columnIsSelected = new global::System.Data.DataColumn("IsSelected", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSelected);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("MedicationKey1", new global::System.Data.DataColumn[] {
                                this.columnMedicationId}, true));
                this.columnMedicationId.AutoIncrement = true;
                this.columnMedicationId.AutoIncrementSeed = -1;
                this.columnMedicationId.AutoIncrementStep = -1;
                this.columnMedicationId.Unique = true;
            }
            
            public MedicationRow NewMedicationRow() {
                return ((MedicationRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MedicationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MedicationRow);
            }
        }
        
        public partial class MedicationClassDataTable : global::System.Data.TypedTableBase<MedicationClassRow> {
            
            private global::System.Data.DataColumn columnMedicationClassId;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnMedicationClassName;
            
            private global::System.Data.DataColumn columnDescription;
            
            private global::System.Data.DataColumn columnIsSelected;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public MedicationClassDataTable() {
                this.TableName = "MedicationClass";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn MedicationClassIdColumn {
                get {
                    return this.columnMedicationClassId;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn MedicationClassNameColumn {
                get {
                    return this.columnMedicationClassName;
                }
            }
            
            public global::System.Data.DataColumn DescriptionColumn {
                get {
                    return this.columnDescription;
                }
            }
            
            public global::System.Data.DataColumn IsSelectedColumn {
                get {
                    return this.columnIsSelected;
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
            
            public MedicationClassRow this[int index] {
                get {
                    return ((MedicationClassRow)(this.Rows[index]));
                }
            }
            
            public void AddMedicationClassRow(MedicationClassRow row) {
                this.Rows.Add(row);
            }
            
            public MedicationClassRow FindByMedicationClassId(int MedicationClassId) {
                return ((MedicationClassRow)(this.Rows.Find(new object[] {
                            MedicationClassId})));
            }
            
            private void InitClass() {
                this.columnMedicationClassId = new global::System.Data.DataColumn("MedicationClassId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationClassId);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnMedicationClassName = new global::System.Data.DataColumn("MedicationClassName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationClassName);
                this.columnDescription = new global::System.Data.DataColumn("Description", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDescription);
                this.columnIsSelected = new global::System.Data.DataColumn("IsSelected", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSelected);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("MedicationClassKey1", new global::System.Data.DataColumn[] {
                                this.columnMedicationClassId}, true));
                this.columnMedicationClassId.AutoIncrement = true;
                this.columnMedicationClassId.AutoIncrementSeed = -1;
                this.columnMedicationClassId.AutoIncrementStep = -1;
                this.columnMedicationClassId.Unique = true;
            }
            
            public MedicationClassRow NewMedicationClassRow() {
                return ((MedicationClassRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MedicationClassRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MedicationClassRow);
            }
        }
        
        public partial class MedicationClassMedicationDataTable : global::System.Data.TypedTableBase<MedicationClassMedicationRow> {
            
            private global::System.Data.DataColumn columnMedicationClassId;
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public MedicationClassMedicationDataTable() {
                this.TableName = "MedicationClassMedication";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn MedicationClassIdColumn {
                get {
                    return this.columnMedicationClassId;
                }
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public void AddMedicationClassMedicationRow(MedicationClassMedicationRow row) {
                this.Rows.Add(row);
            }
            
            public MedicationClassMedicationRow FindByMedicationClassIdMedicationId(int MedicationClassId, int MedicationId) {
                return ((MedicationClassMedicationRow)(this.Rows.Find(new object[] {
                            MedicationClassId,
                            MedicationId})));
            }
            
            private void InitClass() {
                this.columnMedicationClassId = new global::System.Data.DataColumn("MedicationClassId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationClassId);
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("MedicationClassMedicationKey1", new global::System.Data.DataColumn[] {
                                this.columnMedicationClassId,
                                this.columnMedicationId}, true));
            }
            
            public MedicationClassMedicationRow NewMedicationClassMedicationRow() {
                return ((MedicationClassMedicationRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new MedicationClassMedicationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(MedicationClassMedicationRow);
            }
        }
        
        public partial class MedicationRow : global::System.Data.DataRow {
            
            private MedicationDataTable tableMedication;
            
            internal MedicationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMedication = ((MedicationDataTable)(this.Table));
            }
            
            public int MedicationId {
                get {
                    try {
                        return ((int)(this[this.tableMedication.MedicationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationId\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.MedicationIdColumn] = value;
                }
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableMedication.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.CustomerIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableMedication.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.ProjectIdColumn] = value;
                }
            }
            
            public string TradeName {
                get {
                    try {
                        return ((string)(this[this.tableMedication.TradeNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TradeName\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.TradeNameColumn] = value;
                }
            }
            
            public string GenericName {
                get {
                    try {
                        return ((string)(this[this.tableMedication.GenericNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'GenericName\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.GenericNameColumn] = value;
                }
            }
            
            public string DataExportName {
                get {
                    try {
                        return ((string)(this[this.tableMedication.DataExportNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataExportName\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.DataExportNameColumn] = value;
                }
            }
            
            public string UnitOfMeasure {
                get {
                    try {
                        return ((string)(this[this.tableMedication.UnitOfMeasureColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UnitOfMeasure\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.UnitOfMeasureColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableMedication.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.DescriptionColumn] = value;
                }
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableMedication.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.DisplayNameColumn] = value;
                }
            }
            
            public bool HasData {
                get {
                    try {
                        return ((bool)(this[this.tableMedication.HasDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasData\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.HasDataColumn] = value;
                }
            }
            
            public bool IsSelected {
                get {
                    try {
                        return ((bool)(this[this.tableMedication.IsSelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsSelected\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.IsSelectedColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableMedication.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Medication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedication.LastUpdateUserIdColumn] = value;
                }
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableMedication.DescriptionColumn);
            }
        }
        
        public partial class MedicationClassRow : global::System.Data.DataRow {
            
            private MedicationClassDataTable tableMedicationClass;
            
            internal MedicationClassRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMedicationClass = ((MedicationClassDataTable)(this.Table));
            }
            
            public int MedicationClassId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationClass.MedicationClassIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationClassId\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.MedicationClassIdColumn] = value;
                }
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationClass.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.CustomerIdColumn] = value;
                }
            }
            
            public string MedicationClassName {
                get {
                    try {
                        return ((string)(this[this.tableMedicationClass.MedicationClassNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationClassName\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.MedicationClassNameColumn] = value;
                }
            }
            
            public string Description {
                get {
                    try {
                        return ((string)(this[this.tableMedicationClass.DescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Description\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.DescriptionColumn] = value;
                }
            }
            
            public bool IsSelected {
                get {
                    try {
                        return ((bool)(this[this.tableMedicationClass.IsSelectedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsSelected\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.IsSelectedColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationClass.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'MedicationClass\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClass.LastUpdateUserIdColumn] = value;
                }
            }
            
            public bool IsDescriptionNull() {
                return this.IsNull(this.tableMedicationClass.DescriptionColumn);
            }
        }
        
        public partial class MedicationClassMedicationRow : global::System.Data.DataRow {
            
            private MedicationClassMedicationDataTable tableMedicationClassMedication;
            
            internal MedicationClassMedicationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableMedicationClassMedication = ((MedicationClassMedicationDataTable)(this.Table));
            }
            
            public int MedicationClassId {
                get {
                    return ((int)(this[this.tableMedicationClassMedication.MedicationClassIdColumn]));
                }
                set {
                    this[this.tableMedicationClassMedication.MedicationClassIdColumn] = value;
                }
            }
            
            public int MedicationId {
                get {
                    return ((int)(this[this.tableMedicationClassMedication.MedicationIdColumn]));
                }
                set {
                    this[this.tableMedicationClassMedication.MedicationIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableMedicationClassMedication.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'MedicationClassMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableMedicationClassMedication.LastUpdateUserIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
