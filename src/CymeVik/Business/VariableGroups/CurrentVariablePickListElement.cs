/*
 * Maps one row of dbo.CurrentVariablePickListElement for LINQ to SQL with three columns: the
 * element id as primary key, a nullable revision and a GlobalId. The setters write their Storage
 * field only on a real change, raising the base class's changing and changed notifications around
 * the write. LINQ to SQL writes loaded values into those Storage fields directly. ClassMetadata
 * exposes one shared PropertyMetadata per column.
 */
using System;
using System.Data.Linq.Mapping;
using System.Web.UI;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.VariableGroups
{
    [Table(Name = "dbo.CurrentVariablePickListElement")]
    public class CurrentVariablePickListElement : CymeVik.Business.Core.PersistenceBase
    {
        private int _variablePickListElementId;
        
        private int? _revision;

        /// <summary>
        /// All instances return the same ClassMetadata singleton.
        /// </summary>
        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        /// <summary>
        /// Returns the static typeof(CurrentVariablePickListElement) cached in _type, not the
        /// runtime type of the instance.
        /// </summary>
        public override System.Type GetEntityType()
{
            return _type;
        }

        /// <summary>
        /// A fresh GlobalId is generated for each new object. For a loaded row, the mapped GlobalId
        /// column is written into this field in its place.
        /// </summary>
        private Guid _globalId = System.Guid.NewGuid();

        #region Validation Logic

        #endregion

        #region Basic Data Access

        /// <summary>
        /// The debugger steps over this constructor, including its field initializers.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        public CurrentVariablePickListElement()
        {
        }
        #endregion

        #region Dynamic Functions


        public void Reset()
        {
            IsModified = false;
        }
       
        /// <summary>
        /// Shallow MemberwiseClone: every field is copied as it stands, so the clone carries the
        /// same key, revision and GlobalId as the source.
        /// </summary>
        public CurrentVariablePickListElement Clone()
        {
            return (CurrentVariablePickListElement)MemberwiseClone();
        }
        #endregion
        #region Column Properties
        [Column(Name = "VariablePickListElementId", Storage = "_variablePickListElementId", IsPrimaryKey = true, CanBeNull = false, DbType = "int NOT NULL")]
        public int VariablePickListElementId
        {
            get { return _variablePickListElementId; }
            set
            {
                // Setting the value it already holds makes no change and raises neither
                // notification.
                if ((_variablePickListElementId != value)) 
                {
                    OnPropertyChanging("VariablePickListElementId");
                    _variablePickListElementId = value;
                    OnPropertyChanged("VariablePickListElementId");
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

        private static readonly System.Type _type = typeof(CurrentVariablePickListElement);

        public class ClassMetadata
        { 
            private ClassMetadata()
            { 
            }
            public static ClassMetadata Instance { get { return _instance; } }

            /// <summary>
            /// The second argument is true for the NOT NULL key and GlobalId and false for the
            /// nullable Revision. Revision is described with typeof(int), not int?.
            /// </summary>
            public CymeVik.Common.Core.Entities.PropertyMetadata VariablePickListElementId = new CymeVik.Common.Core.Entities.PropertyMetadata("VariablePickListElementId", true, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata Revision = new CymeVik.Common.Core.Entities.PropertyMetadata("Revision", false, null, typeof(int), false);
            public CymeVik.Common.Core.Entities.PropertyMetadata GlobalId = new CymeVik.Common.Core.Entities.PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
        
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
        #endregion
    }
}
