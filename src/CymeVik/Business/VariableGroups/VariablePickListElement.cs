/*
 * Maps one row of the dbo.VariablePickListElement table to a LINQ to SQL entity built on
 * PersistenceBase. Every property setter does nothing when the new value equals the stored one;
 * otherwise it calls OnPropertyChanging, writes the backing field, then calls OnPropertyChanged.
 * The two string setters normalize their input through StringUtils before that comparison. The
 * nested ClassMetadata singleton describes each mapped property, and every instance returns it
 * through Metadata. Reset clears the IsModified flag, and Clone makes a shallow copy.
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
    /// Each Column attribute names a Storage field, so LINQ to SQL reads and writes the backing
    /// fields directly when it loads rows. Loaded values therefore skip the setters' normalization
    /// and change notifications.
    /// </summary>
    [Table(Name = "dbo.VariablePickListElement")]
    public class VariablePickListElement : PersistenceBase
    {
        private int _variablePickListElementIdentity;
        private int _variablePickListElementId;
        private int _revision;
        private int _variableIdentity;
        private double _variablePickListElementValue;
        private string _displayName;
        private string _dataEntryOverride;
        private int _displayOrder;
        private bool _isMissingValue;
        private int _lastUpdateUserId;
        private DateTime _lastUpdateDate;

        /// <summary>
        /// Cached once for the type and returned by GetEntityType, so every call gives back the
        /// same Type object.
        /// </summary>
        private static readonly Type _type = typeof(VariablePickListElement);

        /// <summary>
        /// Every instance returns the same ClassMetadata object, so nothing here holds per-entity
        /// state.
        /// </summary>
        public VariablePickListElement.ClassMetadata Metadata => ClassMetadata.Instance;

        public override Type GetEntityType()
        {
            return _type;
        }

        /// <summary>
        /// The initializer runs on every construction, so each new entity gets a distinct GlobalId
        /// before it is inserted. When a row is loaded, the stored column value replaces it through
        /// the Storage mapping.
        /// </summary>
        private Guid _globalId = Guid.NewGuid();

        [DebuggerStepThrough]
        public VariablePickListElement() { }

        /// <summary>
        /// Only the IsModified flag is cleared; field values are not reverted to any earlier state.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone copies every field, inherited ones included, so the copy keeps the same
        /// identity key and GlobalId as the original. Any reference-typed fields are shared between
        /// the two objects rather than duplicated.
        /// </summary>
        public VariablePickListElement Clone()
        {
            return (VariablePickListElement)MemberwiseClone();
        }

        /// <summary>
        /// IsDbGenerated means the database assigns this key on insert, so a new entity holds the
        /// int default of 0 until it is saved.
        /// </summary>
        [Column(Name = "VariablePickListElementIdentity", Storage = "_variablePickListElementIdentity", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false)]
        public int VariablePickListElementIdentity
        {
            get => _variablePickListElementIdentity;
            set
            {
                // Because of this equality guard, assigning the current value again raises no
                // OnPropertyChanging or OnPropertyChanged calls; the other setters follow the same
                // pattern.
                if (_variablePickListElementIdentity != value)
                {
                    OnPropertyChanging("VariablePickListElementIdentity");
                    _variablePickListElementIdentity = value;
                    OnPropertyChanged("VariablePickListElementIdentity");
                }
            }
        }

        [Column(Name = "VariablePickListElementId", Storage = "_variablePickListElementId", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariablePickListElementId
        {
            get => _variablePickListElementId;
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

        [Column(Name = "Revision", Storage = "_revision", DbType = "int NOT NULL", CanBeNull = false)]
        public int Revision
        {
            get => _revision;
            set
            {
                if (_revision != value)
                {
                    OnPropertyChanging("Revision");
                    _revision = value;
                    OnPropertyChanged("Revision");
                }
            }
        }

        [Column(Name = "VariableIdentity", Storage = "_variableIdentity", DbType = "int NOT NULL", CanBeNull = false)]
        public int VariableIdentity
        {
            get => _variableIdentity;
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

        [Column(Name = "VariablePickListElementValue", Storage = "_variablePickListElementValue", DbType = "decimal NOT NULL", CanBeNull = false)]
        public double VariablePickListElementValue
        {
            get => _variablePickListElementValue;
            set
            {
                // With double, NaN never equals itself, so assigning NaN when the field already
                // holds NaN still raises both notifications.
                if (_variablePickListElementValue != value)
                {
                    OnPropertyChanging("VariablePickListElementValue");
                    _variablePickListElementValue = value;
                    OnPropertyChanged("VariablePickListElementValue");
                }
            }
        }

        [Column(Name = "DisplayName", Storage = "_displayName", DbType = "varchar(256) NOT NULL", CanBeNull = false)]
        public string DisplayName
        {
            get => _displayName;
            set
            {
                // The value is normalized before it is compared and stored. An input that
                // normalizes to the current value therefore counts as no change.
                value = StringUtils.TrimAndNullOutEmptyString(value);

                // String != in C# compares contents, not references, so an equal string built
                // elsewhere does not trigger notifications.
                if (_displayName != value)
                {
                    OnPropertyChanging("DisplayName");
                    _displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        /// <summary>
        /// Unlike the other columns, this one has no CanBeNull = false, so it is the only mapped
        /// column that may hold null. Its metadata entry carries false as its second argument to
        /// match.
        /// </summary>
        [Column(Name = "DataEntryOverride", Storage = "_dataEntryOverride", DbType = "varchar(3000)")]
        public string DataEntryOverride
        {
            get => _dataEntryOverride;
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);

                if (_dataEntryOverride != value)
                {
                    OnPropertyChanging("DataEntryOverride");
                    _dataEntryOverride = value;
                    OnPropertyChanged("DataEntryOverride");
                }
            }
        }

        [Column(Name = "DisplayOrder", Storage = "_displayOrder", DbType = "int NOT NULL", CanBeNull = false)]
        public int DisplayOrder
        {
            get => _displayOrder;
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

        [Column(Name = "IsMissingValue", Storage = "_isMissingValue", DbType = "bit NOT NULL", CanBeNull = false)]
        public bool IsMissingValue
        {
            get => _isMissingValue;
            set
            {
                if (_isMissingValue != value)
                {
                    OnPropertyChanging("IsMissingValue");
                    _isMissingValue = value;
                    OnPropertyChanged("IsMissingValue");
                }
            }
        }

        /// <summary>
        /// The setter allows the constructor-generated Guid to be replaced, for example when values
        /// are copied from another record.
        /// </summary>
        [Column(Name = "GlobalId", Storage = "_globalId", DbType = "uniqueidentifier NOT NULL", CanBeNull = false)]
        public Guid GlobalId
        {
            get => _globalId;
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

        [Column(Name = "LastUpdateUserId", Storage = "_lastUpdateUserId", DbType = "int NOT NULL", CanBeNull = false)]
        public int LastUpdateUserId
        {
            get => _lastUpdateUserId;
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

        /// <summary>
        /// Nothing in this class fills in LastUpdateDate or LastUpdateUserId, so callers must set
        /// both before saving because their columns are NOT NULL.
        /// </summary>
        [Column(Name = "LastUpdateDate", Storage = "_lastUpdateDate", DbType = "datetime NOT NULL", CanBeNull = false)]
        public DateTime LastUpdateDate
        {
            get => _lastUpdateDate;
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

        public override string ToString()
        {
            // Reads the backing fields directly and includes only the descriptive values. Keys,
            // revision, GlobalId, the override text and the audit fields are left out.
            return $"VariableIdentity: {_variableIdentity}, VariablePickListElementValue: {_variablePickListElementValue}, DisplayName: {_displayName}, IsMissingValue: {_isMissingValue}, DisplayOrder: {_displayOrder}";
        }

        /// <summary>
        /// The private constructor and the static readonly _instance field ensure that only one
        /// ClassMetadata object exists.
        /// </summary>
        public class ClassMetadata
        {
            public static ClassMetadata Instance => _instance;

            private static readonly ClassMetadata _instance = new ClassMetadata();

            private ClassMetadata() { }

            /// <summary>
            /// In each entry, the second argument is true exactly where the column is NOT NULL. The
            /// third argument matches the varchar length for strings (256 or 3000) and is null for
            /// every other type. The Type argument is the property's CLR type.
            /// </summary>
            public PropertyMetadata VariablePickListElementIdentity = new PropertyMetadata("VariablePickListElementIdentity", true, null, typeof(int), false);
            public PropertyMetadata VariablePickListElementId = new PropertyMetadata("VariablePickListElementId", true, null, typeof(int), false);
            public PropertyMetadata Revision = new PropertyMetadata("Revision", true, null, typeof(int), false);
            public PropertyMetadata VariableIdentity = new PropertyMetadata("VariableIdentity", true, null, typeof(int), false);
            /// <summary>
            /// The metadata type is the property's double, even though the mapped column is
            /// declared as decimal.
            /// </summary>
            public PropertyMetadata VariablePickListElementValue = new PropertyMetadata("VariablePickListElementValue", true, null, typeof(double), false);
            public PropertyMetadata DisplayName = new PropertyMetadata("DisplayName", true, 256, typeof(string), false);
            public PropertyMetadata DataEntryOverride = new PropertyMetadata("DataEntryOverride", false, 3000, typeof(string), false);
            public PropertyMetadata DisplayOrder = new PropertyMetadata("DisplayOrder", true, null, typeof(int), false);
            public PropertyMetadata IsMissingValue = new PropertyMetadata("IsMissingValue", true, null, typeof(bool), false);
            public PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof(Guid), false);
            public PropertyMetadata LastUpdateUserId = new PropertyMetadata("LastUpdateUserId", true, null, typeof(int), false);
            public PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", true, null, typeof(DateTime), false);
        }
    }
}
