/*
 * Maps one row of dbo.CurrentVariableGroup for LINQ to SQL. VariableGroupId is the sole primary
 * key, and the row also holds a nullable revision, a nullable identity value, a display order and
 * a GlobalId. Column setters skip equal values and otherwise wrap each field write in the base
 * class's OnPropertyChanging and OnPropertyChanged calls. LINQ to SQL fills the named Storage
 * fields directly on load, bypassing those setters. A shared ClassMetadata singleton lists the
 * same five columns.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.VariableGroups
{
    [Table(Name = "dbo.CurrentVariableGroup")]
    public class CurrentVariableGroup : CymeVik.Business.Core.PersistenceBase
    {
        
        private int _variableGroupId;
        
        private int? _revision;
        
        private int? _variableGroupIdentity;
        
        private int _displayOrder;

        /// <summary>
        /// Returns the one static ClassMetadata instance, the same object for every
        /// CurrentVariableGroup.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Returns the static cached type rather than calling GetType(), so a derived instance that
        /// does not override this still reports CurrentVariableGroup.
        /// </summary>
        public override System.Type GetEntityType()
{
            return _type;
        }

        /// <summary>
        /// A newly constructed group gets a new GlobalId here. When a row is loaded, LINQ to SQL
        /// sets this field from the GlobalId column through the Storage mapping.
        /// </summary>
        private Guid _globalId = System.Guid.NewGuid();

        #region Validation Logic

        #endregion

        #region Basic Data Access

        /// <summary>
        /// The debugger steps over this constructor and the field initializers it runs, the
        /// GlobalId generation included.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public CurrentVariableGroup()
        {
        }
        #endregion

        #region Dynamic Functions

       
        /// <summary>
        /// Resets only the base IsModified flag; no column value is changed or restored.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
       
        /// <summary>
        /// The shallow MemberwiseClone copies every instance field, the base class's included. The
        /// copy therefore shares the source's VariableGroupId and GlobalId, and its IsModified
        /// state is whatever the source held at the time of the call.
        /// </summary>
        public CurrentVariableGroup Clone()
        {
            return (CurrentVariableGroup)MemberwiseClone();
        }
        #endregion
        #region Column Properties
        /// <summary>
        /// VariableGroupId is the only primary key column, so LINQ to SQL identifies a
        /// CurrentVariableGroup row by this value alone.
        /// </summary>
        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariableGroupId
        {
            get { return _variableGroupId; }
            set
            {
                // An assignment equal to the current value returns without calling the change
                // hooks, so only real changes are signalled.
                if ((_variableGroupId != value)) 
                {
                    OnPropertyChanging("VariableGroupId");
                    _variableGroupId = value;
                    OnPropertyChanged("VariableGroupId");
                }
            }
        }
        [Column(Name = "Revision", Storage = "_revision", DbType = "int", IsPrimaryKey = false, CanBeNull = true)]
        public int? Revision
        {
            get { return _revision; }
            set
            {
                if ((_revision != value)) 
                {
                    OnPropertyChanging("Revision");
                    _revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }
        [Column(Name = "VariableGroupIdentity", Storage = "_variableGroupIdentity", DbType = "int", IsPrimaryKey = false, CanBeNull = true)]
        public int? VariableGroupIdentity
        {
            get { return _variableGroupIdentity; }
            set
            {
                if ((_variableGroupIdentity != value)) 
                {
                    OnPropertyChanging("VariableGroupIdentity");
                    _variableGroupIdentity = value;
                    OnPropertyChanged("VariableGroupIdentity");
                }
            }
        }
        /// <summary>
        /// DisplayOrder is a non-nullable int, so a group that is never given an order holds 0.
        /// </summary>
        [Column(Name = "DisplayOrder", Storage = "_displayOrder", IsPrimaryKey = false, CanBeNull = false, DbType = "int NOT NULL")]
        public int DisplayOrder
        {
            get { return _displayOrder; }
            set
            {
                if ((_displayOrder != value)) 
                {
                    OnPropertyChanging("DisplayOrder");
                    _displayOrder = value;
                    OnPropertyChanged("DisplayOrder");
                }
            }
        }
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public System.Guid GlobalId
        {
            get { return _globalId; }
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
        #endregion

        #region Child Sources

        private static readonly System.Type _type = typeof(CurrentVariableGroup);

        public class ClassMetadata
        { 
            private ClassMetadata()
            { 
            }
            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The second argument is true for the columns mapped as NOT NULL (VariableGroupId,
            /// DisplayOrder, GlobalId) and false for the nullable Revision and
            /// VariableGroupIdentity.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableGroupId = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableGroupId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Revision = new CymeVik.Common.Core.Entities.PropertyMetadata("Revision", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableGroupIdentity = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableGroupIdentity", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata DisplayOrder = new CymeVik.Common.Core.Entities.PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
        
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion
    }
}
