/*
 * Maps dbo.CymeVikSystem for LINQ to SQL as attribute–value pairs. Attribute is the varchar(80)
 * primary key, and Value is an optional varchar(1024) string. Both setters pass input through
 * StringUtils.TrimAndNullOutEmptyString and raise change calls only on a real change. The
 * two-argument constructor goes through those same setters. The nested ClassMetadata singleton
 * repeats the two columns as PropertyMetadata.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Systems
{
    [Table(Name = "dbo.CymeVikSystem")]
    public class CymeVikSystem : PersistenceBase
    {
        #region Internal Fields

        private static readonly Type _type = typeof(CymeVikSystem);

        #endregion Internal Fields

        #region Public Properties

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion Public Properties

        private string _attribute;
        private string _value;

        [DebuggerStepThrough]
        public CymeVikSystem() { }

        public void Reset()
        {
            IsModified = false;
        }

        public CymeVikSystem Clone()
        {
            return (CymeVikSystem)MemberwiseClone();
        }

        /// <summary>
        /// Primary key. Because the setter runs the helper first, two arguments that the helper
        /// maps to the same string address the same row.
        /// </summary>
        [Column(Name = "Attribute", Storage = "_attribute", DbType = "varchar(80) NOT NULL", IsPrimaryKey = true, CanBeNull = false)]
        public string Attribute
        {
            get
            {
                return _attribute;
            }

            set
            {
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
            get
            {
                return _value;
            }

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

        /// <summary>
        /// Assigns through the properties rather than the fields, so the helper's output is what
        /// gets stored, and change calls are raised during construction.
        /// </summary>
        public CymeVikSystem(string attribute, string value)
        {
            Attribute = attribute;
            Value = value;
        }

        /// <summary>
        /// Returns false for every instance without consulting any row version or flag, unlike
        /// Site.IsInsert.
        /// </summary>
        public bool IsInsert()
        {
            return false;
        }

        public class ClassMetadata
        {
            #region Public Properties

            public static ClassMetadata Instance
            {
                get
                {
                    return _instance;
                }
            }

            #endregion Public Properties

            #region Public Fields

            /// <summary>
            /// True/80 matches the NOT NULL varchar(80) key, and false/1024 matches the nullable
            /// varchar(1024) Value.
            /// </summary>
            public PropertyMetadata Attribute = new PropertyMetadata("Attribute", true, 80, typeof(String), false);
            public PropertyMetadata Value = new PropertyMetadata("Value", false, 1024, typeof(String), false);

            #endregion Public Fields

            #region Private Constructors

            private ClassMetadata() { }

            #endregion Private Constructors

            #region Private Fields

            private static readonly ClassMetadata _instance = new ClassMetadata();

            #endregion Private Fields
        }
    }
}
