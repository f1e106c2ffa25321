#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SubjectDataSet : global::System.Data.DataSet {
        
        private SubjectDataTable tableSubject;
        
        public SubjectDataSet() {
            this.InitClass();
        }
        
        public SubjectDataTable Subject {
            get {
                return this.tableSubject;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SubjectDataSet";
            this.tableSubject = new SubjectDataTable();
            base.Tables.Add(this.tableSubject);
        }
        
        public partial class SubjectDataTable : global::System.Data.TypedTableBase<SubjectRow> {
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnDocumentId;
            
            private global::System.Data.DataColumn columnFirstNameChangeReason;
            
            private global::System.Data.DataColumn columnFirstName;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnHasNameInformation;
            
            private global::System.Data.DataColumn columnIsInAnyProject;
            
            private global::System.Data.DataColumn columnLastNameChangeReason;
            
            private global::System.Data.DataColumn columnLastName;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnMiddleInitialChangeReason;
            
            private global::System.Data.DataColumn columnMiddleInitial;
            
            private global::System.Data.DataColumn columnReferenceIdChangeReason;
            
            private global::System.Data.DataColumn columnReferenceId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnUseChangeReasonForName;
            
            private global::System.Data.DataColumn columnUseChangeReasonForReferenceId;
            
            private global::System.Data.DataColumn columnUserId;
            
            public SubjectDataTable() {
                this.TableName = "Subject";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn DocumentIdColumn {
                get {
                    return this.columnDocumentId;
                }
            }
            
            public global::System.Data.DataColumn FirstNameChangeReasonColumn {
                get {
                    return this.columnFirstNameChangeReason;
                }
            }
            
            public global::System.Data.DataColumn FirstNameColumn {
                get {
                    return this.columnFirstName;
                }
            }
            
            public global::System.Data.DataColumn GlobalIdColumn {
                get {
                    return this.columnGlobalId;
                }
            }
            
            public global::System.Data.DataColumn HasNameInformationColumn {
                get {
                    return this.columnHasNameInformation;
                }
            }
            
            public global::System.Data.DataColumn IsInAnyProjectColumn {
                get {
                    return this.columnIsInAnyProject;
                }
            }
            
            public global::System.Data.DataColumn LastNameChangeReasonColumn {
                get {
                    return this.columnLastNameChangeReason;
                }
            }
            
            public global::System.Data.DataColumn LastNameColumn {
                get {
                    return this.columnLastName;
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
            
            public global::System.Data.DataColumn MiddleInitialChangeReasonColumn {
                get {
                    return this.columnMiddleInitialChangeReason;
                }
            }
            
            public global::System.Data.DataColumn MiddleInitialColumn {
                get {
                    return this.columnMiddleInitial;
                }
            }
            
            public global::System.Data.DataColumn ReferenceIdChangeReasonColumn {
                get {
                    return this.columnReferenceIdChangeReason;
                }
            }
            
            public global::System.Data.DataColumn ReferenceIdColumn {
                get {
                    return this.columnReferenceId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn UseChangeReasonForNameColumn {
                get {
                    return this.columnUseChangeReasonForName;
                }
            }
            
            public global::System.Data.DataColumn UseChangeReasonForReferenceIdColumn {
                get {
                    return this.columnUseChangeReasonForReferenceId;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public SubjectRow this[int index] {
                get {
                    return ((SubjectRow)(this.Rows[index]));
                }
            }
            
            public void AddSubjectRow(SubjectRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnDocumentId = new global::System.Data.DataColumn("DocumentId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDocumentId);
                this.columnFirstNameChangeReason = new global::System.Data.DataColumn("FirstNameChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFirstNameChangeReason);
                this.columnFirstName = new global::System.Data.DataColumn("FirstName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFirstName);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnHasNameInformation = new global::System.Data.DataColumn("HasNameInformation", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasNameInformation);
                this.columnIsInAnyProject = new global::System.Data.DataColumn("IsInAnyProject", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsInAnyProject);
                this.columnLastNameChangeReason = new global::System.Data.DataColumn("LastNameChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastNameChangeReason);
                this.columnLastName = new global::System.Data.DataColumn("LastName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastName);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnMiddleInitialChangeReason = new global::System.Data.DataColumn("MiddleInitialChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMiddleInitialChangeReason);
                this.columnMiddleInitial = new global::System.Data.DataColumn("MiddleInitial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMiddleInitial);
                this.columnReferenceIdChangeReason = new global::System.Data.DataColumn("ReferenceIdChangeReason", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReferenceIdChangeReason);
                this.columnReferenceId = new global::System.Data.DataColumn("ReferenceId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReferenceId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnUseChangeReasonForName = new global::System.Data.DataColumn("UseChangeReasonForName", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseChangeReasonForName);
                this.columnUseChangeReasonForReferenceId = new global::System.Data.DataColumn("UseChangeReasonForReferenceId", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUseChangeReasonForReferenceId);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
            }
            
            public SubjectRow NewSubjectRow() {
                return ((SubjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectRow);
            }
        }
        
        public partial class SubjectRow : global::System.Data.DataRow {
            
            private SubjectDataTable tableSubject;
            
            internal SubjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubject = ((SubjectDataTable)(this.Table));
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableSubject.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Subject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubject.CustomerIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableSubject.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Subject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubject.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableSubject.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'Subject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubject.SubjectIdColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableSubject.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'Subject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubject.UserIdColumn] = value;
                }
            }
            
            public bool IsUserIdNull() {
                return this.IsNull(this.tableSubject.UserIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
