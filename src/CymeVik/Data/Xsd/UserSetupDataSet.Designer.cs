#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class UserSetupDataSet : global::System.Data.DataSet {
        
        private AllRolesDataTable tableAllRoles;
        
        private UserProjectDataTable tableUserProject;
        
        private UserProjectAttributeDataTable tableUserProjectAttribute;
        
        private UserRoleDataTable tableUserRole;
        
        private UserRoleProjectDataTable tableUserRoleProject;
        
        private UserRoleProjectSiteDataTable tableUserRoleProjectSite;
        
        private UsersDataTable tableUsers;
        
        public UserSetupDataSet() {
            this.InitClass();
        }
        
        public AllRolesDataTable AllRoles {
            get {
                return this.tableAllRoles;
            }
        }
        
        public UserProjectDataTable UserProject {
            get {
                return this.tableUserProject;
            }
        }
        
        public UserProjectAttributeDataTable UserProjectAttribute {
            get {
                return this.tableUserProjectAttribute;
            }
        }
        
        public UserRoleDataTable UserRole {
            get {
                return this.tableUserRole;
            }
        }
        
        public UserRoleProjectDataTable UserRoleProject {
            get {
                return this.tableUserRoleProject;
            }
        }
        
        public UserRoleProjectSiteDataTable UserRoleProjectSite {
            get {
                return this.tableUserRoleProjectSite;
            }
        }
        
        public UsersDataTable Users {
            get {
                return this.tableUsers;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "UserSetupDataSet";
            this.tableAllRoles = new AllRolesDataTable();
            base.Tables.Add(this.tableAllRoles);
            this.tableUserProject = new UserProjectDataTable();
            base.Tables.Add(this.tableUserProject);
            this.tableUserProjectAttribute = new UserProjectAttributeDataTable();
            base.Tables.Add(this.tableUserProjectAttribute);
            this.tableUserRole = new UserRoleDataTable();
            base.Tables.Add(this.tableUserRole);
            this.tableUserRoleProject = new UserRoleProjectDataTable();
            base.Tables.Add(this.tableUserRoleProject);
            this.tableUserRoleProjectSite = new UserRoleProjectSiteDataTable();
            base.Tables.Add(this.tableUserRoleProjectSite);
            this.tableUsers = new UsersDataTable();
            base.Tables.Add(this.tableUsers);
        }
        
        public partial class AllRolesDataTable : global::System.Data.TypedTableBase<AllRolesRow> {
            
            private global::System.Data.DataColumn columnRoleId;
            
            public AllRolesDataTable() {
                this.TableName = "AllRoles";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn RoleIdColumn {
                get {
                    return this.columnRoleId;
                }
            }
            
            private void InitClass() {
                this.columnRoleId = new global::System.Data.DataColumn("RoleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleId);
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new AllRolesRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(AllRolesRow);
            }
        }
        
        public partial class AllRolesRow : global::System.Data.DataRow {
            
            private AllRolesDataTable tableAllRoles;
            
            internal AllRolesRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableAllRoles = ((AllRolesDataTable)(this.Table));
            }
            
            public int RoleId {
                get {
                    try {
                        return ((int)(this[this.tableAllRoles.RoleIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleId\' in table \'AllRoles\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableAllRoles.RoleIdColumn] = value;
                }
            }
        }
        
        public partial class UserProjectDataTable : global::System.Data.TypedTableBase<UserProjectRow> {
            
            private global::System.Data.DataColumn columnAliasFirstName;
            
            private global::System.Data.DataColumn columnAliasLastName;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnUserId;
            
            public UserProjectDataTable() {
                this.TableName = "UserProject";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AliasFirstNameColumn {
                get {
                    return this.columnAliasFirstName;
                }
            }
            
            public global::System.Data.DataColumn AliasLastNameColumn {
                get {
                    return this.columnAliasLastName;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public void AddUserProjectRow(UserProjectRow row) {
                this.Rows.Add(row);
            }
            
            public UserProjectRow FindByProjectId(int ProjectId) {
                return ((UserProjectRow)(this.Rows.Find(new object[] {
                            ProjectId})));
            }
            
            private void InitClass() {
                this.columnAliasFirstName = new global::System.Data.DataColumn("AliasFirstName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasFirstName);
                this.columnAliasLastName = new global::System.Data.DataColumn("AliasLastName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAliasLastName);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UserProjectKey1", new global::System.Data.DataColumn[] {
                                this.columnProjectId}, true));
                this.columnProjectId.AllowDBNull = false;
                this.columnProjectId.Unique = true;
            }
            
            public UserProjectRow NewUserProjectRow() {
                return ((UserProjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserProjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserProjectRow);
            }
        }
        
        public partial class UserProjectRow : global::System.Data.DataRow {
            
            private UserProjectDataTable tableUserProject;
            
            internal UserProjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserProject = ((UserProjectDataTable)(this.Table));
            }
            
            public string AliasFirstName {
                get {
                    try {
                        return ((string)(this[this.tableUserProject.AliasFirstNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasFirstName\' in table \'UserProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProject.AliasFirstNameColumn] = value;
                }
            }
            
            public string AliasLastName {
                get {
                    try {
                        return ((string)(this[this.tableUserProject.AliasLastNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'AliasLastName\' in table \'UserProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProject.AliasLastNameColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    return ((int)(this[this.tableUserProject.ProjectIdColumn]));
                }
                set {
                    this[this.tableUserProject.ProjectIdColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUserProject.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'UserProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProject.UserIdColumn] = value;
                }
            }
            
            public bool IsAliasLastNameNull() {
                return this.IsNull(this.tableUserProject.AliasLastNameColumn);
            }
        }
        
        public partial class UserProjectAttributeDataTable : global::System.Data.TypedTableBase<UserProjectAttributeRow> {
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnSendNotifications;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnUserId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            public UserProjectAttributeDataTable() {
                this.TableName = "UserProjectAttribute";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn SendNotificationsColumn {
                get {
                    return this.columnSendNotifications;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public void AddUserProjectAttributeRow(UserProjectAttributeRow row) {
                this.Rows.Add(row);
            }
            
            public UserProjectAttributeRow FindByProjectId(int ProjectId) {
                return ((UserProjectAttributeRow)(this.Rows.Find(new object[] {
                            ProjectId})));
            }
            
            private void InitClass() {
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnSendNotifications = new global::System.Data.DataColumn("SendNotifications", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSendNotifications);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UserProjectAttributeKey1", new global::System.Data.DataColumn[] {
                                this.columnProjectId}, true));
                this.columnProjectId.AllowDBNull = false;
                this.columnProjectId.Unique = true;
            }
            
            public UserProjectAttributeRow NewUserProjectAttributeRow() {
                return ((UserProjectAttributeRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserProjectAttributeRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserProjectAttributeRow);
            }
        }
        
        public partial class UserProjectAttributeRow : global::System.Data.DataRow {
            
            private UserProjectAttributeDataTable tableUserProjectAttribute;
            
            internal UserProjectAttributeRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserProjectAttribute = ((UserProjectAttributeDataTable)(this.Table));
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUserProjectAttribute.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'UserProjectAttribute\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProjectAttribute.LastUpdateUserIdColumn] = value;
                }
            }
            
            public bool SendNotifications {
                get {
                    try {
                        return ((bool)(this[this.tableUserProjectAttribute.SendNotificationsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SendNotifications\' in table \'UserProjectAttribute\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProjectAttribute.SendNotificationsColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    return ((int)(this[this.tableUserProjectAttribute.ProjectIdColumn]));
                }
                set {
                    this[this.tableUserProjectAttribute.ProjectIdColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUserProjectAttribute.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'UserProjectAttribute\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserProjectAttribute.UserIdColumn] = value;
                }
            }
        }
        
        public partial class UserRoleDataTable : global::System.Data.TypedTableBase<UserRoleRow> {
            
            private global::System.Data.DataColumn columnRoleId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnRoleName;
            
            private global::System.Data.DataColumn columnUserId;
            
            public UserRoleDataTable() {
                this.TableName = "UserRole";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn RoleIdColumn {
                get {
                    return this.columnRoleId;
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
            
            public global::System.Data.DataColumn RoleNameColumn {
                get {
                    return this.columnRoleName;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public void AddUserRoleRow(UserRoleRow row) {
                this.Rows.Add(row);
            }
            
            public UserRoleRow FindByRoleId(int RoleId) {
                return ((UserRoleRow)(this.Rows.Find(new object[] {
                            RoleId})));
            }
            
            private void InitClass() {
                this.columnRoleId = new global::System.Data.DataColumn("RoleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnRoleName = new global::System.Data.DataColumn("RoleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleName);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UserRoleKey1", new global::System.Data.DataColumn[] {
                                this.columnRoleId}, true));
                this.columnRoleId.AllowDBNull = false;
                this.columnRoleId.Unique = true;
            }
            
            public UserRoleRow NewUserRoleRow() {
                return ((UserRoleRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserRoleRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserRoleRow);
            }
        }
        
        public partial class UserRoleRow : global::System.Data.DataRow {
            
            private UserRoleDataTable tableUserRole;
            
            internal UserRoleRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserRole = ((UserRoleDataTable)(this.Table));
            }
            
            public int RoleId {
                get {
                    return ((int)(this[this.tableUserRole.RoleIdColumn]));
                }
                set {
                    this[this.tableUserRole.RoleIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUserRole.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'UserRole\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRole.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRole.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'UserRole\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRole.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string RoleName {
                get {
                    try {
                        return ((string)(this[this.tableUserRole.RoleNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleName\' in table \'UserRole\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRole.RoleNameColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRole.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'UserRole\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRole.UserIdColumn] = value;
                }
            }
        }
        
        public partial class UserRoleProjectDataTable : global::System.Data.TypedTableBase<UserRoleProjectRow> {
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnRoleId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnRoleName;
            
            private global::System.Data.DataColumn columnUserId;
            
            public UserRoleProjectDataTable() {
                this.TableName = "UserRoleProject";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn RoleIdColumn {
                get {
                    return this.columnRoleId;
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
            
            public global::System.Data.DataColumn RoleNameColumn {
                get {
                    return this.columnRoleName;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public void AddUserRoleProjectRow(UserRoleProjectRow row) {
                this.Rows.Add(row);
            }
            
            public UserRoleProjectRow FindByRoleIdProjectId(int RoleId, int ProjectId) {
                return ((UserRoleProjectRow)(this.Rows.Find(new object[] {
                            RoleId, ProjectId})));
            }
            
            private void InitClass() {
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnRoleId = new global::System.Data.DataColumn("RoleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnRoleName = new global::System.Data.DataColumn("RoleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleName);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UserRoleProjectKey1", new global::System.Data.DataColumn[] {
                                this.columnRoleId, this.columnProjectId}, true));
                this.columnProjectId.AllowDBNull = false;
                this.columnRoleId.AllowDBNull = false;
            }
            
            public UserRoleProjectRow NewUserRoleProjectRow() {
                return ((UserRoleProjectRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserRoleProjectRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserRoleProjectRow);
            }
        }
        
        public partial class UserRoleProjectRow : global::System.Data.DataRow {
            
            private UserRoleProjectDataTable tableUserRoleProject;
            
            internal UserRoleProjectRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserRoleProject = ((UserRoleProjectDataTable)(this.Table));
            }
            
            public int ProjectId {
                get {
                    return ((int)(this[this.tableUserRoleProject.ProjectIdColumn]));
                }
                set {
                    this[this.tableUserRoleProject.ProjectIdColumn] = value;
                }
            }
            
            public int RoleId {
                get {
                    return ((int)(this[this.tableUserRoleProject.RoleIdColumn]));
                }
                set {
                    this[this.tableUserRoleProject.RoleIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUserRoleProject.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'UserRoleProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProject.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProject.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'UserRoleProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProject.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string RoleName {
                get {
                    try {
                        return ((string)(this[this.tableUserRoleProject.RoleNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleName\' in table \'UserRoleProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProject.RoleNameColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProject.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'UserRoleProject\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProject.UserIdColumn] = value;
                }
            }
        }
        
        public partial class UserRoleProjectSiteDataTable : global::System.Data.TypedTableBase<UserRoleProjectSiteRow> {
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnRoleId;
            
            private global::System.Data.DataColumn columnSiteId;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnRoleName;
            
            private global::System.Data.DataColumn columnSiteCode;
            
            private global::System.Data.DataColumn columnUserId;
            
            public UserRoleProjectSiteDataTable() {
                this.TableName = "UserRoleProjectSite";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn RoleIdColumn {
                get {
                    return this.columnRoleId;
                }
            }
            
            public global::System.Data.DataColumn SiteIdColumn {
                get {
                    return this.columnSiteId;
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
            
            public global::System.Data.DataColumn RoleNameColumn {
                get {
                    return this.columnRoleName;
                }
            }
            
            public global::System.Data.DataColumn SiteCodeColumn {
                get {
                    return this.columnSiteCode;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public void AddUserRoleProjectSiteRow(UserRoleProjectSiteRow row) {
                this.Rows.Add(row);
            }
            
            public UserRoleProjectSiteRow FindByRoleIdProjectIdSiteId(int RoleId, int ProjectId, int SiteId) {
                return ((UserRoleProjectSiteRow)(this.Rows.Find(new object[] {
                            RoleId, ProjectId, SiteId})));
            }
            
            private void InitClass() {
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnRoleId = new global::System.Data.DataColumn("RoleId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleId);
                this.columnSiteId = new global::System.Data.DataColumn("SiteId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteId);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnRoleName = new global::System.Data.DataColumn("RoleName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnRoleName);
                this.columnSiteCode = new global::System.Data.DataColumn("SiteCode", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSiteCode);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.Constraints.Add(new global::System.Data.UniqueConstraint("UserRoleProjectSiteKey1", new global::System.Data.DataColumn[] {
                                this.columnRoleId, this.columnProjectId, this.columnSiteId}, true));
                this.columnProjectId.AllowDBNull = false;
                this.columnRoleId.AllowDBNull = false;
                this.columnSiteId.AllowDBNull = false;
            }
            
            public UserRoleProjectSiteRow NewUserRoleProjectSiteRow() {
                return ((UserRoleProjectSiteRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new UserRoleProjectSiteRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(UserRoleProjectSiteRow);
            }
        }
        
        public partial class UserRoleProjectSiteRow : global::System.Data.DataRow {
            
            private UserRoleProjectSiteDataTable tableUserRoleProjectSite;
            
            internal UserRoleProjectSiteRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableUserRoleProjectSite = ((UserRoleProjectSiteDataTable)(this.Table));
            }
            
            public int ProjectId {
                get {
                    return ((int)(this[this.tableUserRoleProjectSite.ProjectIdColumn]));
                }
                set {
                    this[this.tableUserRoleProjectSite.ProjectIdColumn] = value;
                }
            }
            
            public int RoleId {
                get {
                    return ((int)(this[this.tableUserRoleProjectSite.RoleIdColumn]));
                }
                set {
                    this[this.tableUserRoleProjectSite.RoleIdColumn] = value;
                }
            }
            
            public int SiteId {
                get {
                    return ((int)(this[this.tableUserRoleProjectSite.SiteIdColumn]));
                }
                set {
                    this[this.tableUserRoleProjectSite.SiteIdColumn] = value;
                }
            }
            
            public global::System.DateTime LastUpdateDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUserRoleProjectSite.LastUpdateDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateDate\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.LastUpdateDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProjectSite.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string RoleName {
                get {
                    try {
                        return ((string)(this[this.tableUserRoleProjectSite.RoleNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'RoleName\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.RoleNameColumn] = value;
                }
            }
            
            public string SiteCode {
                get {
                    try {
                        return ((string)(this[this.tableUserRoleProjectSite.SiteCodeColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SiteCode\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.SiteCodeColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableUserRoleProjectSite.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'UserRoleProjectSite\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUserRoleProjectSite.UserIdColumn] = value;
                }
            }
        }
        
        public partial class UsersDataTable : global::System.Data.TypedTableBase<UsersRow> {
            
            private global::System.Data.DataColumn columnAbVersion;
            
            private global::System.Data.DataColumn columnCreationDate;
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnEmailAddress;
            
            private global::System.Data.DataColumn columnEmail;
            
            private global::System.Data.DataColumn columnFailedLoginAttempts;
            
            private global::System.Data.DataColumn columnFirstName;
            
            private global::System.Data.DataColumn columnGlobalId;
            
            private global::System.Data.DataColumn columnHasPhoto;
            
            private global::System.Data.DataColumn columnIpExclusionFilter;
            
            private global::System.Data.DataColumn columnIpInclusionFilter;
            
            private global::System.Data.DataColumn columnIsActive;
            
            private global::System.Data.DataColumn columnIsServiceAccount;
            
            private global::System.Data.DataColumn columnIsVerified;
            
            private global::System.Data.DataColumn columnLastLoginDate;
            
            private global::System.Data.DataColumn columnLastName;
            
            private global::System.Data.DataColumn columnLastPasswordChangeDate;
            
            private global::System.Data.DataColumn columnLastUpdateDate;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnLoginName;
            
            private global::System.Data.DataColumn columnMiddleInitial;
            
            private global::System.Data.DataColumn columnMultiFactorAuthentication;
            
            private global::System.Data.DataColumn columnPassword;
            
            private global::System.Data.DataColumn columnPrimaryCustomerId;
            
            private global::System.Data.DataColumn columnReceiveEmailNotifications;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnTitle;
            
            private global::System.Data.DataColumn columnUserId;
            
            private global::System.Data.DataColumn columnUsername;
            
            private global::System.Data.DataColumn columnUserTypeId;
            
            private global::System.Data.DataColumn columnSessionTimeoutMinutes;
            
            public UsersDataTable() {
                this.TableName = "Users";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn AbVersionColumn {
                get {
                    return this.columnAbVersion;
                }
            }
            
            public global::System.Data.DataColumn CreationDateColumn {
                get {
                    return this.columnCreationDate;
                }
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn EmailAddressColumn {
                get {
                    return this.columnEmailAddress;
                }
            }
            
            public global::System.Data.DataColumn EmailColumn {
                get {
                    return this.columnEmail;
                }
            }
            
            public global::System.Data.DataColumn FailedLoginAttemptsColumn {
                get {
                    return this.columnFailedLoginAttempts;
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
            
            public global::System.Data.DataColumn HasPhotoColumn {
                get {
                    return this.columnHasPhoto;
                }
            }
            
            public global::System.Data.DataColumn IpExclusionFilterColumn {
                get {
                    return this.columnIpExclusionFilter;
                }
            }
            
            public global::System.Data.DataColumn IpInclusionFilterColumn {
                get {
                    return this.columnIpInclusionFilter;
                }
            }
            
            public global::System.Data.DataColumn IsActiveColumn {
                get {
                    return this.columnIsActive;
                }
            }
            
            public global::System.Data.DataColumn IsServiceAccountColumn {
                get {
                    return this.columnIsServiceAccount;
                }
            }
            
            public global::System.Data.DataColumn IsVerifiedColumn {
                get {
                    return this.columnIsVerified;
                }
            }
            
            public global::System.Data.DataColumn LastLoginDateColumn {
                get {
                    return this.columnLastLoginDate;
                }
            }
            
            public global::System.Data.DataColumn LastNameColumn {
                get {
                    return this.columnLastName;
                }
            }
            
            public global::System.Data.DataColumn LastPasswordChangeDateColumn {
                get {
                    return this.columnLastPasswordChangeDate;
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
            
            public global::System.Data.DataColumn LoginNameColumn {
                get {
                    return this.columnLoginName;
                }
            }
            
            public global::System.Data.DataColumn MiddleInitialColumn {
                get {
                    return this.columnMiddleInitial;
                }
            }
            
            public global::System.Data.DataColumn MultiFactorAuthenticationColumn {
                get {
                    return this.columnMultiFactorAuthentication;
                }
            }
            
            public global::System.Data.DataColumn PasswordColumn {
                get {
                    return this.columnPassword;
                }
            }
            
            public global::System.Data.DataColumn PrimaryCustomerIdColumn {
                get {
                    return this.columnPrimaryCustomerId;
                }
            }
            
            public global::System.Data.DataColumn ReceiveEmailNotificationsColumn {
                get {
                    return this.columnReceiveEmailNotifications;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn TitleColumn {
                get {
                    return this.columnTitle;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public global::System.Data.DataColumn UsernameColumn {
                get {
                    return this.columnUsername;
                }
            }
            
            public global::System.Data.DataColumn UserTypeIdColumn {
                get {
                    return this.columnUserTypeId;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public UsersRow this[int index] {
                get {
                    return ((UsersRow)(this.Rows[index]));
                }
            }
            
            public void AddUsersRow(UsersRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnAbVersion = new global::System.Data.DataColumn("AbVersion", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnAbVersion);
                this.columnCreationDate = new global::System.Data.DataColumn("CreationDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCreationDate);
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnEmailAddress = new global::System.Data.DataColumn("EmailAddress", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmailAddress);
                this.columnEmail = new global::System.Data.DataColumn("Email", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnEmail);
                this.columnFailedLoginAttempts = new global::System.Data.DataColumn("FailedLoginAttempts", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFailedLoginAttempts);
                this.columnFirstName = new global::System.Data.DataColumn("FirstName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnFirstName);
                this.columnGlobalId = new global::System.Data.DataColumn("GlobalId", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnGlobalId);
                this.columnHasPhoto = new global::System.Data.DataColumn("HasPhoto", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnHasPhoto);
                this.columnIpExclusionFilter = new global::System.Data.DataColumn("IpExclusionFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIpExclusionFilter);
                this.columnIpInclusionFilter = new global::System.Data.DataColumn("IpInclusionFilter", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIpInclusionFilter);
                this.columnIsActive = new global::System.Data.DataColumn("IsActive", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsActive);
                this.columnIsServiceAccount = new global::System.Data.DataColumn("IsServiceAccount", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsServiceAccount);
                this.columnIsVerified = new global::System.Data.DataColumn("IsVerified", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsVerified);
                this.columnLastLoginDate = new global::System.Data.DataColumn("LastLoginDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastLoginDate);
                this.columnLastName = new global::System.Data.DataColumn("LastName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastName);
                this.columnLastPasswordChangeDate = new global::System.Data.DataColumn("LastPasswordChangeDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastPasswordChangeDate);
                this.columnLastUpdateDate = new global::System.Data.DataColumn("LastUpdateDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateDate);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnLoginName = new global::System.Data.DataColumn("LoginName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLoginName);
                this.columnMiddleInitial = new global::System.Data.DataColumn("MiddleInitial", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMiddleInitial);
                this.columnMultiFactorAuthentication = new global::System.Data.DataColumn("MultiFactorAuthentication", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnMultiFactorAuthentication);
                this.columnPassword = new global::System.Data.DataColumn("Password", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPassword);
                this.columnPrimaryCustomerId = new global::System.Data.DataColumn("PrimaryCustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPrimaryCustomerId);
                this.columnReceiveEmailNotifications = new global::System.Data.DataColumn("ReceiveEmailNotifications", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnReceiveEmailNotifications);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnTitle = new global::System.Data.DataColumn("Title", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTitle);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.columnUsername = new global::System.Data.DataColumn("Username", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUsername);
                this.columnUserTypeId = new global::System.Data.DataColumn("UserTypeId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserTypeId);
                this.columnSessionTimeoutMinutes = new global::System.Data.DataColumn("SessionTimeoutMinutes", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSessionTimeoutMinutes);
                this.columnUserId.AutoIncrement = true;
                this.columnUserId.AutoIncrementSeed = -1;
                this.columnUserId.AutoIncrementStep = -1;
            }
            
            public UsersRow NewUsersRow() {
                return ((UsersRow)(this.NewRow()));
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
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableUsers.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.CustomerIdColumn] = value;
                }
            }
            
            public string EmailAddress {
                get {
                    try {
                        return ((string)(this[this.tableUsers.EmailAddressColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'EmailAddress\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.EmailAddressColumn] = value;
                }
            }
            
            public string Email {
                get {
                    try {
                        return ((string)(this[this.tableUsers.EmailColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Email\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.EmailColumn] = value;
                }
            }
            
            public int FailedLoginAttempts {
                get {
                    try {
                        return ((int)(this[this.tableUsers.FailedLoginAttemptsColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'FailedLoginAttempts\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.FailedLoginAttemptsColumn] = value;
                }
            }
            
            public bool IsActive {
                get {
                    try {
                        return ((bool)(this[this.tableUsers.IsActiveColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsActive\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.IsActiveColumn] = value;
                }
            }
            
            public bool IsVerified {
                get {
                    try {
                        return ((bool)(this[this.tableUsers.IsVerifiedColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsVerified\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.IsVerifiedColumn] = value;
                }
            }
            
            public global::System.DateTime LastPasswordChangeDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableUsers.LastPasswordChangeDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastPasswordChangeDate\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.LastPasswordChangeDateColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableUsers.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string LoginName {
                get {
                    try {
                        return ((string)(this[this.tableUsers.LoginNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LoginName\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.LoginNameColumn] = value;
                }
            }
            
            public bool MultiFactorAuthentication {
                get {
                    try {
                        return ((bool)(this[this.tableUsers.MultiFactorAuthenticationColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'MultiFactorAuthentication\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.MultiFactorAuthenticationColumn] = value;
                }
            }
            
            public string Password {
                get {
                    try {
                        return ((string)(this[this.tableUsers.PasswordColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Password\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.PasswordColumn] = value;
                }
            }
            
            public int PrimaryCustomerId {
                get {
                    try {
                        return ((int)(this[this.tableUsers.PrimaryCustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PrimaryCustomerId\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.PrimaryCustomerIdColumn] = value;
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
            
            public string Username {
                get {
                    try {
                        return ((string)(this[this.tableUsers.UsernameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'Username\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.UsernameColumn] = value;
                }
            }
            
            public int UserTypeId {
                get {
                    try {
                        return ((int)(this[this.tableUsers.UserTypeIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserTypeId\' in table \'Users\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableUsers.UserTypeIdColumn] = value;
                }
            }
        }
    }
}

#pragma warning restore 1591
