#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class UserListDataSet : global::System.Data.DataSet {
        
        private UsersDataTable tableUsers;
        
        public UserListDataSet() {
            this.InitClass();
        }
        
        public UsersDataTable Users {
            get {
                return this.tableUsers;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "UserListDataSet";
            this.tableUsers = new UsersDataTable();
            base.Tables.Add(this.tableUsers);
        }
        
        public partial class UsersDataTable : global::System.Data.TypedTableBase<UsersRow> {
            
            private global::System.Data.DataColumn columnIsInProject;
            
            private global::System.Data.DataColumn columnUserId;
            
            public UsersDataTable() {
                this.TableName = "Users";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn IsInProjectColumn {
                get {
                    return this.columnIsInProject;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            private void InitClass() {
                this.columnIsInProject = new global::System.Data.DataColumn("IsInProject", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsInProject);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UsersRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UsersRow);
            }
        }
        
        public partial class UsersRow : global::System.Data.DataRow {
            
            private UsersDataTable tableUsers;
            
            internal UsersRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUsers = ((UsersDataTable)(this.Table));
            }
            
            public bool IsInProject {
                get {
                    try {
                        return ((bool)(this[this.tableUsers.IsInProjectColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsInProject\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.IsInProjectColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUsers.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.UserIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
