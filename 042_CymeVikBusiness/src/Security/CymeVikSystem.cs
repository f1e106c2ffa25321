/*
 * Maps one row of dbo.CymeVikSystem, an attribute name and its value, for LINQ to SQL. Both
 * setters pass the incoming text through StringUtils.TrimAndNullOutEmptyString and raise change
 * events only when the result differs from the stored field. ClassMetadata describes the two
 * columns again through one shared instance.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Caching;
using CymeVik.Business.Database;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Security
{
    [Table(Name="dbo.CymeVikSystem")]
    public class CymeVikSystem : Core.PersistenceBase
    {
        private string _attribute;
        private string _value;

        public CymeVikSystem(string attribute, string value)
        {
            Attribute = attribute;
            Value = value;
        }

        
        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool IsInsert()
        {
            return false;
        }
        
        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        private static readonly Type _type = typeof (CymeVikSystem);

        public override Type GetEntityType()
        {
            return _type;
        }
        [DebuggerStepThrough]
        public CymeVikSystem()
        {
        }

        public void Reset()
        {
            this.IsModified = false;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The two string fields are shared, and since
        /// strings are immutable a later change to one object cannot reach the other.
        /// </summary>
        public CymeVikSystem Clone()
        {
            CymeVikSystem entity = (CymeVikSystem) this.MemberwiseClone();
            
            
            return entity;
        }

        /// <summary>
        /// LINQ to SQL writes loaded values straight into _attribute through Storage, bypassing
        /// this setter, so database reads are neither normalized nor announced.
        /// </summary>
        [Column(Name = "Attribute", Storage = "_attribute", DbType = "varchar(80) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string Attribute
        {
            get { return _attribute; }
            set
            {
                // The comparison uses the normalized value, so an assignment that normalizes to
                // the current value raises no events.
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_attribute != value)
                {
                    OnPropertyChanging("Attribute");
                    _attribute = value;
                    OnPropertyChanged("Attribute");
                }
            }
        }

        [Column(Name = "Value", Storage = "_value", DbType = "varchar(1024)")]
        public string Value
        {
            get { return _value; }
            set
            {
                value = StringUtils.TrimAndNullOutEmptyString(value);
                if (_value != value)
                {
                    OnPropertyChanging("Value");
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
            
        }

        public class ClassMetadata
        {
            private ClassMetadata()
            {
            }

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            /// <summary>
            /// The lengths 80 and 1024 match the varchar sizes in the Column attributes above; a
            /// column change needs both places updated.
            /// </summary>
            public PropertyMetadata Attribute = new PropertyMetadata("Attribute", true, 80, typeof (string));
            public PropertyMetadata Value = new PropertyMetadata("Value", false, 1024, typeof (string));

            /// <summary>
            /// Built once when the class is initialized. The private constructor stops any other
            /// instance from being made.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata();
        }
    }
}
