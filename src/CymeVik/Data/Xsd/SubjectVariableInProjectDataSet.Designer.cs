#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class SubjectVariableInProjectDataSet : global::System.Data.DataSet {
        
        private SubjectVariableInProjectDataTable tableSubjectVariableInProject;
        
        public SubjectVariableInProjectDataSet() {
            this.InitClass();
        }
        
        public SubjectVariableInProjectDataTable SubjectVariableInProject {
            get {
                return this.tableSubjectVariableInProject;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "SubjectVariableInProjectDataSet";
            this.tableSubjectVariableInProject = new SubjectVariableInProjectDataTable();
            base.Tables.Add(this.tableSubjectVariableInProject);
        }
        
        public partial class SubjectVariableInProjectDataTable : global::System.Data.TypedTableBase<SubjectVariableInProjectRow> {
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnVariableId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public SubjectVariableInProjectDataTable() {
                this.TableName = "SubjectVariableInProject";
                this.InitClass();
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
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public void AddSubjectVariableInProjectRow(SubjectVariableInProjectRow row) {
                this.Rows.Add(row);
            }
            
            public SubjectVariableInProjectRow FindByVariableId(int VariableId) {
                return ((SubjectVariableInProjectRow)(this.Rows.Find(new object[] {
                            VariableId})));
            }
            
            private void InitClass() {
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnVariableId = new global::System.Data.DataColumn("VariableId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("SubjectVariableInProjectKey1", new global::System.Data.DataColumn[] {
                                this.columnVariableId}, true));
                this.columnVariableId.AllowDBNull = false;
                this.columnVariableId.Unique = true;
            }
            
            public SubjectVariableInProjectRow NewSubjectVariableInProjectRow() {
                return ((SubjectVariableInProjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new SubjectVariableInProjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(SubjectVariableInProjectRow);
            }
        }
        
        public partial class SubjectVariableInProjectRow : global::System.Data.DataRow {
            
            private SubjectVariableInProjectDataTable tableSubjectVariableInProject;
            
            internal SubjectVariableInProjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableSubjectVariableInProject = ((SubjectVariableInProjectDataTable)(this.Table));
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectVariableInProject.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'SubjectVariableInProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectVariableInProject.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableSubjectVariableInProject.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'SubjectVariableInProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableSubjectVariableInProject.ProjectIdColumn] = value;
                }
            }
            
            public int VariableId {
                get {
                    return ((int)(this[this.tableSubjectVariableInProject.VariableIdColumn]));
                }
                set {
                    this[this.tableSubjectVariableInProject.VariableIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
