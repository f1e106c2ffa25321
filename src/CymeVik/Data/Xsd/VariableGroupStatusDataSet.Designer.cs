#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class VariableGroupStatusDataSet : global::System.Data.DataSet {
        
        private ProjectSubjectVariableGroupDataTable tableProjectSubjectVariableGroup;
        
        private EncounterVariableGroupDataTable tableEncounterVariableGroup;
        
        public VariableGroupStatusDataSet() {
            this.InitClass();
        }
        
        public ProjectSubjectVariableGroupDataTable ProjectSubjectVariableGroup {
            get {
                return this.tableProjectSubjectVariableGroup;
            }
        }
        
        public EncounterVariableGroupDataTable EncounterVariableGroup {
            get {
                return this.tableEncounterVariableGroup;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "VariableGroupStatusDataSet";
            this.tableProjectSubjectVariableGroup = new ProjectSubjectVariableGroupDataTable();
            base.Tables.Add(this.tableProjectSubjectVariableGroup);
            this.tableEncounterVariableGroup = new EncounterVariableGroupDataTable();
            base.Tables.Add(this.tableEncounterVariableGroup);
        }
        
        public partial class ProjectSubjectVariableGroupDataTable : global::System.Data.TypedTableBase<ProjectSubjectVariableGroupRow> {
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnVariableGroupName;
            
            private global::System.Data.DataColumn columnCategoryId;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnIsSigned;
            
            public ProjectSubjectVariableGroupDataTable() {
                this.TableName = "ProjectSubjectVariableGroup";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn IsSignedColumn {
                get {
                    return this.columnIsSigned;
                }
            }
            
            private void InitClass() {
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnVariableGroupName = new global::System.Data.DataColumn("VariableGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupName);
                this.columnCategoryId = new global::System.Data.DataColumn("CategoryId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCategoryId);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnIsSigned = new global::System.Data.DataColumn("IsSigned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSigned);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new ProjectSubjectVariableGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(ProjectSubjectVariableGroupRow);
            }
        }
        
        public partial class ProjectSubjectVariableGroupRow : global::System.Data.DataRow {
            
            private ProjectSubjectVariableGroupDataTable tableProjectSubjectVariableGroup;
            
            internal ProjectSubjectVariableGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableProjectSubjectVariableGroup = ((ProjectSubjectVariableGroupDataTable)(this.Table));
            }
            
            public int VariableGroupId {
                get {
                    return ((int)(this[this.tableProjectSubjectVariableGroup.VariableGroupIdColumn]));
                }
                set {
                    this[this.tableProjectSubjectVariableGroup.VariableGroupIdColumn] = value;
                }
            }
            
            public int DataCompletionStatusId {
                get {
                    return ((int)(this[this.tableProjectSubjectVariableGroup.DataCompletionStatusIdColumn]));
                }
                set {
                    this[this.tableProjectSubjectVariableGroup.DataCompletionStatusIdColumn] = value;
                }
            }
            
            public bool IsSigned {
                get {
                    return ((bool)(this[this.tableProjectSubjectVariableGroup.IsSignedColumn]));
                }
                set {
                    this[this.tableProjectSubjectVariableGroup.IsSignedColumn] = value;
                }
            }
        }
        
        public partial class EncounterVariableGroupDataTable : global::System.Data.TypedTableBase<EncounterVariableGroupRow> {
            
            private global::System.Data.DataColumn columnDataCompletionStatusId;
            
            private global::System.Data.DataColumn columnVariableGroupName;
            
            private global::System.Data.DataColumn columnDisplayOrder;
            
            private global::System.Data.DataColumn columnEncounterId;
            
            private global::System.Data.DataColumn columnVariableGroupId;
            
            private global::System.Data.DataColumn columnIsSigned;
            
            public EncounterVariableGroupDataTable() {
                this.TableName = "EncounterVariableGroup";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn DataCompletionStatusIdColumn {
                get {
                    return this.columnDataCompletionStatusId;
                }
            }
            
            public global::System.Data.DataColumn EncounterIdColumn {
                get {
                    return this.columnEncounterId;
                }
            }
            
            public global::System.Data.DataColumn VariableGroupIdColumn {
                get {
                    return this.columnVariableGroupId;
                }
            }
            
            public global::System.Data.DataColumn IsSignedColumn {
                get {
                    return this.columnIsSigned;
                }
            }
            
            public EncounterVariableGroupRow FindByEncounterIdVariableGroupId(int EncounterId, int VariableGroupId) {
                return ((EncounterVariableGroupRow)(this.Rows.Find(new object[] {
                            EncounterId, VariableGroupId})));
            }
            
            private void InitClass() {
                this.columnDataCompletionStatusId = new global::System.Data.DataColumn("DataCompletionStatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDataCompletionStatusId);
                this.columnVariableGroupName = new global::System.Data.DataColumn("VariableGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupName);
                this.columnDisplayOrder = new global::System.Data.DataColumn("DisplayOrder", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDisplayOrder);
                this.columnEncounterId = new global::System.Data.DataColumn("EncounterId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEncounterId);
                this.columnVariableGroupId = new global::System.Data.DataColumn("VariableGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnVariableGroupId);
                this.columnIsSigned = new global::System.Data.DataColumn("IsSigned", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsSigned);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("EncounterVariableGroupKey1", new global::System.Data.DataColumn[] {
                                this.columnEncounterId, this.columnVariableGroupId}, true));
                this.columnEncounterId.AllowDBNull = false;
                this.columnVariableGroupId.AllowDBNull = false;
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new EncounterVariableGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(EncounterVariableGroupRow);
            }
        }
        
        public partial class EncounterVariableGroupRow : global::System.Data.DataRow {
            
            private EncounterVariableGroupDataTable tableEncounterVariableGroup;
            
            internal EncounterVariableGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableEncounterVariableGroup = ((EncounterVariableGroupDataTable)(this.Table));
            }
            
            public int DataCompletionStatusId {
                get {
                    try {
                        return ((int)(this[this.tableEncounterVariableGroup.DataCompletionStatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DataCompletionStatusId\' in table \'EncounterVariableGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableEncounterVariableGroup.DataCompletionStatusIdColumn] = value;
                }
            }
            
            public int EncounterId {
                get {
                    return ((int)(this[this.tableEncounterVariableGroup.EncounterIdColumn]));
                }
                set {
                    this[this.tableEncounterVariableGroup.EncounterIdColumn] = value;
                }
            }
            
            public int VariableGroupId {
                get {
                    return ((int)(this[this.tableEncounterVariableGroup.VariableGroupIdColumn]));
                }
                set {
                    this[this.tableEncounterVariableGroup.VariableGroupIdColumn] = value;
                }
            }
            
            public bool IsSigned {
                get {
                    return ((bool)(this[this.tableEncounterVariableGroup.IsSignedColumn]));
                }
                set {
                    this[this.tableEncounterVariableGroup.IsSignedColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
