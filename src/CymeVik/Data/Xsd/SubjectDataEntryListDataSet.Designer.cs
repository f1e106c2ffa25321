#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SubjectDataEntryListDataSet : global::System.Data.DataSet {
        
        private AdverseEventDataTable tableAdverseEvent;
        
        private EncounterDataTable tableEncounter;
        
        public SubjectDataEntryListDataSet() {
            this.InitClass();
        }
        
        public AdverseEventDataTable AdverseEvent {
            get {
                return this.tableAdverseEvent;
            }
        }
        
        public EncounterDataTable Encounter {
            get {
                return this.tableEncounter;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SubjectDataEntryListDataSet";
            this.tableAdverseEvent = new AdverseEventDataTable();
            base.Tables.Add(this.tableAdverseEvent);
            this.tableEncounter = new EncounterDataTable();
            base.Tables.Add(this.tableEncounter);
        }
        
        public partial class AdverseEventDataTable : global::System.Data.TypedTableBase<AdverseEventRow> {
            
            private global::System.Data.DataColumn columnIsResolved;
            
            private global::System.Data.DataColumn columnIsResolvedName;
            
            public AdverseEventDataTable() {
                this.TableName = "AdverseEvent";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IsResolvedColumn {
                get {
                    return this.columnIsResolved;
                }
            }
            
            public global::System.Data.DataColumn IsResolvedNameColumn {
                get {
                    return this.columnIsResolvedName;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public AdverseEventRow this[int index] {
                get {
                    return ((AdverseEventRow)(this.Rows[index]));
                }
            }
            
            private void InitClass() {
                this.columnIsResolved = new global::System.Data.DataColumn("IsResolved", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsResolved);
                this.columnIsResolvedName = new global::System.Data.DataColumn("IsResolvedName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsResolvedName);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AdverseEventRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AdverseEventRow);
            }
        }
        
        public partial class AdverseEventRow : global::System.Data.DataRow {
            
            private AdverseEventDataTable tableAdverseEvent;
            
            internal AdverseEventRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAdverseEvent = ((AdverseEventDataTable)(this.Table));
            }
            
            public bool IsResolved {
                get {
                    try {
                        return ((bool)(this[this.tableAdverseEvent.IsResolvedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsResolved\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.IsResolvedColumn] = value;
                }
            }
            
            public string IsResolvedName {
                get {
                    try {
                        return ((string)(this[this.tableAdverseEvent.IsResolvedNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsResolvedName\' in table \'AdverseEvent\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAdverseEvent.IsResolvedNameColumn] = value;
                }
            }
            
            public bool IsIsResolvedNull() {
                return this.IsNull(this.tableAdverseEvent.IsResolvedColumn);
            }
        }
        
        public partial class EncounterDataTable : global::System.Data.TypedTableBase<EncounterRow> {
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnDataCompletionStatusName;
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnIntervalId;
            
            public EncounterDataTable() {
                this.TableName = "Encounter";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn DataCompletionStatusNameColumn {
                get {
                    return this.columnDataCompletionStatusName;
                }
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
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
            
            private void InitClass() {
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnDataCompletionStatusName = new global::System.Data.DataColumn("DataCompletionStatusName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusName);
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnIntervalId = new global::System.Data.DataColumn("IntervalId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIntervalId);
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
            
            public string DataCompletionStatusName {
                get {
                    try {
                        return ((string)(this[this.tableEncounter.DataCompletionStatusNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataCompletionStatusName\' in table \'Encounter\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounter.DataCompletionStatusNameColumn] = value;
                }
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
            
            public bool IsDataCompletionStatusIdNull() {
                return this.IsNull(this.tableEncounter.DataCompletionStatusIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
