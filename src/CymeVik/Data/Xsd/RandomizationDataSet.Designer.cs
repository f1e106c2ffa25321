#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class RandomizationDataSet : global::System.Data.DataSet {
        
        private PrognosticFactorDataTable tablePrognosticFactor;
        
        private RandomizationDataTable tableRandomization;
        
        private StratificationFactorDataTable tableStratificationFactor;
        
        private TreatmentGroupDataTable tableTreatmentGroup;
        
        public RandomizationDataSet() {
            this.InitClass();
        }
        
        public PrognosticFactorDataTable PrognosticFactor {
            get {
                return this.tablePrognosticFactor;
            }
        }
        
        public RandomizationDataTable Randomization {
            get {
                return this.tableRandomization;
            }
        }
        
        public StratificationFactorDataTable StratificationFactor {
            get {
                return this.tableStratificationFactor;
            }
        }
        
        public TreatmentGroupDataTable TreatmentGroup {
            get {
                return this.tableTreatmentGroup;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            RandomizationDataSet cln = ((RandomizationDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tablePrognosticFactor = ((PrognosticFactorDataTable)(base.Tables["PrognosticFactor"]));
            if ((this.tablePrognosticFactor != null)) {
                this.tablePrognosticFactor.InitVars();
            }
            this.tableRandomization = ((RandomizationDataTable)(base.Tables["Randomization"]));
            if ((this.tableRandomization != null)) {
                this.tableRandomization.InitVars();
            }
            this.tableStratificationFactor = ((StratificationFactorDataTable)(base.Tables["StratificationFactor"]));
            if ((this.tableStratificationFactor != null)) {
                this.tableStratificationFactor.InitVars();
            }
            this.tableTreatmentGroup = ((TreatmentGroupDataTable)(base.Tables["TreatmentGroup"]));
            if ((this.tableTreatmentGroup != null)) {
                this.tableTreatmentGroup.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "RandomizationDataSet";
            this.tablePrognosticFactor = new PrognosticFactorDataTable();
            base.Tables.Add(this.tablePrognosticFactor);
            this.tableRandomization = new RandomizationDataTable();
            base.Tables.Add(this.tableRandomization);
            this.tableStratificationFactor = new StratificationFactorDataTable();
            base.Tables.Add(this.tableStratificationFactor);
            this.tableTreatmentGroup = new TreatmentGroupDataTable();
            base.Tables.Add(this.tableTreatmentGroup);
        }
        
        public partial class PrognosticFactorDataTable : global::System.Data.TypedTableBase<PrognosticFactorRow> {
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public PrognosticFactorDataTable() {
                this.TableName = "PrognosticFactor";
                this.InitClass();
            }
            
            public override global::System.Data.DataTable Clone() {
                PrognosticFactorDataTable cln = ((PrognosticFactorDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnCategoryId = base.Columns["CategoryId"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new PrognosticFactorRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(PrognosticFactorRow);
            }
        }
        
        public partial class PrognosticFactorRow : global::System.Data.DataRow {
            
            private PrognosticFactorDataTable tablePrognosticFactor;
            
            internal PrognosticFactorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tablePrognosticFactor = ((PrognosticFactorDataTable)(this.Table));
            }
        }
        
        public partial class RandomizationDataTable : global::System.Data.TypedTableBase<RandomizationRow> {
            
            private global::System.Data.DataColumn columnBlindingMethodId;
            
            private global::System.Data.DataColumn columnBlockSizeList;
            
            private global::System.Data.DataColumn columnIsSiteSpecific;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnRandomizationCount;
            
            private global::System.Data.DataColumn columnRandomizationIdTemplate;
            
            private global::System.Data.DataColumn columnRandomizationMethodId;
            
            private global::System.Data.DataColumn columnRandomizationSeed;
            
            private global::System.Data.DataColumn columnRandomizationSequence;
            
            private global::System.Data.DataColumn columnTemplatePrefixList;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public RandomizationDataTable() {
                this.TableName = "Randomization";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn BlindingMethodIdColumn {
                get {
                    return this.columnBlindingMethodId;
                }
            }
            
            public global::System.Data.DataColumn BlockSizeListColumn {
                get {
                    return this.columnBlockSizeList;
                }
            }
            
            public global::System.Data.DataColumn IsSiteSpecificColumn {
                get {
                    return this.columnIsSiteSpecific;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn RandomizationCountColumn {
                get {
                    return this.columnRandomizationCount;
                }
            }
            
            public global::System.Data.DataColumn RandomizationIdTemplateColumn {
                get {
                    return this.columnRandomizationIdTemplate;
                }
            }
            
            public global::System.Data.DataColumn RandomizationMethodIdColumn {
                get {
                    return this.columnRandomizationMethodId;
                }
            }
            
            public global::System.Data.DataColumn RandomizationSeedColumn {
                get {
                    return this.columnRandomizationSeed;
                }
            }
            
            public global::System.Data.DataColumn RandomizationSequenceColumn {
                get {
                    return this.columnRandomizationSequence;
                }
            }
            
            public global::System.Data.DataColumn TemplatePrefixListColumn {
                get {
                    return this.columnTemplatePrefixList;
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
            
            public RandomizationRow this[int index] {
                get {
                    return ((RandomizationRow)(this.Rows[index]));
                }
            }
            
            public void AddRandomizationRow(RandomizationRow row) {
                this.Rows.Add(row);
            }
            
            public override global::System.Data.DataTable Clone() {
                RandomizationDataTable cln = ((RandomizationDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnBlindingMethodId = base.Columns["BlindingMethodId"];
                this.columnBlockSizeList = base.Columns["BlockSizeList"];
                this.columnIsSiteSpecific = base.Columns["IsSiteSpecific"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnRandomizationCount = base.Columns["RandomizationCount"];
                this.columnRandomizationIdTemplate = base.Columns["RandomizationIdTemplate"];
                this.columnRandomizationMethodId = base.Columns["RandomizationMethodId"];
                this.columnRandomizationSeed = base.Columns["RandomizationSeed"];
                this.columnRandomizationSequence = base.Columns["RandomizationSequence"];
                this.columnTemplatePrefixList = base.Columns["TemplatePrefixList"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnBlindingMethodId = new global::System.Data.DataColumn("BlindingMethodId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlindingMethodId);
                this.columnBlockSizeList = new global::System.Data.DataColumn("BlockSizeList", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBlockSizeList);
                this.columnIsSiteSpecific = new global::System.Data.DataColumn("IsSiteSpecific", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSiteSpecific);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnRandomizationCount = new global::System.Data.DataColumn("RandomizationCount", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationCount);
                this.columnRandomizationIdTemplate = new global::System.Data.DataColumn("RandomizationIdTemplate", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationIdTemplate);
                this.columnRandomizationMethodId = new global::System.Data.DataColumn("RandomizationMethodId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationMethodId);
                this.columnRandomizationSeed = new global::System.Data.DataColumn("RandomizationSeed", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationSeed);
                this.columnRandomizationSequence = new global::System.Data.DataColumn("RandomizationSequence", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRandomizationSequence);
                this.columnTemplatePrefixList = new global::System.Data.DataColumn("TemplatePrefixList", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTemplatePrefixList);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            public RandomizationRow NewRandomizationRow() {
                return ((RandomizationRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new RandomizationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(RandomizationRow);
            }
        }
        
        public partial class RandomizationRow : global::System.Data.DataRow {
            
            private RandomizationDataTable tableRandomization;
            
            internal RandomizationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableRandomization = ((RandomizationDataTable)(this.Table));
            }
            
            public int BlindingMethodId {
                get {
                    try {
                        return ((int)(this[this.tableRandomization.BlindingMethodIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BlindingMethodId\' in table \'Randomization\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRandomization.BlindingMethodIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableRandomization.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Randomization\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRandomization.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableRandomization.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Randomization\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRandomization.ProjectIdColumn] = value;
                }
            }
            
            public int RandomizationMethodId {
                get {
                    try {
                        return ((int)(this[this.tableRandomization.RandomizationMethodIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RandomizationMethodId\' in table \'Randomization\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRandomization.RandomizationMethodIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableRandomization.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'Randomization\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableRandomization.LastUpdateDateColumn] = value;
                }
            }
        }
        
        public partial class StratificationFactorDataTable : global::System.Data.TypedTableBase<StratificationFactorRow> {
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnVariableName;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public StratificationFactorDataTable() {
                this.TableName = "StratificationFactor";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CategoryIdColumn {
                get {
                    return this.columnCategoryId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn VariableNameColumn {
                get {
                    return this.columnVariableName;
                }
            }
            
            public void AddStratificationFactorRow(StratificationFactorRow row) {
                this.Rows.Add(row);
            }
            
            public StratificationFactorRow FindByVariableId(int VariableId) {
                return ((StratificationFactorRow)(this.Rows.Find(new object[] {
                            VariableId})));
            }
            
            public override global::System.Data.DataTable Clone() {
                StratificationFactorDataTable cln = ((StratificationFactorDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnCategoryId = base.Columns["CategoryId"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnVariableName = base.Columns["VariableName"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnVariableName = new global::System.Data.DataColumn("VariableName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableName);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("StratificationFactorKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableId.Unique = true;
            }
            
            public StratificationFactorRow NewStratificationFactorRow() {
                return ((StratificationFactorRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new StratificationFactorRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(StratificationFactorRow);
            }
        }
        
        public partial class StratificationFactorRow : global::System.Data.DataRow {
            
            private StratificationFactorDataTable tableStratificationFactor;
            
            internal StratificationFactorRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableStratificationFactor = ((StratificationFactorDataTable)(this.Table));
            }
            
            public int CategoryId {
                get {
                    try {
                        return ((int)(this[this.tableStratificationFactor.CategoryIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CategoryId\' in table \'StratificationFactor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStratificationFactor.CategoryIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableStratificationFactor.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'StratificationFactor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStratificationFactor.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableStratificationFactor.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'StratificationFactor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStratificationFactor.ProjectIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableStratificationFactor.VariableIdColumn]));
                }
                set {
                    this[this.tableStratificationFactor.VariableIdColumn] = value;
                }
            }
            
            public string VariableName {
                get {
                    try {
                        return ((string)(this[this.tableStratificationFactor.VariableNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableName\' in table \'StratificationFactor\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableStratificationFactor.VariableNameColumn] = value;
                }
            }
        }
        
        public partial class TreatmentGroupDataTable : global::System.Data.TypedTableBase<TreatmentGroupRow> {
            
            private global::System.Data.DataColumn columnDisplayName;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnTreatmentCode;
            
            private global::System.Data.DataColumn columnTreatmentName;
            
            private global::System.Data.DataColumn columnTreatmentWeight;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnTreatmentGroupId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public TreatmentGroupDataTable() {
                this.TableName = "TreatmentGroup";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn DisplayNameColumn {
                get {
                    return this.columnDisplayName;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn TreatmentCodeColumn {
                get {
                    return this.columnTreatmentCode;
                }
            }
            
            public global::System.Data.DataColumn TreatmentNameColumn {
                get {
                    return this.columnTreatmentName;
                }
            }
            
            public global::System.Data.DataColumn TreatmentWeightColumn {
                get {
                    return this.columnTreatmentWeight;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn TreatmentGroupIdColumn {
                get {
                    return this.columnTreatmentGroupId;
                }
            }
            
            public void AddTreatmentGroupRow(TreatmentGroupRow row) {
                this.Rows.Add(row);
            }
            
            public TreatmentGroupRow FindByTreatmentGroupId(int TreatmentGroupId) {
                return ((TreatmentGroupRow)(this.Rows.Find(new object[] {
                            TreatmentGroupId})));
            }
            
            public override global::System.Data.DataTable Clone() {
                TreatmentGroupDataTable cln = ((TreatmentGroupDataTable)(base.Clone()));
                cln.InitVars();
                return cln;
            }
            
            internal void InitVars() {
                this.columnDisplayName = base.Columns["DisplayName"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnTreatmentCode = base.Columns["TreatmentCode"];
                this.columnTreatmentName = base.Columns["TreatmentName"];
                this.columnTreatmentWeight = base.Columns["TreatmentWeight"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnTreatmentGroupId = base.Columns["TreatmentGroupId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnDisplayName = new global::System.Data.DataColumn("DisplayName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayName);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnTreatmentCode = new global::System.Data.DataColumn("TreatmentCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentCode);
                this.columnTreatmentName = new global::System.Data.DataColumn("TreatmentName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentName);
                this.columnTreatmentWeight = new global::System.Data.DataColumn("TreatmentWeight", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentWeight);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnTreatmentGroupId = new global::System.Data.DataColumn("TreatmentGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTreatmentGroupId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("TreatmentGroupKey1", new global::System.Data.DataColumn[] {
                                this.columnTreatmentGroupId}, true));
                this.columnTreatmentGroupId.AutoIncrement = true;
                this.columnTreatmentGroupId.AutoIncrementSeed = -1;
                this.columnTreatmentGroupId.AutoIncrementStep = -1;
                this.columnTreatmentGroupId.AllowDBNull = false;
                this.columnTreatmentGroupId.Unique = true;
            }
            
            public TreatmentGroupRow NewTreatmentGroupRow() {
                return ((TreatmentGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TreatmentGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(TreatmentGroupRow);
            }
        }
        
        public partial class TreatmentGroupRow : global::System.Data.DataRow {
            
            private TreatmentGroupDataTable tableTreatmentGroup;
            
            internal TreatmentGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTreatmentGroup = ((TreatmentGroupDataTable)(this.Table));
            }
            
            public string DisplayName {
                get {
                    try {
                        return ((string)(this[this.tableTreatmentGroup.DisplayNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayName\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.DisplayNameColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableTreatmentGroup.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string TreatmentCode {
                get {
                    try {
                        return ((string)(this[this.tableTreatmentGroup.TreatmentCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TreatmentCode\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.TreatmentCodeColumn] = value;
                }
            }
            
            public string TreatmentName {
                get {
                    try {
                        return ((string)(this[this.tableTreatmentGroup.TreatmentNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TreatmentName\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.TreatmentNameColumn] = value;
                }
            }
            
            public int TreatmentWeight {
                get {
                    try {
                        return ((int)(this[this.tableTreatmentGroup.TreatmentWeightColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TreatmentWeight\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.TreatmentWeightColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableTreatmentGroup.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'TreatmentGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTreatmentGroup.ProjectIdColumn] = value;
                }
            }
            
            public int TreatmentGroupId {
                get {
                    return ((int)(this[this.tableTreatmentGroup.TreatmentGroupIdColumn]));
                }
                set {
                    this[this.tableTreatmentGroup.TreatmentGroupIdColumn] = value;
                }
            }
            
            public bool IsTreatmentWeightNull() {
                return this.IsNull(this.tableTreatmentGroup.TreatmentWeightColumn);
            }
        }
    }
}

#pragma warning restore 1591
