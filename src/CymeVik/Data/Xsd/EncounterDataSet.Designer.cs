#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class EncounterDataSet : global::System.Data.DataSet {
        
        private EncounterDataTable tableEncounter;
        
        public EncounterDataSet() {
            this.InitClass();
        }
        
        public EncounterDataTable Encounter {
            get {
                return this.tableEncounter;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "EncounterDataSet";
            this.tableEncounter = new EncounterDataTable();
            base.Tables.Add(this.tableEncounter);
        }
        
        public partial class EncounterDataTable : global::System.Data.TypedTableBase<EncounterRow> {
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            private global::System.Data.DataColumn columnIntervalName;
            
            private global::System.Data.DataColumn columnEncounterDate;
            
            private global::System.Data.DataColumn columnEncounterDateDouble;
            
            private global::System.Data.DataColumn columnSecondsFromBaseline;
            
            private global::System.Data.DataColumn columnEnrollmentStatusId;
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnSequenceNumber;
            
            private global::System.Data.DataColumn columnRewardPoints;
            
            private global::System.Data.DataColumn columnChangeReason;
            
            private global::System.Data.DataColumn columnCanUpgrade;
            
            private global::System.Data.DataColumn columnLocked;
            
            private global::System.Data.DataColumn columnHasDoubleDataEnteredVariableGroup;
            
            private global::System.Data.DataColumn columnCreateDate;
            
            private global::System.Data.DataColumn columnLastAllowableSubjectEditTime;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public EncounterDataTable() {
                this.TableName = "Encounter";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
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
            
            public global::System.Data.DataColumn EncounterDateColumn {
                get {
                    return this.columnEncounterDate;
                }
            }
            
            public global::System.Data.DataColumn EncounterDateDoubleColumn {
                get {
                    return this.columnEncounterDateDouble;
                }
            }
            
            public global::System.Data.DataColumn SecondsFromBaselineColumn {
                get {
                    return this.columnSecondsFromBaseline;
                }
            }
            
            public global::System.Data.DataColumn EnrollmentStatusIdColumn {
                get {
                    return this.columnEnrollmentStatusId;
                }
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn SequenceNumberColumn {
                get {
                    return this.columnSequenceNumber;
                }
            }
            
            public global::System.Data.DataColumn RewardPointsColumn {
                get {
                    return this.columnRewardPoints;
                }
            }
            
            public global::System.Data.DataColumn ChangeReasonColumn {
                get {
                    return this.columnChangeReason;
                }
            }
            
            public global::System.Data.DataColumn CanUpgradeColumn {
                get {
                    return this.columnCanUpgrade;
                }
            }
            
            public global::System.Data.DataColumn LockedColumn {
                get {
                    return this.columnLocked;
                }
            }
            
            public global::System.Data.DataColumn HasDoubleDataEnteredVariableGroupColumn {
                get {
                    return this.columnHasDoubleDataEnteredVariableGroup;
                }
            }
            
            public global::System.Data.DataColumn CreateDateColumn {
                get {
                    return this.columnCreateDate;
                }
            }
            
            public global::System.Data.DataColumn LastAllowableSubjectEditTimeColumn {
                get {
                    return this.columnLastAllowableSubjectEditTime;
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
            
            public EncounterRow this[int index] {
                get {
                    return ((EncounterRow)(this.Rows[index]));
                }
            }
            
            public void AddEncounterRow(EncounterRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
                this.columnIntervalName = new global::System.Data.DataColumn("IntervalName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalName);
                this.columnEncounterDate = new global::System.Data.DataColumn("EncounterDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterDate);
                this.columnEncounterDateDouble = new global::System.Data.DataColumn("EncounterDateDouble", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterDateDouble);
                this.columnSecondsFromBaseline = new global::System.Data.DataColumn("SecondsFromBaseline", typeof(long), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSecondsFromBaseline);
                this.columnEnrollmentStatusId = new global::System.Data.DataColumn("EnrollmentStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEnrollmentStatusId);
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnSequenceNumber = new global::System.Data.DataColumn("SequenceNumber", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSequenceNumber);
                this.columnRewardPoints = new global::System.Data.DataColumn("RewardPoints", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRewardPoints);
                this.columnChangeReason = new global::System.Data.DataColumn("ChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeReason);
                this.columnCanUpgrade = new global::System.Data.DataColumn("CanUpgrade", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCanUpgrade);
                this.columnLocked = new global::System.Data.DataColumn("Locked", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLocked);
                this.columnHasDoubleDataEnteredVariableGroup = new global::System.Data.DataColumn("HasDoubleDataEnteredVariableGroup", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasDoubleDataEnteredVariableGroup);
                this.columnCreateDate = new global::System.Data.DataColumn("CreateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreateDate);
                this.columnLastAllowableSubjectEditTime = new global::System.Data.DataColumn("LastAllowableSubjectEditTime", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastAllowableSubjectEditTime);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnEncounterId.AutoIncrement = true;
                this.columnEncounterId.AutoIncrementSeed = -1;
                this.columnEncounterId.AutoIncrementStep = -1;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EncounterRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(EncounterRow);
            }
        }
        
        public partial class EncounterRow : global::System.Data.DataRow {
            
            private EncounterDataTable tableEncounter;
            
            internal EncounterRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEncounter = ((EncounterDataTable)(this.Table));
            }
            
            public int EncounterId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.EncounterIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.EncounterIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.ProjectIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.SubjectIdColumn] = value;
                }
            }
            
            public int IntervalId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.IntervalIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.IntervalIdColumn] = value;
                }
            }
            
            public string IntervalName {
                get {
                    try {
                        return ((string)(this[this.tableEncounter.IntervalNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IntervalName\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.IntervalNameColumn] = value;
                }
            }
            
            public System.DateTime EncounterDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEncounter.EncounterDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterDate\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.EncounterDateColumn] = value;
                }
            }
            
            public System.DateTime EncounterDateDouble {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEncounter.EncounterDateDoubleColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EncounterDateDouble\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.EncounterDateDoubleColumn] = value;
                }
            }
            
            public int EnrollmentStatusId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.EnrollmentStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EnrollmentStatusId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.EnrollmentStatusIdColumn] = value;
                }
            }
            
            public int DataCompletionStatusId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.DataCompletionStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataCompletionStatusId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.DataCompletionStatusIdColumn] = value;
                }
            }
            
            public int SequenceNumber {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.SequenceNumberColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SequenceNumber\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.SequenceNumberColumn] = value;
                }
            }
            
            public int RewardPoints {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.RewardPointsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RewardPoints\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.RewardPointsColumn] = value;
                }
            }
            
            public string ChangeReason {
                get {
                    try {
                        return ((string)(this[this.tableEncounter.ChangeReasonColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ChangeReason\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.ChangeReasonColumn] = value;
                }
            }
            
            public bool CanUpgrade {
                get {
                    try {
                        return ((bool)(this[this.tableEncounter.CanUpgradeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CanUpgrade\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.CanUpgradeColumn] = value;
                }
            }
            
            public bool Locked {
                get {
                    try {
                        return ((bool)(this[this.tableEncounter.LockedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Locked\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.LockedColumn] = value;
                }
            }
            
            public bool HasDoubleDataEnteredVariableGroup {
                get {
                    try {
                        return ((bool)(this[this.tableEncounter.HasDoubleDataEnteredVariableGroupColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'HasDoubleDataEnteredVariableGroup\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.HasDoubleDataEnteredVariableGroupColumn] = value;
                }
            }
            
            public System.DateTime CreateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEncounter.CreateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CreateDate\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.CreateDateColumn] = value;
                }
            }
            
            public System.DateTime LastAllowableSubjectEditTime {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEncounter.LastAllowableSubjectEditTimeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastAllowableSubjectEditTime\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.LastAllowableSubjectEditTimeColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableEncounter.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.LastUpdateUserIdColumn] = value;
                }
            }
            
            public System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableEncounter.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.LastUpdateDateColumn] = value;
                }
            }
            
            public bool IsEncounterIdNull() {
                return this.IsNull(this.tableEncounter.EncounterIdColumn);
            }
            
            public bool IsEncounterDateNull() {
                return this.IsNull(this.tableEncounter.EncounterDateColumn);
            }
            
            public bool IsEncounterDateDoubleNull() {
                return this.IsNull(this.tableEncounter.EncounterDateDoubleColumn);
            }
            
            public bool IsCreateDateNull() {
                return this.IsNull(this.tableEncounter.CreateDateColumn);
            }
            
            public bool IsLastAllowableSubjectEditTimeNull() {
                return this.IsNull(this.tableEncounter.LastAllowableSubjectEditTimeColumn);
            }
        }
    }
}

#pragma warning restore 1591
