#pragma warning disable 1591

namespace CymeVik.Data.Xsd {
    
    
    public partial class TaskDataSet : global::System.Data.DataSet {
        
        private TaskDataTable tableTask;
        
        public TaskDataSet() {
            this.InitClass();
        }
        
        public TaskDataTable Task {
            get {
                return this.tableTask;
            }
        }
        
        private void InitClass() {
            this.DataSetName = "TaskDataSet";
            this.tableTask = new TaskDataTable();
            base.Tables.Add(this.tableTask);
        }
        
        public partial class TaskDataTable : global::System.Data.TypedTableBase<TaskRow> {
            
            private global::System.Data.DataColumn columnCustomerId;
            
            private global::System.Data.DataColumn columnDueDate;
            
            private global::System.Data.DataColumn columnIsForEntireDay;
            
            private global::System.Data.DataColumn columnPriorityId;
            
            private global::System.Data.DataColumn columnProjectId;
            
            private global::System.Data.DataColumn columnStatusId;
            
            private global::System.Data.DataColumn columnSubjectId;
            
            private global::System.Data.DataColumn columnTaskDescription;
            
            private global::System.Data.DataColumn columnTaskId;
            
            private global::System.Data.DataColumn columnTaskName;
            
            private global::System.Data.DataColumn columnUserId;
            
            private global::System.Data.DataColumn columnLastUpdateUserId;
            
            private global::System.Data.DataColumn columnPriorityIdName;
            
            private global::System.Data.DataColumn columnStatusIdName;
            
            public TaskDataTable() {
                this.TableName = "Task";
                this.InitClass();
            }
            
            public global::System.Data.DataColumn CustomerIdColumn {
                get {
                    return this.columnCustomerId;
                }
            }
            
            public global::System.Data.DataColumn DueDateColumn {
                get {
                    return this.columnDueDate;
                }
            }
            
            public global::System.Data.DataColumn IsForEntireDayColumn {
                get {
                    return this.columnIsForEntireDay;
                }
            }
            
            public global::System.Data.DataColumn PriorityIdColumn {
                get {
                    return this.columnPriorityId;
                }
            }
            
            public global::System.Data.DataColumn ProjectIdColumn {
                get {
                    return this.columnProjectId;
                }
            }
            
            public global::System.Data.DataColumn StatusIdColumn {
                get {
                    return this.columnStatusId;
                }
            }
            
            public global::System.Data.DataColumn SubjectIdColumn {
                get {
                    return this.columnSubjectId;
                }
            }
            
            public global::System.Data.DataColumn TaskDescriptionColumn {
                get {
                    return this.columnTaskDescription;
                }
            }
            
            public global::System.Data.DataColumn TaskIdColumn {
                get {
                    return this.columnTaskId;
                }
            }
            
            public global::System.Data.DataColumn TaskNameColumn {
                get {
                    return this.columnTaskName;
                }
            }
            
            public global::System.Data.DataColumn UserIdColumn {
                get {
                    return this.columnUserId;
                }
            }
            
            public global::System.Data.DataColumn LastUpdateUserIdColumn {
                get {
                    return this.columnLastUpdateUserId;
                }
            }
            
            public global::System.Data.DataColumn PriorityIdNameColumn {
                get {
                    return this.columnPriorityIdName;
                }
            }
            
            public global::System.Data.DataColumn StatusIdNameColumn {
                get {
                    return this.columnStatusIdName;
                }
            }
            
            public int Count {
                get {
                    return this.Rows.Count;
                }
            }
            
            public TaskRow this[int index] {
                get {
                    return ((TaskRow)(this.Rows[index]));
                }
            }
            
            public void AddTaskRow(TaskRow row) {
                this.Rows.Add(row);
            }
            
