#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class UserGroupDataSet : global::System.Data.DataSet {
        
        private UserGroupDataTable tableUserGroup;
        
        public UserGroupDataSet() {
            this.InitClass();
        }
        
        public UserGroupDataTable UserGroup {
            get {
                return this.tableUserGroup;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "UserGroupDataSet";
            this.tableUserGroup = new UserGroupDataTable();
            base.Tables.Add(this.tableUserGroup);
        }
        
        public partial class UserGroupDataTable : global::System.Data.TypedTableBase<UserGroupRow> {
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnUserGroupId;
            
            private global::System.Data.DataColumn columnUserGroupName;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public UserGroupDataTable() {
                this.TableName = "UserGroup";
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
            
            public global::System.Data.DataColumn UserGroupIdColumn {
                get {
                    return this.columnUserGroupId;
                }
            }
            
            public global::System.Data.DataColumn UserGroupNameColumn {
                get {
                    return this.columnUserGroupName;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public UserGroupRow this[int index] {
                get {
                    return ((UserGroupRow)(this.Rows[index]));
                }
            }
            
            public void AddUserGroupRow(UserGroupRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnUserGroupId = new global::System.Data.DataColumn("UserGroupId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserGroupId);
                this.columnUserGroupName = new global::System.Data.DataColumn("UserGroupName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserGroupName);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
            }
            
            public UserGroupRow NewUserGroupRow() {
                return ((UserGroupRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserGroupRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserGroupRow);
            }
        }
        
        public partial class UserGroupRow : global::System.Data.DataRow {
            
            private UserGroupDataTable tableUserGroup;
            
            internal UserGroupRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserGroup = ((UserGroupDataTable)(this.Table));
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUserGroup.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'UserGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserGroup.LastUpdateUserIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableUserGroup.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'UserGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserGroup.ProjectIdColumn] = value;
                }
            }
            
            public int UserGroupId {
                get {
                    try {
                        return ((int)(this[this.tableUserGroup.UserGroupIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserGroupId\' in table \'UserGroup\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserGroup.UserGroupIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
