/*
 * Maps a row of dbo.VariableMissingValue, which pairs a begin and end value with a display name
 * and display order, to an object through LINQ to SQL attributes. Every column has a private field
 * and a property whose setter raises OnPropertyChanging before and OnPropertyChanged after storing
 * a changed value, and skips both when nothing changes. DisplayName first passes its input through
 * StringUtils before that comparison. Reset clears IsModified, Clone makes a shallow copy, and a
 * nested ClassMetadata singleton describes each column by name, NOT NULL flag, length and CLR
 * type.
 */
using System;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;


namespace CymeVik.Business.VariableGroups
{
    /// <summary>
    /// Every column of this table is NOT NULL, so each Column attribute below says so and each
    /// metadata entry carries true.
    /// </summary>
    [Table(Name = "dbo.VariableMissingValue")]
    public class VariableMissingValue : PersistenceBase
    {
        //---------------------------------------------------------
        // Variables/Properties
        //---------------------------------------------------------
        private int _variableMissingValueId;
        private int _variableIdentity;
        /// <summary>
        /// Held as double although the columns are decimal(11,3), which keeps at most eight integer
        /// digits and three fractional digits. GlobalIdManager.ForVariableMissingValue looks up a
        /// missing value by such a begin/end pair.
        /// </summary>
        private double _missingValueBegin;
        private double _missingValueEnd;
        private string _displayName;
        private int _displayOrder;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;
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
            // Returns the cached typeof(VariableMissingValue) rather than GetType(), so a subclass
            // would still report this type.
            return _type;
        }
            
        //---------------------------------------------------------
        // Constructors
        //---------------------------------------------------------
        [DebuggerStepThrough]
        public VariableMissingValue() 
        {
        }

        // Used by the repository when retrieving it from the rep's identity map
        public void Reset()
        {
            // Only the modified flag is reset; the field values stay as loaded or last assigned.
            IsModified = false;
        }

        public VariableMissingValue Clone()
        {
            // No setter runs, so the clone raises no notifications. The only reference field
            // declared here, _displayName, is a string that the clone and the original share and
            // that cannot be altered in place.
            VariableMissingValue clone = (VariableMissingValue)this.MemberwiseClone();
            return clone;
        }
   
        //---------------------------------------------------------
        // Public Properties
        //---------------------------------------------------------
        [Column(Name = "VariableMissingValueId", Storage="_variableMissingValueId", DbType="int NOT NULL IDENTITY", IsPrimaryKey=true, IsDbGenerated=true, CanBeNull=false)]
        public int VariableMissingValueId
        {
            // Identity column marked IsDbGenerated, so the database assigns the value on insert
            // and LINQ to SQL writes it back into _variableMissingValueId.
            get { return _variableMissingValueId; }
            set
            {
                if (_variableMissingValueId != value)
                {
                    OnPropertyChanging("VariableMissingValueId");
                    _variableMissingValueId = value;
                    // Runs after the new key is stored and before OnPropertyChanged, so anything
                    // it does sees the new value.
                    UpdateChildrensPrimaryKey();
                    OnPropertyChanged("VariableMissingValueId");
                }
            }
        }

        [Column(Name = "VariableIdentity", Storage="_variableIdentity", DbType="int NOT NULL", CanBeNull=false)]
        public int VariableIdentity
        {
            get { return _variableIdentity; }
            set
            {
                if (_variableIdentity != value)
                {
                    OnPropertyChanging("VariableIdentity");
                    _variableIdentity = value;
                    OnPropertyChanged("VariableIdentity");
                }
            }
        }

        [Column(Name = "MissingValueBegin", Storage="_missingValueBegin", DbType="decimal(11,3) NOT NULL", CanBeNull=false)]
        public double MissingValueBegin
        {
            get { return _missingValueBegin; }
            set
            {
                // Exact double comparison: 0.1 + 0.2 assigned over a stored 0.3 counts as a
                // change, because the two doubles differ in their last bits.
                if (_missingValueBegin != value)
                {
                    OnPropertyChanging("MissingValueBegin");
                    _missingValueBegin = value;
                    OnPropertyChanged("MissingValueBegin");
                }
            }
        }

        [Column(Name = "MissingValueEnd", Storage="_missingValueEnd", DbType="decimal(11,3) NOT NULL", CanBeNull=false)]
        public double MissingValueEnd
        {
            get { return _missingValueEnd; }
            set
            {
                if (_missingValueEnd != value)
                {
                    OnPropertyChanging("MissingValueEnd");
                    _missingValueEnd = value;
                    OnPropertyChanged("MissingValueEnd");
                }
            }
        }

        [Column(Name = "DisplayName", Storage="_displayName", DbType="varchar(120) NOT NULL", CanBeNull=false)]
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                // The value is normalized before the comparison. An input that normalizes to the
                // stored value raises no events, and the normalized form is what gets stored, not
                // the raw argument.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        [Column(Name = "DisplayOrder", Storage="_displayOrder", DbType="int NOT NULL", CanBeNull=false)]
        public int DisplayOrder
        {
            get { return _displayOrder; }
            set
            {
                if (_displayOrder != value)
                {
                    OnPropertyChanging("DisplayOrder");
                    _displayOrder = value;
                    OnPropertyChanged("DisplayOrder");
                }
            }
        }

        [Column(Name = "LastUpdateUserId", Storage="_lastUpdateUserId", DbType="int NOT NULL", CanBeNull=false)]
        public int LastUpdateUserId
        {
            get { return _lastUpdateUserId; }
            set
            {
                if (_lastUpdateUserId != value)
                {
                    OnPropertyChanging("LastUpdateUserId");
                    _lastUpdateUserId = value;
                    OnPropertyChanged("LastUpdateUserId");
                }
            }
        }

        [Column(Name = "LastUpdateDate", Storage="_lastUpdateDate", DbType="datetime NOT NULL", CanBeNull=false)]
        public DateTime LastUpdateDate
        {
            get { return _lastUpdateDate; }
            set
            {
                if (_lastUpdateDate != value)
                {
                    OnPropertyChanging("LastUpdateDate");
                    _lastUpdateDate = value;
                    OnPropertyChanged("LastUpdateDate");
                }
            }
        }

        [Column(Name = "GlobalId", Storage="_globalId", DbType="uniqueidentifier NOT NULL", CanBeNull=false)]
        public Guid GlobalId
        {
            get { return _globalId; }
            set
            {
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

            public PropertyMetadata VariableMissingValueId = new PropertyMetadata("VariableMissingValueId", true, null, typeof(Int32));
            public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(Int32));
            public PropertyMetadata MissingValueBegin = new PropertyMetadata("MissingValueBegin", true, null, typeof(Double));
            public PropertyMetadata MissingValueEnd = new PropertyMetadata("MissingValueEnd", true, null, typeof(Double));
            /// <summary>
            /// The only entry here with a length, 120, matching the varchar(120) column.
            /// </summary>
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 120, typeof(String));
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(Int32));
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(Int32));
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime));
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
              // Returns the instance built by the static initializer; the private constructor
              // allows no other.
              get { return _instance; }
            }
        }

        /// <summary>
        /// Cached once and returned by GetEntityType.
        /// </summary>
        private static readonly Type _type = typeof(VariableMissingValue);
    }
}
