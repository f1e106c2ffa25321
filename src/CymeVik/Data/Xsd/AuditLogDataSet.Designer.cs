#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class AuditLogDataSet : global::System.Data.DataSet {
        
        private VariableAuditLogDataTable tableVariableAuditLog;
        
        private SubjectMedicationAuditLogDataTable tableSubjectMedicationAuditLog;
        
        public AuditLogDataSet() {
            this.InitClass();
        }
        
        public VariableAuditLogDataTable VariableAuditLog {
            get {
                return this.tableVariableAuditLog;
            }
        }
        
        public SubjectMedicationAuditLogDataTable SubjectMedicationAuditLog {
            get {
                return this.tableSubjectMedicationAuditLog;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "AuditLogDataSet";
            this.tableVariableAuditLog = new VariableAuditLogDataTable();
            base.Tables.Add(this.tableVariableAuditLog);
            this.tableSubjectMedicationAuditLog = new SubjectMedicationAuditLogDataTable();
            base.Tables.Add(this.tableSubjectMedicationAuditLog);
        }
        
        public partial class VariableAuditLogDataTable : global::System.Data.TypedTableBase<VariableAuditLogRow> {
            
            private global::System.Data.DataColumn columnOldValue;
            
            private global::System.Data.DataColumn columnNewValue;
            
            private global::System.Data.DataColumn columnOldPickListValue;
            
            private global::System.Data.DataColumn columnNewPickListValue;
            
            public VariableAuditLogDataTable() {
                this.TableName = "VariableAuditLog";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn OldValueColumn {
                get {
                    return this.columnOldValue;
                }
            }
            
            public global::System.Data.DataColumn NewValueColumn {
                get {
                    return this.columnNewValue;
                }
            }
            
            public global::System.Data.DataColumn OldPickListValueColumn {
                get {
                    return this.columnOldPickListValue;
                }
            }
            
            public global::System.Data.DataColumn NewPickListValueColumn {
                get {
                    return this.columnNewPickListValue;
                }
            }
            
            private void InitClass() {
                this.columnOldValue = new global::System.Data.DataColumn("OldValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOldValue);
                this.columnNewValue = new global::System.Data.DataColumn("NewValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewValue);
                this.columnOldPickListValue = new global::System.Data.DataColumn("OldPickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnOldPickListValue);
                this.columnNewPickListValue = new global::System.Data.DataColumn("NewPickListValue", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewPickListValue);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new VariableAuditLogRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(VariableAuditLogRow);
            }
        }
        
        public partial class SubjectMedicationAuditLogDataTable : global::System.Data.TypedTableBase<SubjectMedicationAuditLogRow> {
            
            private global::System.Data.DataColumn columnActionTaken;
            
            private global::System.Data.DataColumn columnNewAdministrationRouteId;
            
            private global::System.Data.DataColumn columnNewAdministrationRouteName;
            
            public SubjectMedicationAuditLogDataTable() {
                this.TableName = "SubjectMedicationAuditLog";
                this.BeginInit();
                this.InitClass();
                this.EndInit();
            }
            
            public global::System.Data.DataColumn ActionTakenColumn {
                get {
                    return this.columnActionTaken;
                }
            }
            
            public global::System.Data.DataColumn NewAdministrationRouteIdColumn {
                get {
                    return this.columnNewAdministrationRouteId;
                }
            }
            
            public global::System.Data.DataColumn NewAdministrationRouteNameColumn {
                get {
                    return this.columnNewAdministrationRouteName;
                }
            }
            
            private void InitClass() {
                this.columnActionTaken = new global::System.Data.DataColumn("ActionTaken", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnActionTaken);
                this.columnNewAdministrationRouteId = new global::System.Data.DataColumn("NewAdministrationRouteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewAdministrationRouteId);
                this.columnNewAdministrationRouteName = new global::System.Data.DataColumn("NewAdministrationRouteName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNewAdministrationRouteName);
                base.Columns.Add(new global::System.Data.DataColumn("ActionDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("Username", typeof(string), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldBeginDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("NewBeginDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldEndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("NewEndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldDose", typeof(double), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("NewDose", typeof(double), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldTimesPerDay", typeof(double), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("NewTimesPerDay", typeof(double), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldAdministrationRouteId", typeof(int), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("OldNote", typeof(string), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("NewNote", typeof(string), null, global::System.Data.MappingType.Element));
                base.Columns.Add(new global::System.Data.DataColumn("ChangeReason", typeof(string), null, global::System.Data.MappingType.Element));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectMedicationAuditLogRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectMedicationAuditLogRow);
            }
        }
        
        public partial class VariableAuditLogRow : global::System.Data.DataRow {
            
            private VariableAuditLogDataTable tableVariableAuditLog;
            
            internal VariableAuditLogRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableVariableAuditLog = ((VariableAuditLogDataTable)(this.Table));
            }
            
            public string OldValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableAuditLog.OldValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OldValue\' in table \'VariableAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableAuditLog.OldValueColumn] = value;
                }
            }
            
            public string NewValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableAuditLog.NewValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewValue\' in table \'VariableAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableAuditLog.NewValueColumn] = value;
                }
            }
            
            public string OldPickListValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableAuditLog.OldPickListValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'OldPickListValue\' in table \'VariableAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableAuditLog.OldPickListValueColumn] = value;
                }
            }
            
            public string NewPickListValue {
                get {
                    try {
                        return ((string)(this[this.tableVariableAuditLog.NewPickListValueColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewPickListValue\' in table \'VariableAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableVariableAuditLog.NewPickListValueColumn] = value;
                }
            }
            
            public bool IsOldValueNull() {
                return this.IsNull(this.tableVariableAuditLog.OldValueColumn);
            }
            
            public bool IsNewValueNull() {
                return this.IsNull(this.tableVariableAuditLog.NewValueColumn);
            }
            
            public bool IsOldPickListValueNull() {
                return this.IsNull(this.tableVariableAuditLog.OldPickListValueColumn);
            }
            
            public bool IsNewPickListValueNull() {
                return this.IsNull(this.tableVariableAuditLog.NewPickListValueColumn);
            }
        }
        
        public partial class SubjectMedicationAuditLogRow : global::System.Data.DataRow {
            
            private SubjectMedicationAuditLogDataTable tableSubjectMedicationAuditLog;
            
            internal SubjectMedicationAuditLogRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectMedicationAuditLog = ((SubjectMedicationAuditLogDataTable)(this.Table));
            }
            
            public string ActionTaken {
                get {
                    try {
                        return ((string)(this[this.tableSubjectMedicationAuditLog.ActionTakenColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ActionTaken\' in table \'SubjectMedicationAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedicationAuditLog.ActionTakenColumn] = value;
                }
            }
            
            public int NewAdministrationRouteId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedicationAuditLog.NewAdministrationRouteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewAdministrationRouteId\' in table \'SubjectMedicationAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedicationAuditLog.NewAdministrationRouteIdColumn] = value;
                }
            }
            
            public string NewAdministrationRouteName {
                get {
                    try {
                        return ((string)(this[this.tableSubjectMedicationAuditLog.NewAdministrationRouteNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'NewAdministrationRouteName\' in table \'SubjectMedicationAuditLog\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedicationAuditLog.NewAdministrationRouteNameColumn] = value;
                }
            }
            
            public bool IsNewAdministrationRouteIdNull() {
                return this.IsNull(this.tableSubjectMedicationAuditLog.NewAdministrationRouteIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
