/*
 * Maps a row of dbo.CurrentVariablePickListElement through LINQ to SQL: a primary key, a nullable
 * revision and a global id. Each value is held in a private field and exposed by a property whose
 * setter raises OnPropertyChanging and OnPropertyChanged only when the value actually changes.
 * Reset clears IsModified, Clone makes a shallow copy, and a nested ClassMetadata singleton lists
 * one PropertyMetadata per column.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.VariableGroups
{
    /// <summary>
    /// The Storage names on the Column attributes let LINQ to SQL fill the fields directly when it
    /// loads a row, without running the setters or raising notifications.
    /// </summary>
    [Table(Name = "dbo.CurrentVariablePickListElement")]
    public class CurrentVariablePickListElement : PersistenceBase
    {
        //---------------------------------------------------------
        // Variables/Properties
        //---------------------------------------------------------
        private int _variablePickListElementId;
        private int? _revision;
        private Guid _globalId;

        //---------------------------------------------------------
        // Metadata
        //---------------------------------------------------------
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance;  }
        }

        public override Type GetEntityType()
        {
            // Returns the cached typeof(CurrentVariablePickListElement) rather than GetType(), so
            // the reported type does not vary with the runtime type.
            return _type;
        }
            
        //---------------------------------------------------------
        // Constructors
        //---------------------------------------------------------
        [DebuggerStepThrough]
        public CurrentVariablePickListElement() 
        {
        }

        // Used by the repository when retrieving it from the rep's identity map
        public void Reset()
        {
            // Leaves the three column values untouched; only the modified flag is reset.
            IsModified = false;
        }

        public CurrentVariablePickListElement Clone()
        {
            // Shallow copy: the int, nullable int and Guid fields are copied by value and no
            // setter runs, so the clone raises no notifications.
            CurrentVariablePickListElement clone = (CurrentVariablePickListElement)this.MemberwiseClone();
            return clone;
        }
   
        //---------------------------------------------------------
        // Public Properties
        //---------------------------------------------------------
        [Column(Name = "VariablePickListElementId", Storage="_variablePickListElementId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int VariablePickListElementId
        {
            // Unlike the identity keys in the other entities, this key has no IsDbGenerated flag.
            // Its value has to be set by the caller before insert rather than assigned by the
            // database.
            get { return _variablePickListElementId; }
            set
            {
                if (_variablePickListElementId != value)
                {
                    OnPropertyChanging("VariablePickListElementId");
                    _variablePickListElementId = value;
                    OnPropertyChanged("VariablePickListElementId");
                }
            }
        }

        [Column(Name = "Revision", Storage="_revision", DbType="int")]
        public int? Revision
        {
            get { return _revision; }
            set
            {
                // The lifted comparison treats null to null as no change, while 3 to null or null
                // to 3 raises both events.
                if (_revision != value)
                {
                    OnPropertyChanging("Revision");
                    _revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        [Column(Name = "GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
                // Guid equality compares all 16 bytes, so only a genuinely different id is stored
                // and announced.
                if (_globalId != value)
                {
                    OnPropertyChanging("GlobalId");
                    _globalId = value;
                    OnPropertyChanged("GlobalId");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
        }      

      
        //---------------------------------------------------------
        // ClassMetadata
        //---------------------------------------------------------

        public class ClassMetadata
        {
            //---------------------------------------------------------
            // Variable/Properties
            //---------------------------------------------------------
            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// True matches the NOT NULL key column; a null length is recorded because the column
            /// is not a string.
            /// </summary>
            public PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", true, null, typeof(Int32));
            /// <summary>
            /// False here matches the nullable Revision column, while the recorded type is Int32
            /// rather than int?.
            /// </summary>
            public PropertyMetadata Revision = new PropertyMetadata("Revision", false, null, typeof(Int32));
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid));

            //---------------------------------------------------------
            // Constructors
            //---------------------------------------------------------
            private ClassMetadata()
            {
            }

            //---------------------------------------------------------
            // Public Properties
            //---------------------------------------------------------
            public static ClassMetadata Instance
            {
              // Returns the single instance built by the static field initializer.
              get { return _instance; }
            }
        }

        /// <summary>
        /// Cached once and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(CurrentVariablePickListElement);
    }
}
