#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SubjectMedicationDataSet : global::System.Data.DataSet {
        
        private SubjectMedicationDataTable tableSubjectMedication;
        
        public SubjectMedicationDataSet() {
            this.InitClass();
        }
        
        public SubjectMedicationDataTable SubjectMedication {
            get {
                return this.tableSubjectMedication;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SubjectMedicationDataSet";
            this.tableSubjectMedication = new SubjectMedicationDataTable();
            base.Tables.Add(this.tableSubjectMedication);
        }
        
        public partial class SubjectMedicationDataTable : global::System.Data.TypedTableBase<SubjectMedicationRow> {
            
            private global::System.Data.DataColumn columnAdministrationRouteId;
            
            private global::System.Data.DataColumn columnBeginDate;
            
            private global::System.Data.DataColumn columnChangeReason;
            
            private global::System.Data.DataColumn columnDose;
            
            private global::System.Data.DataColumn columnEndDate;
            
            private global::System.Data.DataColumn columnGenericName;
            
            private global::System.Data.DataColumn columnIndication;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnMedicationId;
            
            private global::System.Data.DataColumn columnNote;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnSubjectMedicationId;
            
            private global::System.Data.DataColumn columnTimesPerDay;
            
            private global::System.Data.DataColumn columnTradeName;
            
            private global::System.Data.DataColumn columnUnitOfMeasure;
            
            public SubjectMedicationDataTable() {
                this.TableName = "SubjectMedication";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AdministrationRouteIdColumn {
                get {
                    return this.columnAdministrationRouteId;
                }
            }
            
            public global::System.Data.DataColumn BeginDateColumn {
                get {
                    return this.columnBeginDate;
                }
            }
            
            public global::System.Data.DataColumn ChangeReasonColumn {
                get {
                    return this.columnChangeReason;
                }
            }
            
            public global::System.Data.DataColumn DoseColumn {
                get {
                    return this.columnDose;
                }
            }
            
            public global::System.Data.DataColumn EndDateColumn {
                get {
                    return this.columnEndDate;
                }
            }
            
            public global::System.Data.DataColumn GenericNameColumn {
                get {
                    return this.columnGenericName;
                }
            }
            
            public global::System.Data.DataColumn IndicationColumn {
                get {
                    return this.columnIndication;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateDateColumn {
                get {
                    return this.columnLastUpdateDate;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn MedicationIdColumn {
                get {
                    return this.columnMedicationId;
                }
            }
            
            public global::System.Data.DataColumn NoteColumn {
                get {
                    return this.columnNote;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn SubjectMedicationIdColumn {
                get {
                    return this.columnSubjectMedicationId;
                }
            }
            
            public global::System.Data.DataColumn TimesPerDayColumn {
                get {
                    return this.columnTimesPerDay;
                }
            }
            
            public global::System.Data.DataColumn TradeNameColumn {
                get {
                    return this.columnTradeName;
                }
            }
            
            public global::System.Data.DataColumn UnitOfMeasureColumn {
                get {
                    return this.columnUnitOfMeasure;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SubjectMedicationRow this[int index] {
                get {
                    return ((SubjectMedicationRow)(this.Rows[index]));
                }
            }
            
            public void AddSubjectMedicationRow(SubjectMedicationRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAdministrationRouteId = new global::System.Data.DataColumn("AdministrationRouteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAdministrationRouteId);
                this.columnBeginDate = new global::System.Data.DataColumn("BeginDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnBeginDate);
                this.columnChangeReason = new global::System.Data.DataColumn("ChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnChangeReason);
                this.columnDose = new global::System.Data.DataColumn("Dose", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDose);
                this.columnEndDate = new global::System.Data.DataColumn("EndDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEndDate);
                this.columnGenericName = new global::System.Data.DataColumn("GenericName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGenericName);
                this.columnIndication = new global::System.Data.DataColumn("Indication", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIndication);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnMedicationId = new global::System.Data.DataColumn("MedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMedicationId);
                this.columnNote = new global::System.Data.DataColumn("Note", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnNote);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnSubjectMedicationId = new global::System.Data.DataColumn("SubjectMedicationId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectMedicationId);
                this.columnTimesPerDay = new global::System.Data.DataColumn("TimesPerDay", typeof(double), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTimesPerDay);
                this.columnTradeName = new global::System.Data.DataColumn("TradeName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTradeName);
                this.columnUnitOfMeasure = new global::System.Data.DataColumn("UnitOfMeasure", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUnitOfMeasure);
            }
            
            public SubjectMedicationRow NewSubjectMedicationRow() {
                return ((SubjectMedicationRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectMedicationRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectMedicationRow);
            }
        }
        
        public partial class SubjectMedicationRow : global::System.Data.DataRow {
            
            private SubjectMedicationDataTable tableSubjectMedication;
            
            internal SubjectMedicationRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectMedication = ((SubjectMedicationDataTable)(this.Table));
            }
            
            public int AdministrationRouteId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedication.AdministrationRouteIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AdministrationRouteId\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.AdministrationRouteIdColumn] = value;
                }
            }
            
            public global::System.DateTime BeginDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSubjectMedication.BeginDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'BeginDate\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.BeginDateColumn] = value;
                }
            }
            
            public double Dose {
                get {
                    try {
                        return ((double)(this[this.tableSubjectMedication.DoseColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Dose\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.DoseColumn] = value;
                }
            }
            
            public global::System.DateTime EndDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableSubjectMedication.EndDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EndDate\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.EndDateColumn] = value;
                }
            }
            
            public string Indication {
                get {
                    try {
                        return ((string)(this[this.tableSubjectMedication.IndicationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Indication\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.IndicationColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedication.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int MedicationId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedication.MedicationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MedicationId\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.MedicationIdColumn] = value;
                }
            }
            
            public string Note {
                get {
                    try {
                        return ((string)(this[this.tableSubjectMedication.NoteColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Note\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.NoteColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedication.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.SubjectIdColumn] = value;
                }
            }
            
            public int SubjectMedicationId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectMedication.SubjectMedicationIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectMedicationId\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.SubjectMedicationIdColumn] = value;
                }
            }
            
            public double TimesPerDay {
                get {
                    try {
                        return ((double)(this[this.tableSubjectMedication.TimesPerDayColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TimesPerDay\' in table \'SubjectMedication\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectMedication.TimesPerDayColumn] = value;
                }
            }
            
            public bool IsAdministrationRouteIdNull() {
                return this.IsNull(this.tableSubjectMedication.AdministrationRouteIdColumn);
            }
            
            public bool IsEndDateNull() {
                return this.IsNull(this.tableSubjectMedication.EndDateColumn);
            }
            
            public bool IsIndicationNull() {
                return this.IsNull(this.tableSubjectMedication.IndicationColumn);
            }
            
            public bool IsNoteNull() {
                return this.IsNull(this.tableSubjectMedication.NoteColumn);
            }
        }
    }
}

#pragma warning restore 1591
