#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class IntervalDataSet : global::System.Data.DataSet {
        
        private IntervalDataTable tableInterval;
        
        private IntervalExpressionAliasDataTable tableIntervalExpressionAlias;
        
        private ScreeningExpressionAliasDataTable tableScreeningExpressionAlias;
        
        public IntervalDataSet() {
            this.InitClass();
        }
        
        public IntervalDataTable Interval {
            get {
                return this.tableInterval;
            }
        }
        
        public IntervalExpressionAliasDataTable IntervalExpressionAlias {
            get {
                return this.tableIntervalExpressionAlias;
            }
        }
        
        public ScreeningExpressionAliasDataTable ScreeningExpressionAlias {
            get {
                return this.tableScreeningExpressionAlias;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "IntervalDataSet";
            this.tableInterval = new IntervalDataTable();
            base.Tables.Add(this.tableInterval);
            this.tableIntervalExpressionAlias = new IntervalExpressionAliasDataTable();
            base.Tables.Add(this.tableIntervalExpressionAlias);
            this.tableScreeningExpressionAlias = new ScreeningExpressionAliasDataTable();
            base.Tables.Add(this.tableScreeningExpressionAlias);
        }
        
        public partial class IntervalDataTable : global::System.Data.TypedTableBase<IntervalRow> {
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnIntervalTypeId;
            
            private global::System.Data.DataColumn columnHistoryTrackingTypeId;
            
            private global::System.Data.DataColumn columnIsActive;
            
            private global::System.Data.DataColumn columnIsBaseline;
            
            private global::System.Data.DataColumn columnClosable;
            
            private global::System.Data.DataColumn columnIsFirstScreeningInterval;
            
            private global::System.Data.DataColumn columnDeterminesScreeningStatus;
            
            private global::System.Data.DataColumn columnIncludeInFollowupSchedule;
            
            private global::System.Data.DataColumn columnLockable;
            
            private global::System.Data.DataColumn columnForAnonymousDataEntry;
            
            private global::System.Data.DataColumn columnSendEncounterDueNotifications;
            
            private global::System.Data.DataColumn columnIntervalUsageTypeId;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnFromBaselineTimeUnit;
            
            private global::System.Data.DataColumn columnTimeUnitsFromBaseline;
            
            private global::System.Data.DataColumn columnMaxBeforeAfterTimeUnit;
            
            private global::System.Data.DataColumn columnMaxTimeUnitsBeforeInterval;
            
            private global::System.Data.DataColumn columnMaxTimeUnitsAfterInterval;
            
            private global::System.Data.DataColumn columnSecondsFromBaseline;
            
            private global::System.Data.DataColumn columnMaxSecondsBeforeInterval;
            
            private global::System.Data.DataColumn columnMaxSecondsAfterInterval;
            
            private global::System.Data.DataColumn columnEncounterSubjectCreateDays;
            
            private global::System.Data.DataColumn columnEncounterSubjectCreateRuleId;
            
            private global::System.Data.DataColumn columnEncounterSubjectEditHours;
            
            private global::System.Data.DataColumn columnEncounterSubjectEditRuleId;
            
            private global::System.Data.DataColumn columnEncounterSubjectViewHours;
            
            private global::System.Data.DataColumn columnEncounterSubjectViewRuleId;
            
            private global::System.Data.DataColumn columnSubjectDataEntryInstructionTemplate;
            
            private global::System.Data.DataColumn columnBackground;
            
            private global::System.Data.DataColumn columnForeground;
            
            private global::System.Data.DataColumn columnExpression;
            
            private global::System.Data.DataColumn columnUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExecutableExpression;
            
            private global::System.Data.DataColumn columnExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnExpressionHasAssignments;
            
            private global::System.Data.DataColumn columnScreeningExpression;
            
            private global::System.Data.DataColumn columnScreeningUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnScreeningExecutableExpression;
            
            private global::System.Data.DataColumn columnScreeningExecutableUserDefinedFunctions;
            
            private global::System.Data.DataColumn columnScreeningExpressionHasAssignments;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnApplicationServerDateTime;
            
            private global::System.Data.DataColumn columnHasData;
            
            private global::System.Data.DataColumn columnAreAllEncounterReportsTiedToThisInterval;
            
            private global::System.Data.DataColumn columnAreAnyEncounterReportsTiedToThisInterval;
            
            private global::System.Data.DataColumn columnAreAllSubjectsAtCurrentVersion;
            
            private global::System.Data.DataColumn columnProjectHasEncounterReports;
            
            private global::System.Data.DataColumn columnIsIncluded;
            
            private global::System.Data.DataColumn columnIntervalExpressionAction;
            
            private global::System.Data.DataColumn columnScreeningExpressionAction;
            
            public IntervalDataTable() {
                this.TableName = "Interval";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn IntervalNameColumn {
                get {
                    return this.columnIntervalName;
                }
            }
            
            public global::System.Data.DataColumn IntervalTypeIdColumn {
                get {
                    return this.columnIntervalTypeId;
                }
            }
            
            public global::System.Data.DataColumn HistoryTrackingTypeIdColumn {
                get {
                    return this.columnHistoryTrackingTypeId;
                }
            }
            
            public global::System.Data.DataColumn IsActiveColumn {
                get {
                    return this.columnIsActive;
                }
            }
            
            public global::System.Data.DataColumn IsBaselineColumn {
                get {
                    return this.columnIsBaseline;
                }
            }
            
            public global::System.Data.DataColumn ClosableColumn {
                get {
                    return this.columnClosable;
                }
            }
            
            public global::System.Data.DataColumn IsFirstScreeningIntervalColumn {
                get {
                    return this.columnIsFirstScreeningInterval;
                }
            }
            
            public global::System.Data.DataColumn DeterminesScreeningStatusColumn {
                get {
                    return this.columnDeterminesScreeningStatus;
                }
            }
            
            public global::System.Data.DataColumn IncludeInFollowupScheduleColumn {
                get {
                    return this.columnIncludeInFollowupSchedule;
                }
            }
            
            public global::System.Data.DataColumn LockableColumn {
                get {
                    return this.columnLockable;
                }
            }
            
            public global::System.Data.DataColumn ForAnonymousDataEntryColumn {
                get {
                    return this.columnForAnonymousDataEntry;
                }
            }
            
            public global::System.Data.DataColumn SendEncounterDueNotificationsColumn {
                get {
                    return this.columnSendEncounterDueNotifications;
                }
            }
            
            public global::System.Data.DataColumn IntervalUsageTypeIdColumn {
                get {
                    return this.columnIntervalUsageTypeId;
                }
            }
            
            public global::System.Data.DataColumn DisplayOrderColumn {
                get {
                    return this.columnDisplayOrder;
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
            
            public global::System.Data.DataColumn EncounterSubjectCreateDaysColumn {
                get {
                    return this.columnEncounterSubjectCreateDays;
                }
            }
            
            public global::System.Data.DataColumn EncounterSubjectCreateRuleIdColumn {
                get {
                    return this.columnEncounterSubjectCreateRuleId;
                }
            }
            
            public global::System.Data.DataColumn EncounterSubjectEditHoursColumn {
                get {
                    return this.columnEncounterSubjectEditHours;
                }
            }
            
            public global::System.Data.DataColumn EncounterSubjectEditRuleIdColumn {
                get {
                    return this.columnEncounterSubjectEditRuleId;
                }
            }
            
            public global::System.Data.DataColumn EncounterSubjectViewHoursColumn {
                get {
                    return this.columnEncounterSubjectViewHours;
                }
            }
            
            public global::System.Data.DataColumn EncounterSubjectViewRuleIdColumn {
                get {
                    return this.columnEncounterSubjectViewRuleId;
                }
            }
            
            public global::System.Data.DataColumn SubjectDataEntryInstructionTemplateColumn {
                get {
                    return this.columnSubjectDataEntryInstructionTemplate;
                }
            }
            
            public global::System.Data.DataColumn BackgroundColumn {
                get {
                    return this.columnBackground;
                }
            }
            
            public global::System.Data.DataColumn ForegroundColumn {
                get {
                    return this.columnForeground;
                }
            }
            
            public global::System.Data.DataColumn ExpressionColumn {
                get {
                    return this.columnExpression;
                }
            }
            
            public global::System.Data.DataColumn UserDefinedFunctionsColumn {
                get {
                    return this.columnUserDefinedFunctions;
                }
            }
            
            public IntervalRow NewIntervalRow() {
                return ((IntervalRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IntervalRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(IntervalRow);
            }
            
            protected override void OnRowChanged(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanged(e);
                if ((this.IntervalRowChanged != null)) {
                    this.IntervalRowChanged(this, new IntervalRowChangeEvent(((IntervalRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowChanging(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowChanging(e);
                if ((this.IntervalRowChanging != null)) {
                    this.IntervalRowChanging(this, new IntervalRowChangeEvent(((IntervalRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleted(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleted(e);
                if ((this.IntervalRowDeleted != null)) {
                    this.IntervalRowDeleted(this, new IntervalRowChangeEvent(((IntervalRow)(e.Row)), e.Action));
                }
            }
            
            protected override void OnRowDeleting(global::System.Data.DataRowChangeEventArgs e) {
                base.OnRowDeleting(e);
                if ((this.IntervalRowDeleting != null)) {
                    this.IntervalRowDeleting(this, new IntervalRowChangeEvent(((IntervalRow)(e.Row)), e.Action));
                }
            }
        }
        
        public partial class IntervalExpressionAliasDataTable : global::System.Data.TypedTableBase<IntervalExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnIntervalExpressionAliasId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnIsExternalToInterval;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnIsAliasUpdate;
            
            public IntervalExpressionAliasDataTable() {
                this.TableName = "IntervalExpressionAlias";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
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
            
            public global::System.Data.DataColumn IsExternalToIntervalColumn {
                get {
                    return this.columnIsExternalToInterval;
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
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn IsAliasUpdateColumn {
                get {
                    return this.columnIsAliasUpdate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public void AddIntervalExpressionAliasRow(IntervalExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnIntervalExpressionAliasId = new global::System.Data.DataColumn("IntervalExpressionAliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalExpressionAliasId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnIsExternalToInterval = new global::System.Data.DataColumn("IsExternalToInterval", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExternalToInterval);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnIsAliasUpdate = new global::System.Data.DataColumn("IsAliasUpdate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAliasUpdate);
                this.columnIntervalExpressionAliasId.AutoIncrement = true;
                this.columnIntervalExpressionAliasId.AutoIncrementSeed = -1;
                this.columnIntervalExpressionAliasId.AutoIncrementStep = -1;
                this.columnIsAliasUpdate.DefaultValue = false;
            }
            
            public IntervalExpressionAliasRow NewIntervalExpressionAliasRow() {
                return ((IntervalExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new IntervalExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(IntervalExpressionAliasRow);
            }
        }
        
        public partial class ScreeningExpressionAliasDataTable : global::System.Data.TypedTableBase<ScreeningExpressionAliasRow> {
            
            private global::System.Data.DataColumn columnScreeningExpressionAliasId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnSystemVariableId;
            
            private global::System.Data.DataColumn columnIsExternalToInterval;
            
            private global::System.Data.DataColumn columnIsIntermediateVariable;
            
            private global::System.Data.DataColumn columnVariableAlias;
            
            private global::System.Data.DataColumn columnCurrentVariableAlias;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnIsAliasUpdate;
            
            public ScreeningExpressionAliasDataTable() {
                this.TableName = "ScreeningExpressionAlias";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn IntervalIdColumn {
                get {
                    return this.columnIntervalId;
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
            
            public global::System.Data.DataColumn IsExternalToIntervalColumn {
                get {
                    return this.columnIsExternalToInterval;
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
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn IsAliasUpdateColumn {
                get {
                    return this.columnIsAliasUpdate;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public void AddScreeningExpressionAliasRow(ScreeningExpressionAliasRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnScreeningExpressionAliasId = new global::System.Data.DataColumn("ScreeningExpressionAliasId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnScreeningExpressionAliasId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnSystemVariableId = new global::System.Data.DataColumn("SystemVariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSystemVariableId);
                this.columnIsExternalToInterval = new global::System.Data.DataColumn("IsExternalToInterval", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsExternalToInterval);
                this.columnIsIntermediateVariable = new global::System.Data.DataColumn("IsIntermediateVariable", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsIntermediateVariable);
                this.columnVariableAlias = new global::System.Data.DataColumn("VariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableAlias);
                this.columnCurrentVariableAlias = new global::System.Data.DataColumn("CurrentVariableAlias", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCurrentVariableAlias);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnIsAliasUpdate = new global::System.Data.DataColumn("IsAliasUpdate", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsAliasUpdate);
                this.columnScreeningExpressionAliasId.AutoIncrement = true;
                this.columnScreeningExpressionAliasId.AutoIncrementSeed = -1;
                this.columnScreeningExpressionAliasId.AutoIncrementStep = -1;
                this.columnIsAliasUpdate.DefaultValue = false;
            }
            
            public ScreeningExpressionAliasRow NewScreeningExpressionAliasRow() {
                return ((ScreeningExpressionAliasRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ScreeningExpressionAliasRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ScreeningExpressionAliasRow);
            }
        }
        
        public partial class IntervalRow : global::System.Data.DataRow {
            
            private IntervalDataTable tableInterval;
            
            internal IntervalRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableInterval = ((IntervalDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    return ((int)(this[this.tableInterval.IntervalIdColumn]));
                }
                set {
                    this[this.tableInterval.IntervalIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ProjectIdColumn] = value;
                }
            }
            
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableInterval.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IntervalNameColumn] = value;
                }
            }
            
            public int IntervalTypeId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.IntervalTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalTypeId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IntervalTypeIdColumn] = value;
                }
            }
            
            public bool IsActive {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.IsActiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsActive\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IsActiveColumn] = value;
                }
            }
            
            public bool IsBaseline {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.IsBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsBaseline\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IsBaselineColumn] = value;
                }
            }
            
            public bool Closable {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.ClosableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Closable\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ClosableColumn] = value;
                }
            }
            
            public bool IsFirstScreeningInterval {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.IsFirstScreeningIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsFirstScreeningInterval\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IsFirstScreeningIntervalColumn] = value;
                }
            }
            
            public bool DeterminesScreeningStatus {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.DeterminesScreeningStatusColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DeterminesScreeningStatus\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.DeterminesScreeningStatusColumn] = value;
                }
            }
            
            public bool IncludeInFollowupSchedule {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.IncludeInFollowupScheduleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IncludeInFollowupSchedule\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IncludeInFollowupScheduleColumn] = value;
                }
            }
            
            public bool ForAnonymousDataEntry {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.ForAnonymousDataEntryColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ForAnonymousDataEntry\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ForAnonymousDataEntryColumn] = value;
                }
            }
            
            public bool SendEncounterDueNotifications {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.SendEncounterDueNotificationsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SendEncounterDueNotifications\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.SendEncounterDueNotificationsColumn] = value;
                }
            }
            
            public int IntervalUsageTypeId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.IntervalUsageTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalUsageTypeId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IntervalUsageTypeIdColumn] = value;
                }
            }
            
            public double DisplayOrder {
                get {
                    try {
                        return ((double)(this[this.tableInterval.DisplayOrderColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DisplayOrder\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.DisplayOrderColumn] = value;
                }
            }
            
            public string FromBaselineTimeUnit {
                get {
                    try {
                        return ((string)(this[this.tableInterval.FromBaselineTimeUnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FromBaselineTimeUnit\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.FromBaselineTimeUnitColumn] = value;
                }
            }
            
            public int TimeUnitsFromBaseline {
                get {
                    try {
                        return ((int)(this[this.tableInterval.TimeUnitsFromBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TimeUnitsFromBaseline\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.TimeUnitsFromBaselineColumn] = value;
                }
            }
            
            public string MaxBeforeAfterTimeUnit {
                get {
                    try {
                        return ((string)(this[this.tableInterval.MaxBeforeAfterTimeUnitColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxBeforeAfterTimeUnit\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.MaxBeforeAfterTimeUnitColumn] = value;
                }
            }
            
            public int MaxTimeUnitsBeforeInterval {
                get {
                    try {
                        return ((int)(this[this.tableInterval.MaxTimeUnitsBeforeIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxTimeUnitsBeforeInterval\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.MaxTimeUnitsBeforeIntervalColumn] = value;
                }
            }
            
            public int MaxTimeUnitsAfterInterval {
                get {
                    try {
                        return ((int)(this[this.tableInterval.MaxTimeUnitsAfterIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxTimeUnitsAfterInterval\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.MaxTimeUnitsAfterIntervalColumn] = value;
                }
            }
            
            public long SecondsFromBaseline {
                get {
                    try {
                        return ((long)(this[this.tableInterval.SecondsFromBaselineColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SecondsFromBaseline\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.SecondsFromBaselineColumn] = value;
                }
            }
            
            public long MaxSecondsBeforeInterval {
                get {
                    try {
                        return ((long)(this[this.tableInterval.MaxSecondsBeforeIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxSecondsBeforeInterval\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.MaxSecondsBeforeIntervalColumn] = value;
                }
            }
            
            public long MaxSecondsAfterInterval {
                get {
                    try {
                        return ((long)(this[this.tableInterval.MaxSecondsAfterIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MaxSecondsAfterInterval\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.MaxSecondsAfterIntervalColumn] = value;
                }
            }
            
            public int EncounterSubjectCreateDays {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectCreateDaysColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectCreateDays\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectCreateDaysColumn] = value;
                }
            }
            
            public int EncounterSubjectCreateRuleId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectCreateRuleIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectCreateRuleId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectCreateRuleIdColumn] = value;
                }
            }
            
            public int EncounterSubjectEditHours {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectEditHoursColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectEditHours\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectEditHoursColumn] = value;
                }
            }
            
            public int EncounterSubjectEditRuleId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectEditRuleIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectEditRuleId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectEditRuleIdColumn] = value;
                }
            }
            
            public int EncounterSubjectViewHours {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectViewHoursColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectViewHours\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectViewHoursColumn] = value;
                }
            }
            
            public int EncounterSubjectViewRuleId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.EncounterSubjectViewRuleIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterSubjectViewRuleId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.EncounterSubjectViewRuleIdColumn] = value;
                }
            }
            
            public string SubjectDataEntryInstructionTemplate {
                get {
                    try {
                        return ((string)(this[this.tableInterval.SubjectDataEntryInstructionTemplateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectDataEntryInstructionTemplate\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.SubjectDataEntryInstructionTemplateColumn] = value;
                }
            }
            
            public string Background {
                get {
                    try {
                        return ((string)(this[this.tableInterval.BackgroundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Background\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.BackgroundColumn] = value;
                }
            }
            
            public string Foreground {
                get {
                    try {
                        return ((string)(this[this.tableInterval.ForegroundColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Foreground\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ForegroundColumn] = value;
                }
            }
            
            public string Expression {
                get {
                    try {
                        return ((string)(this[this.tableInterval.ExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Expression\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ExpressionColumn] = value;
                }
            }
            
            public string UserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableInterval.UserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserDefinedFunctions\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.UserDefinedFunctionsColumn] = value;
                }
            }
            
            public string ExecutableExpression {
                get {
                    try {
                        return ((string)(this[this.tableInterval.ExecutableExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableExpression\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ExecutableExpressionColumn] = value;
                }
            }
            
            public string ExecutableUserDefinedFunctions {
                get {
                    try {
                        return ((string)(this[this.tableInterval.ExecutableUserDefinedFunctionsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ExecutableUserDefinedFunctions\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ExecutableUserDefinedFunctionsColumn] = value;
                }
            }
            
            public string ScreeningExpression {
                get {
                    try {
                        return ((string)(this[this.tableInterval.ScreeningExpressionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ScreeningExpression\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.ScreeningExpressionColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableInterval.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.LastUpdateUserIdColumn] = value;
                }
            }
            
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableInterval.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.LastUpdateDateColumn] = value;
                }
            }
            
            public bool HasData {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.HasDataColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasData\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.HasDataColumn] = value;
                }
            }
            
            public bool AreAllEncounterReportsTiedToThisInterval {
                get {
                    return ((bool)(this[this.tableInterval.AreAllEncounterReportsTiedToThisIntervalColumn]));
                }
                set {
                    this[this.tableInterval.AreAllEncounterReportsTiedToThisIntervalColumn] = value;
                }
            }
            
            public bool AreAllSubjectsAtCurrentVersion {
                get {
                    return ((bool)(this[this.tableInterval.AreAllSubjectsAtCurrentVersionColumn]));
                }
                set {
                    this[this.tableInterval.AreAllSubjectsAtCurrentVersionColumn] = value;
                }
            }
            
            public bool ProjectHasEncounterReports {
                get {
                    return ((bool)(this[this.tableInterval.ProjectHasEncounterReportsColumn]));
                }
                set {
                    this[this.tableInterval.ProjectHasEncounterReportsColumn] = value;
                }
            }
            
            public bool IsIncluded {
                get {
                    try {
                        return ((bool)(this[this.tableInterval.IsIncludedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIncluded\' in table \'Interval\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableInterval.IsIncludedColumn] = value;
                }
            }
            
            // The IsIntervalFixed column became IntervalTypeId (IntervalType.Fixed = 1, NonFixed = 2;
            // see UpgradeTo3Point7Point17), so the flag is read from there.
            public bool IsIntervalFixed {
                get {
                    return (((int)(this[this.tableInterval.IntervalTypeIdColumn])) == 1);
                }
            }
            
            public bool IsIntervalNameNull() {
                return this.IsNull(this.tableInterval.IntervalNameColumn);
            }
        }
        
        public partial class IntervalExpressionAliasRow : global::System.Data.DataRow {
            
            private IntervalExpressionAliasDataTable tableIntervalExpressionAlias;
            
            internal IntervalExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableIntervalExpressionAlias = ((IntervalExpressionAliasDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableIntervalExpressionAlias.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.IntervalIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableIntervalExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableIntervalExpressionAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public bool IsExternalToInterval {
                get {
                    try {
                        return ((bool)(this[this.tableIntervalExpressionAlias.IsExternalToIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExternalToInterval\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.IsExternalToIntervalColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableIntervalExpressionAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableIntervalExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableIntervalExpressionAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableIntervalExpressionAlias.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.VariableGroupIdColumn] = value;
                }
            }
            
            public bool IsAliasUpdate {
                get {
                    try {
                        return ((bool)(this[this.tableIntervalExpressionAlias.IsAliasUpdateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsAliasUpdate\' in table \'IntervalExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableIntervalExpressionAlias.IsAliasUpdateColumn] = value;
                }
            }
            
            public bool IsIntervalIdNull() {
                return this.IsNull(this.tableIntervalExpressionAlias.IntervalIdColumn);
            }
            
            public bool IsCurrentVariableAliasNull() {
                return this.IsNull(this.tableIntervalExpressionAlias.CurrentVariableAliasColumn);
            }
            
            public bool IsVariableGroupIdNull() {
                return this.IsNull(this.tableIntervalExpressionAlias.VariableGroupIdColumn);
            }
        }
        
        public partial class ScreeningExpressionAliasRow : global::System.Data.DataRow {
            
            private ScreeningExpressionAliasDataTable tableScreeningExpressionAlias;
            
            internal ScreeningExpressionAliasRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableScreeningExpressionAlias = ((ScreeningExpressionAliasDataTable)(this.Table));
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.IntervalIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.VariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableIdColumn] = value;
                }
            }
            
            public int SystemVariableId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.SystemVariableIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SystemVariableId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.SystemVariableIdColumn] = value;
                }
            }
            
            public bool IsExternalToInterval {
                get {
                    try {
                        return ((bool)(this[this.tableScreeningExpressionAlias.IsExternalToIntervalColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsExternalToInterval\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.IsExternalToIntervalColumn] = value;
                }
            }
            
            public bool IsIntermediateVariable {
                get {
                    try {
                        return ((bool)(this[this.tableScreeningExpressionAlias.IsIntermediateVariableColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsIntermediateVariable\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.IsIntermediateVariableColumn] = value;
                }
            }
            
            public string VariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableScreeningExpressionAlias.VariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableAlias\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableAliasColumn] = value;
                }
            }
            
            public string CurrentVariableAlias {
                get {
                    try {
                        return ((string)(this[this.tableScreeningExpressionAlias.CurrentVariableAliasColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CurrentVariableAlias\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.CurrentVariableAliasColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    try {
                        return ((int)(this[this.tableScreeningExpressionAlias.VariableGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'VariableGroupId\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.VariableGroupIdColumn] = value;
                }
            }
            
            public bool IsAliasUpdate {
                get {
                    try {
                        return ((bool)(this[this.tableScreeningExpressionAlias.IsAliasUpdateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsAliasUpdate\' in table \'ScreeningExpressionAlias\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableScreeningExpressionAlias.IsAliasUpdateColumn] = value;
                }
            }
            
            public bool IsIntervalIdNull() {
                return this.IsNull(this.tableScreeningExpressionAlias.IntervalIdColumn);
            }
            
            public bool IsCurrentVariableAliasNull() {
                return this.IsNull(this.tableScreeningExpressionAlias.CurrentVariableAliasColumn);
            }
            
            public bool IsVariableGroupIdNull() {
                return this.IsNull(this.tableScreeningExpressionAlias.VariableGroupIdColumn);
            }
        }
        
        public delegate void IntervalRowChangeEventHandler(object sender, IntervalRowChangeEvent e);
        
        public class IntervalRowChangeEvent : global::System.EventArgs {
            
            private IntervalRow eventRow;
            
            private global::System.Data.DataRowAction eventAction;
            
            public IntervalRowChangeEvent(IntervalRow row, global::System.Data.DataRowAction action) {
                this.eventRow = row;
                this.eventAction = action;
            }
            
            public IntervalRow Row {
                get {
                    return this.eventRow;
                }
            }
            
            public global::System.Data.DataRowAction Action {
                get {
                    return this.eventAction;
                }
            }
        }
    }
}

#pragma warning restore 1591