            private void InitClass() {
                this.columnCustomerId = new global::System.Data.DataColumn("CustomerId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnCustomerId);
                this.columnDueDate = new global::System.Data.DataColumn("DueDate", typeof(global::System.DateTime), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnDueDate);
                this.columnIsForEntireDay = new global::System.Data.DataColumn("IsForEntireDay", typeof(bool), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnIsForEntireDay);
                this.columnPriorityId = new global::System.Data.DataColumn("PriorityId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityId);
                this.columnProjectId = new global::System.Data.DataColumn("ProjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnProjectId);
                this.columnStatusId = new global::System.Data.DataColumn("StatusId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStatusId);
                this.columnSubjectId = new global::System.Data.DataColumn("SubjectId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnSubjectId);
                this.columnTaskDescription = new global::System.Data.DataColumn("TaskDescription", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTaskDescription);
                this.columnTaskId = new global::System.Data.DataColumn("TaskId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTaskId);
                this.columnTaskName = new global::System.Data.DataColumn("TaskName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnTaskName);
                this.columnUserId = new global::System.Data.DataColumn("UserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnUserId);
                this.columnLastUpdateUserId = new global::System.Data.DataColumn("LastUpdateUserId", typeof(int), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnLastUpdateUserId);
                this.columnPriorityIdName = new global::System.Data.DataColumn("PriorityIdName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnPriorityIdName);
                this.columnStatusIdName = new global::System.Data.DataColumn("StatusIdName", typeof(string), null, global::System.Data.MappingType.Element);
                base.Columns.Add(this.columnStatusIdName);
            }
            
            public TaskRow NewTaskRow() {
                return ((TaskRow)(this.NewRow()));
            }
            
            protected override global::System.Data.DataRow NewRowFromBuilder(global::System.Data.DataRowBuilder builder) {
                return new TaskRow(builder);
            }
            
            protected override global::System.Type GetRowType() {
                return typeof(TaskRow);
            }
        }
        
        public partial class TaskRow : global::System.Data.DataRow {
            
            private TaskDataTable tableTask;
            
            internal TaskRow(global::System.Data.DataRowBuilder rb) : 
                    base(rb) {
                this.tableTask = ((TaskDataTable)(this.Table));
            }
            
            public int CustomerId {
                get {
                    try {
                        return ((int)(this[this.tableTask.CustomerIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'CustomerId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.CustomerIdColumn] = value;
                }
            }
            
            public global::System.DateTime DueDate {
                get {
                    try {
                        return ((global::System.DateTime)(this[this.tableTask.DueDateColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'DueDate\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.DueDateColumn] = value;
                }
            }
            
            public bool IsForEntireDay {
                get {
                    try {
                        return ((bool)(this[this.tableTask.IsForEntireDayColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'IsForEntireDay\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.IsForEntireDayColumn] = value;
                }
            }
            
            public int PriorityId {
                get {
                    try {
                        return ((int)(this[this.tableTask.PriorityIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PriorityId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.PriorityIdColumn] = value;
                }
            }
            
            public int ProjectId {
                get {
                    try {
                        return ((int)(this[this.tableTask.ProjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'ProjectId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.ProjectIdColumn] = value;
                }
            }
            
            public int StatusId {
                get {
                    try {
                        return ((int)(this[this.tableTask.StatusIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StatusId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.StatusIdColumn] = value;
                }
            }
            
            public int SubjectId {
                get {
                    try {
                        return ((int)(this[this.tableTask.SubjectIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'SubjectId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.SubjectIdColumn] = value;
                }
            }
            
            public string TaskDescription {
                get {
                    try {
                        return ((string)(this[this.tableTask.TaskDescriptionColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TaskDescription\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.TaskDescriptionColumn] = value;
                }
            }
            
            public int TaskId {
                get {
                    try {
                        return ((int)(this[this.tableTask.TaskIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TaskId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.TaskIdColumn] = value;
                }
            }
            
            public string TaskName {
                get {
                    try {
                        return ((string)(this[this.tableTask.TaskNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'TaskName\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.TaskNameColumn] = value;
                }
            }
            
            public int UserId {
                get {
                    try {
                        return ((int)(this[this.tableTask.UserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'UserId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.UserIdColumn] = value;
                }
            }
            
            public int LastUpdateUserId {
                get {
                    try {
                        return ((int)(this[this.tableTask.LastUpdateUserIdColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'LastUpdateUserId\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.LastUpdateUserIdColumn] = value;
                }
            }
            
            public string PriorityIdName {
                get {
                    try {
                        return ((string)(this[this.tableTask.PriorityIdNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'PriorityIdName\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.PriorityIdNameColumn] = value;
                }
            }
            
            public string StatusIdName {
                get {
                    try {
                        return ((string)(this[this.tableTask.StatusIdNameColumn]));
                    }
                    catch (global::System.InvalidCastException e) {
                        throw new global::System.Data.StrongTypingException("The value for column \'StatusIdName\' in table \'Task\' is DBNull.", e);
                    }
                }
                set {
                    this[this.tableTask.StatusIdNameColumn] = value;
                }
            }
            
            public bool IsCustomerIdNull() {
                return this.IsNull(this.tableTask.CustomerIdColumn);
            }
            
            public bool IsDueDateNull() {
                return this.IsNull(this.tableTask.DueDateColumn);
            }
            
            public bool IsIsForEntireDayNull() {
                return this.IsNull(this.tableTask.IsForEntireDayColumn);
            }
            
            public bool IsPriorityIdNull() {
                return this.IsNull(this.tableTask.PriorityIdColumn);
            }
            
            public bool IsProjectIdNull() {
                return this.IsNull(this.tableTask.ProjectIdColumn);
            }
            
            public bool IsStatusIdNull() {
                return this.IsNull(this.tableTask.StatusIdColumn);
            }
            
            public bool IsSubjectIdNull() {
                return this.IsNull(this.tableTask.SubjectIdColumn);
            }
            
            public bool IsTaskDescriptionNull() {
                return this.IsNull(this.tableTask.TaskDescriptionColumn);
            }
            
            public bool IsTaskIdNull() {
                return this.IsNull(this.tableTask.TaskIdColumn);
            }
            
            public bool IsTaskNameNull() {
                return this.IsNull(this.tableTask.TaskNameColumn);
            }
            
            public bool IsUserIdNull() {
                return this.IsNull(this.tableTask.UserIdColumn);
            }
        }
    }
}

#pragma warning restore 1591
