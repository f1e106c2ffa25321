using System;
using System.Data;
using System.Data.Common;
using System.Data.Linq.Mapping;
using System.Data.Linq;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Security.Permissions;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Conversations
{
    partial class Conversation
    {
        private int _conversationId;
        private int _customerId;
        private int _projectId;
        private int _createByUserId;
        private string _topic;
        private System.DateTime _createDate;
        private int? _closeByUserId;
        private System.DateTime? _closeDate;
        private System.DateTime _lastUpdateDate;
        private System.Guid _globalId = System.Guid.NewGuid();

        [System.Diagnostics.DebuggerStepThrough]
        public Conversation()
        {
            OnCreated();
        }

        public void Reset()
        {
            IsModified = false;
        }

        public Conversation Clone()
        {
            return (Conversation)MemberwiseClone();
        }

        #region Generated Persistence Properties
        [Column(Name = "ConversationId", Storage = "_conversationId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int ConversationId
        {
            get
            {
                return _conversationId;
            }
            set
            {
                if ((_conversationId != value))
                {
                    OnPropertyChanging("ConversationId");
                    _conversationId = value;
                    OnPropertyChanged("ConversationId");
                }
            }
        }
        
        [Column(Name = "CustomerId", Storage = "_customerId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                if ((_customerId != value))
                {
                    OnPropertyChanging("CustomerId");
                    _customerId = value;
                    OnPropertyChanged("CustomerId");
                }
            }
        }
        
        [Column(Name = "ProjectId", Storage = "_projectId", DbType = "int NOT NULL", CanBeNull = false)]
        public int ProjectId
        {
            get
            {
                return _projectId;
            }
            set
            {
                if ((_projectId != value))
                {
                    OnPropertyChanging("ProjectId");
                    _projectId = value;
                    OnPropertyChanged("ProjectId");
                }
            }
        }
        
        [Column(Name = "CreateByUserId", Storage = "_createByUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int CreateByUserId
        {
            get
            {
                return _createByUserId;
            }
            set
            {
                if ((_createByUserId != value))
                {
                    OnPropertyChanging("CreateByUserId");
                    _createByUserId = value;
                    OnPropertyChanged("CreateByUserId");
                }
            }
        }
        
        [Column(Name = "Topic", Storage = "_topic", DbType = "varchar(80) NOT NULL", CanBeNull = false)]
        public string Topic
        {
            get
            {
                return _topic;
            }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if ((_topic != value))
                {
                    OnPropertyChanging("Topic");
                    _topic = value;
                    OnPropertyChanged("Topic");
                }
            }
        }
        
        [Column(Name = "CreateDate", Storage = "_createDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public System.DateTime CreateDate
        {
            get
            {
                return _createDate;
            }
            set
            {
                if ((_createDate != value))
                {
                    OnPropertyChanging("CreateDate");
                    _createDate = value;
                    OnPropertyChanged("CreateDate");
                }
            }
        }
        
        [Column(Name = "CloseByUserId", Storage = "_closeByUserId", DbType = "int")]
        public int? CloseByUserId
        {
            get
            {
                return _closeByUserId;
            }
            set
            {
                if ((_closeByUserId != value))
                {
                    OnPropertyChanging("CloseByUserId");
                    _closeByUserId = value;
                    OnPropertyChanged("CloseByUserId");
                }
            }
        }
        
        [Column(Name="CloseDate", Storage="_closeDate", DbType="datetime")]
        public System.DateTime? CloseDate
        {
            get
            {
                return _closeDate;
            }
            set
            {
                if ((_closeDate != value))
                {
                    OnPropertyChanging("CloseDate");
                    _closeDate = value;
                    OnPropertyChanged("CloseDate");
                }
            }
        }
        
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public System.Guid GlobalId
        {
            get
            {
                return _globalId;
            }
            set
            {
                if ((_globalId != value))
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }
        
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public System.DateTime LastUpdateDate
        {
            get
            {
                return _lastUpdateDate;
            }
            set
            {
                if ((_lastUpdateDate != value))
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }
        #endregion
        #region Extensibility Method Definitions
        private void OnCreated() { SqlDateTime dateTimeField = SqlDateTime.MinValue; LastUpdateDate= dateTimeField.Value; }
        #endregion
    

    }
}
