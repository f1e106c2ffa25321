/*
 * Maps one row of dbo.CurrentVariable for LINQ to SQL. VariableId is the sole primary key, and the
 * row also holds its group, a nullable revision, a nullable identity value and a GlobalId. Each
 * column setter writes its backing field only when the value differs, and calls the base class's
 * OnPropertyChanging before the write and OnPropertyChanged after it. Because each Column names a
 * Storage field, LINQ to SQL writes loaded values into those fields directly. A shared
 * ClassMetadata singleton describes the same five columns for code that works from metadata rather
 * than attributes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.VariableGroups
{
    [Table(Name = "dbo.CurrentVariable")]
    public class CurrentVariable : CymeVik.Business.Core.PersistenceBase
    {
        private int _variableId;
        private int? _revision;
        private int _variableGroupId;
        private int? _variableIdentity;

        /// <summary>
        /// Every instance returns the same ClassMetadata object, so the PropertyMetadata fields
        /// reached through it are shared by all CurrentVariable instances.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Returns the cached static typeof(CurrentVariable) rather than GetType(), so a derived
        /// instance that does not override this still reports CurrentVariable.
        /// </summary>
        public override System.Type GetEntityType()
{
            return _type;
        }

        /// <summary>
        /// The initializer runs on every construction, so a new object gets a fresh GlobalId. For a
        /// loaded row, the Storage mapping writes the stored GlobalId straight into this field,
        /// replacing the generated one without going through the setter.
        /// </summary>
        private Guid _globalId = System.Guid.NewGuid();

        /// <summary>
        /// The debugger steps over this constructor, including the field initializers that run as
        /// part of it, such as the GlobalId generation.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public CurrentVariable()
        {
        }

        #region Dynamic Functions

        /// <summary>
        /// Clears only the base IsModified flag and leaves every column value as it is.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
       
        /// <summary>
        /// MemberwiseClone makes a shallow copy of every field, those of the base class included.
        /// The clone therefore keeps the same VariableId key and the same GlobalId as the source.
        /// </summary>
        public CurrentVariable Clone()
        {
            return (CurrentVariable)MemberwiseClone();
        }
        #endregion

        #region Column Properties
        [Column(Name = "VariableId", Storage = "_variableId", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariableId
        {
            get { return _variableId; }
            set
            {
                // Equal values return early, so assigning the current VariableId again raises no
                // change notifications.
                if ((_variableId != value)) 
                {
                    OnPropertyChanging("VariableId");
                    _variableId = value;
                    OnPropertyChanged("VariableId");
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
        [Column(Name = "VariableGroupId", Storage = "_variableGroupId", IsPrimaryKey = false, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariableGroupId
        {
            get { return _variableGroupId; }
            set
            {
                if ((_variableGroupId != value)) 
                {
                    OnPropertyChanging("VariableGroupId");
                    _variableGroupId = value;
                    OnPropertyChanged("VariableGroupId");
                }
            }
        }
        [Column(Name = "VariableIdentity", Storage = "_variableIdentity", DbType = "int", IsPrimaryKey = false, CanBeNull = true)]
        public int? VariableIdentity
        {
            get { return _variableIdentity; }
            set
            {
                if ((_variableIdentity != value)) 
                {
                    OnPropertyChanging("VariableIdentity");
                    _variableIdentity = value;
                    OnPropertyChanged("VariableIdentity");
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
        private static readonly System.Type _type = typeof(CurrentVariable);

        public class ClassMetadata
        { 
            private ClassMetadata()
            { 
            }
            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The second argument is true for the three columns mapped as NOT NULL and false for
            /// the nullable Revision and VariableIdentity. The nullable columns are still described
            /// with typeof(int), not int?.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableId = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Revision = new CymeVik.Common.Core.Entities.PropertyMetadata("Revision", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableGroupId = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableGroupId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata VariableIdentity = new CymeVik.Common.Core.Entities.PropertyMetadata("VariableIdentity", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
        
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion
    }
}
