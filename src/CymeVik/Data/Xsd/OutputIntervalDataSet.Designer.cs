#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class OutputIntervalDataSet : global::System.Data.DataSet {
        
        private OutputIntervalGroupDataTable tableOutputIntervalGroup;
        
        private OutputIntervalDataTable tableOutputInterval;
        
        public OutputIntervalDataSet() {
            this.InitClass();
        }
        
        public OutputIntervalGroupDataTable OutputIntervalGroup {
            get {
                return this.tableOutputIntervalGroup;
            }
        }
        
        public OutputIntervalDataTable OutputInterval {
            get {
                return this.tableOutputInterval;
            }
        }
        
        public override global::System.Data.DataSet Clone() {
            OutputIntervalDataSet cln = ((OutputIntervalDataSet)(base.Clone()));
            cln.InitVars();
            return cln;
        }
        
        internal void InitVars() {
            this.tableOutputIntervalGroup = ((OutputIntervalGroupDataTable)(base.Tables["OutputIntervalGroup"]));
            if ((this.tableOutputIntervalGroup != null)) {
                this.tableOutputIntervalGroup.InitVars();
            }
            this.tableOutputInterval = ((OutputIntervalDataTable)(base.Tables["OutputInterval"]));
            if ((this.tableOutputInterval != null)) {
                this.tableOutputInterval.InitVars();
            }
        }
        
        private void InitClass() {
            this.DataSetName = "OutputIntervalDataSet";
            this.tableOutputIntervalGroup = new OutputIntervalGroupDataTable();
            base.Tables.Add(this.tableOutputIntervalGroup);
            this.tableOutputInterval = new OutputIntervalDataTable();
            base.Tables.Add(this.tableOutputInterval);
        }
        
        public partial class OutputIntervalGroupDataTable : global::System.Data.TypedTableBase<OutputIntervalGroupRow> {
            
            private global::System.Data.DataColumn columnOutputIntervalGroupId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnIntervalGroupName;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public OutputIntervalGroupDataTable() {
                this.TableName = "OutputIntervalGroup";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn OutputIntervalGroupIdColumn {
                get {
                    return this.columnOutputIntervalGroupId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn IntervalGroupNameColumn {
                get {
                    return this.columnIntervalGroupName;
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
            
            public OutputIntervalGroupRow this[int index] {
                get {
                    return ((OutputIntervalGroupRow)(this.Rows[index]));
                }
            }
            
            public void AddOutputIntervalGroupRow(OutputIntervalGroupRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnOutputIntervalGroupId = base.Columns["OutputIntervalGroupId"];
                this.columnProjectId = base.Columns["ProjectId"];
                this.columnIntervalGroupName = base.Columns["IntervalGroupName"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnOutputIntervalGroupId = new global::System.Data.DataColumn("OutputIntervalGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalGroupId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnIntervalGroupName = new global::System.Data.DataColumn("IntervalGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalGroupName);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnOutputIntervalGroupId.AutoIncrement = true;
                this.columnOutputIntervalGroupId.AutoIncrementSeed = -1;
                this.columnOutputIntervalGroupId.AutoIncrementStep = -1;
            }
            
            public OutputIntervalGroupRow NewOutputIntervalGroupRow() {
                return ((OutputIntervalGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OutputIntervalGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OutputIntervalGroupRow);
            }
        }
        
        public partial class OutputIntervalDataTable : global::System.Data.TypedTableBase<OutputIntervalRow> {
            
            private global::System.Data.DataColumn columnOutputIntervalId;
            
            private global::System.Data.DataColumn columnOutputIntervalGroupId;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnIsBaseline;
            
            private global::System.Data.DataColumn columnFromBaselineTimeUnit;
            
            private global::System.Data.DataColumn columnTimeUnitsFromBaseline;
            
            private global::System.Data.DataColumn columnMaxBeforeAfterTimeUnit;
            
            private global::System.Data.DataColumn columnMaxTimeUnitsBeforeInterval;
            
            private global::System.Data.DataColumn columnMaxTimeUnitsAfterInterval;
            
            private global::System.Data.DataColumn columnSecondsFromBaseline;
            
            private global::System.Data.DataColumn columnMaxSecondsBeforeInterval;
            
            private global::System.Data.DataColumn columnMaxSecondsAfterInterval;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public OutputIntervalDataTable() {
                this.TableName = "OutputInterval";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn OutputIntervalIdColumn {
                get {
                    return this.columnOutputIntervalId;
                }
            }
            
            public global::System.Data.DataColumn OutputIntervalGroupIdColumn {
                get {
                    return this.columnOutputIntervalGroupId;
                }
            }
            
            public global::System.Data.DataColumn IntervalNameColumn {
                get {
                    return this.columnIntervalName;
                }
            }
            
            public global::System.Data.DataColumn VariableIdColumn {
                get {
                    return this.columnVariableId;
                }
            }
            
            public global::System.Data.DataColumn IsBaselineColumn {
                get {
                    return this.columnIsBaseline;
                }
            }
            
            public global::System.Data.DataColumn FromBaselineTimeUnitColumn {
                get {
                    return this.columnFromBaselineTimeUnit;
                }
            }
            
            public global::System.Data.DataColumn TimeUnitsFromBaselineColumn {
                get {
                    return this.columnTimeUnitsFromBaseline;
                }
            }
            
            public global::System.Data.DataColumn MaxBeforeAfterTimeUnitColumn {
                get {
                    return this.columnMaxBeforeAfterTimeUnit;
                }
            }
            
            public global::System.Data.DataColumn MaxTimeUnitsBeforeIntervalColumn {
                get {
                    return this.columnMaxTimeUnitsBeforeInterval;
                }
            }
            
            public global::System.Data.DataColumn MaxTimeUnitsAfterIntervalColumn {
                get {
                    return this.columnMaxTimeUnitsAfterInterval;
                }
            }
            
            public global::System.Data.DataColumn SecondsFromBaselineColumn {
                get {
                    return this.columnSecondsFromBaseline;
                }
            }
            
            public global::System.Data.DataColumn MaxSecondsBeforeIntervalColumn {
                get {
                    return this.columnMaxSecondsBeforeInterval;
                }
            }
            
            public global::System.Data.DataColumn MaxSecondsAfterIntervalColumn {
                get {
                    return this.columnMaxSecondsAfterInterval;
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
            
            public OutputIntervalRow this[int index] {
                get {
                    return ((OutputIntervalRow)(this.Rows[index]));
                }
            }
            
            public void AddOutputIntervalRow(OutputIntervalRow row) {
                this.Rows.Add(row);
            }
            
            internal void InitVars() {
                this.columnOutputIntervalId = base.Columns["OutputIntervalId"];
                this.columnOutputIntervalGroupId = base.Columns["OutputIntervalGroupId"];
                this.columnIntervalName = base.Columns["IntervalName"];
                this.columnVariableId = base.Columns["VariableId"];
                this.columnIsBaseline = base.Columns["IsBaseline"];
                this.columnFromBaselineTimeUnit = base.Columns["FromBaselineTimeUnit"];
                this.columnTimeUnitsFromBaseline = base.Columns["TimeUnitsFromBaseline"];
                this.columnMaxBeforeAfterTimeUnit = base.Columns["MaxBeforeAfterTimeUnit"];
                this.columnMaxTimeUnitsBeforeInterval = base.Columns["MaxTimeUnitsBeforeInterval"];
                this.columnMaxTimeUnitsAfterInterval = base.Columns["MaxTimeUnitsAfterInterval"];
                this.columnSecondsFromBaseline = base.Columns["SecondsFromBaseline"];
                this.columnMaxSecondsBeforeInterval = base.Columns["MaxSecondsBeforeInterval"];
                this.columnMaxSecondsAfterInterval = base.Columns["MaxSecondsAfterInterval"];
                this.columnLastUpdateUserId = base.Columns["LastUpdateUserId"];
                this.columnLastUpdateDate = base.Columns["LastUpdateDate"];
            }
            
            private void InitClass() {
                this.columnOutputIntervalId = new global::System.Data.DataColumn("OutputIntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalId);
                this.columnOutputIntervalGroupId = new global::System.Data.DataColumn("OutputIntervalGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOutputIntervalGroupId);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnIsBaseline = new global::System.Data.DataColumn("IsBaseline", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsBaseline);
                this.columnFromBaselineTimeUnit = new global::System.Data.DataColumn("FromBaselineTimeUnit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFromBaselineTimeUnit);
                this.columnTimeUnitsFromBaseline = new global::System.Data.DataColumn("TimeUnitsFromBaseline", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimeUnitsFromBaseline);
                this.columnMaxBeforeAfterTimeUnit = new global::System.Data.DataColumn("MaxBeforeAfterTimeUnit", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxBeforeAfterTimeUnit);
                this.columnMaxTimeUnitsBeforeInterval = new global::System.Data.DataColumn("MaxTimeUnitsBeforeInterval", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxTimeUnitsBeforeInterval);
                this.columnMaxTimeUnitsAfterInterval = new global::System.Data.DataColumn("MaxTimeUnitsAfterInterval", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxTimeUnitsAfterInterval);
                this.columnSecondsFromBaseline = new global::System.Data.DataColumn("SecondsFromBaseline", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecondsFromBaseline);
                this.columnMaxSecondsBeforeInterval = new global::System.Data.DataColumn("MaxSecondsBeforeInterval", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxSecondsBeforeInterval);
                this.columnMaxSecondsAfterInterval = new global::System.Data.DataColumn("MaxSecondsAfterInterval", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMaxSecondsAfterInterval);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnOutputIntervalId.AutoIncrement = true;
                this.columnOutputIntervalId.AutoIncrementSeed = -1;
                this.columnOutputIntervalId.AutoIncrementStep = -1;
            }
            
            public OutputIntervalRow NewOutputIntervalRow() {
                return ((OutputIntervalRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new OutputIntervalRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(OutputIntervalRow);
            }
        }
        
        public partial class OutputIntervalGroupRow : global::System.Data.DataRow {
            
            private OutputIntervalGroupDataTable tableOutputIntervalGroup;
            
            internal OutputIntervalGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOutputIntervalGroup = ((OutputIntervalGroupDataTable)(this.Table));
            }
            
            public int OutputIntervalGroupId {
                get {
                    try {
                        return ((int)(this[this.tableOutputIntervalGroup.OutputIntervalGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalGroupId\' in table \'OutputIntervalGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputIntervalGroup.OutputIntervalGroupIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableOutputIntervalGroup.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'OutputIntervalGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputIntervalGroup.ProjectIdColumn] = value;
                }
            }
            
            public string IntervalGroupName {
                get {
                    try {
                        return ((string)(this[this.tableOutputIntervalGroup.IntervalGroupNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalGroupName\' in table \'OutputIntervalGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputIntervalGroup.IntervalGroupNameColumn] = value;
                }
            }
        }
        
        public partial class OutputIntervalRow : global::System.Data.DataRow {
            
            private OutputIntervalDataTable tableOutputInterval;
            
            internal OutputIntervalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableOutputInterval = ((OutputIntervalDataTable)(this.Table));
            }
            
            public int OutputIntervalId {
                get {
                    try {
                        return ((int)(this[this.tableOutputInterval.OutputIntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalId\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.OutputIntervalIdColumn] = value;
                }
            }
            
            public int OutputIntervalGroupId {
                get {
                    try {
                        return ((int)(this[this.tableOutputInterval.OutputIntervalGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OutputIntervalGroupId\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.OutputIntervalGroupIdColumn] = value;
                }
            }
            
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableOutputInterval.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.IntervalNameColumn] = value;
                }
            }
            
            public bool IsBaseline {
                get {
                    try {
                        return ((bool)(this[this.tableOutputInterval.IsBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsBaseline\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.IsBaselineColumn] = value;
                }
            }
            
            public string FromBaselineTimeUnit {
                get {
                    try {
                        return ((string)(this[this.tableOutputInterval.FromBaselineTimeUnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FromBaselineTimeUnit\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.FromBaselineTimeUnitColumn] = value;
                }
            }
            
            public int TimeUnitsFromBaseline {
                get {
                    try {
                        return ((int)(this[this.tableOutputInterval.TimeUnitsFromBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TimeUnitsFromBaseline\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.TimeUnitsFromBaselineColumn] = value;
                }
            }
            
            public string MaxBeforeAfterTimeUnit {
                get {
                    try {
                        return ((string)(this[this.tableOutputInterval.MaxBeforeAfterTimeUnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxBeforeAfterTimeUnit\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.MaxBeforeAfterTimeUnitColumn] = value;
                }
            }
            
            public int MaxTimeUnitsBeforeInterval {
                get {
                    try {
                        return ((int)(this[this.tableOutputInterval.MaxTimeUnitsBeforeIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxTimeUnitsBeforeInterval\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.MaxTimeUnitsBeforeIntervalColumn] = value;
                }
            }
            
            public int MaxTimeUnitsAfterInterval {
                get {
                    try {
                        return ((int)(this[this.tableOutputInterval.MaxTimeUnitsAfterIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxTimeUnitsAfterInterval\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.MaxTimeUnitsAfterIntervalColumn] = value;
                }
            }
            
            public long SecondsFromBaseline {
                get {
                    try {
                        return ((long)(this[this.tableOutputInterval.SecondsFromBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SecondsFromBaseline\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.SecondsFromBaselineColumn] = value;
                }
            }
            
            public long MaxSecondsBeforeInterval {
                get {
                    try {
                        return ((long)(this[this.tableOutputInterval.MaxSecondsBeforeIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxSecondsBeforeInterval\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.MaxSecondsBeforeIntervalColumn] = value;
                }
            }
            
            public long MaxSecondsAfterInterval {
                get {
                    try {
                        return ((long)(this[this.tableOutputInterval.MaxSecondsAfterIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxSecondsAfterInterval\' in table \'OutputInterval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableOutputInterval.MaxSecondsAfterIntervalColumn] = value;
                }
            }
            
            public bool IsIsBaselineNull() {
                return this.IsNull(this.tableOutputInterval.IsBaselineColumn);
            }
        }
    }
}

#pragma warning restore 1591
