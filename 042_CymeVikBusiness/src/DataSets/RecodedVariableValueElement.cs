/*
 * Maps one row of dbo.RecodedVariableValueElement for LINQ to SQL, tying a recoded value and a
 * data set output variable to an optional pick-list element and optional begin and end values.
 * Each mapped setter acts only on a real change: it raises OnPropertyChanging before the
 * assignment and OnPropertyChanged after it. The database-generated version column decides whether
 * the entity counts as an insert. ClassMetadata is one shared instance that lists each column's
 * name, a flag and its CLR type.
 */
using System;
using CymeVik.Common.Core.Entities;
using CymeVik.Business.Core;

namespace CymeVik.Business.DataSets
{
    using DataSetConstants = CymeVik.Business.Core.ApplicationConstants.DataSet;
    using FkConstants = CymeVik.Business.Core.ApplicationConstants.ForeignKeyToForeignTable;
    using CymeVik.Common;
    using System.Data.Linq.Mapping;
    using System.Data.Linq;
    using CymeVik.Common.Core.Exceptions;

    #region CymeVik.Business.DataSets.RecodedVariableValueElement class:

    [Table( Name = "dbo.RecodedVariableValueElement" )]
    public class RecodedVariableValueElement : PersistenceBase
    {
        #region class ClassMetadata {...}

        /// <summary>
        /// Singleton description of the mapped columns. The boolean passed to PropertyMetadata is
        /// true for the non-nullable int columns and RowVersion, and false for the nullable ones.
        /// </summary>
        public class ClassMetadata
        {
            #region Constructors:

            private ClassMetadata() { } // Private constructor so we can only have one instance instantiated ever.

            #endregion
            #region Properties:

            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion

            public PropertyMetadata RecodedVariableValueElementId = 
                 new PropertyMetadata( "RecodedVariableValueElementId", true, null, typeof( int ) );
            public PropertyMetadata RecodedVariableValueId =
                 new PropertyMetadata( "RecodedVariableValueId", true, null, typeof( int ) );
            public PropertyMetadata DataSetOutputVariableId =
                 new PropertyMetadata( "DataSetOutputVariableId", true, null, typeof( int ) );
            public PropertyMetadata VariablePickListElementId =
                 new PropertyMetadata( "VariablePickListElementId", false, null, typeof( int ) );
            public PropertyMetadata BeginValue =
                 new PropertyMetadata( "BeginValue", false, null, typeof( decimal ) ); 
            public PropertyMetadata EndValue =
                 new PropertyMetadata( "EndValue", false, null, typeof( decimal ) ); 
            public PropertyMetadata RowVersion = 
                new PropertyMetadata( "RowVersion", true, null, typeof( byte[] ));       

            #region Construction:

            /// <summary>
            /// This is declared after the instance fields, but those are instance initializers that
            /// run inside this constructor call, so Instance never exposes an unset
            /// PropertyMetadata field.
            /// </summary>
            private static readonly ClassMetadata _instance = new ClassMetadata(); // instantiated once on first load.

            #endregion
        }

        #endregion
        #region Instance variables:

        private int _recodedVariableValueElementId;
        private int _recodedVariableValueId;
        private int _dataSetOutputVariableId;
        private int? _variablePickListElementId;
        private decimal? _beginValue;
        private decimal? _endValue;

        /// <summary>
        /// Marked IsVersion and IsDbGenerated, so LINQ to SQL fills it from the database timestamp
        /// and compares it on update. While it is null, IsInsert treats the entity as not yet
        /// stored.
        /// </summary>
        [Column( Name = "RowVersion", Storage = "_rowVersion", DbType = "timestamp NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false )]
        private Binary _rowVersion; // Need this to create a client-side "rowversion" property for Linqtosql

        #endregion
        #region IEntityMetadataAccess Members:
        
        public RecodedVariableValueElement.ClassMetadata Metadata
        {
            get
            {
                return RecodedVariableValueElement.ClassMetadata.Instance;
            }
        }
        #endregion
        #region IEntity Members:

        public override Type GetEntityType()
        {
            return _type;
        }

        #endregion
        #region Construction:

        [System.Diagnostics.DebuggerStepThrough]
        public RecodedVariableValueElement() : base() { }


        private static readonly Type _type = typeof( RecodedVariableValueElement );
        #endregion
        #region Business logic:

        /// <summary>
        /// Returns true until a row version has been loaded or generated, and again after MarkAsNew
        /// clears it.
        /// </summary>
        public bool IsInsert()
        {
            return _rowVersion == null;
        }
        
        /// <summary>
        /// Clearing the version makes IsInsert report true again, which is how a loaded or cloned
        /// entity can be made to look unsaved.
        /// </summary>
        public void MarkAsNew()
        {
            _rowVersion = null;
        }

        /// <summary>
        /// Clears the base class's modified flag without touching any field values.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }
        
        /// <summary>
        /// Shallow copy: every field is copied, including the identity id and the reference to the
        /// row version, so the clone still reads as stored until MarkAsNew is called.
        /// </summary>
        public RecodedVariableValueElement Clone()
        {
            RecodedVariableValueElement newClone = (RecodedVariableValueElement)this.MemberwiseClone();
            return newClone;
        }

        #endregion
        #region Columns mapped to the underlying database:

        /// <summary>
        /// Identity primary key generated by the database. The setter also calls
        /// UpdateChildrensPrimaryKey between the two change notifications.
        /// </summary>
        [Column( Name = "RecodedVariableValueElementId", Storage = "_recodedVariableValueElementId", DbType = "int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, CanBeNull = false )]
        public int RecodedVariableValueElementId {
            get {
				return this._recodedVariableValueElementId;
			}
			set {
				// The inequality check means that assigning the same value again raises no events.
				if ( this._recodedVariableValueElementId != value ) {
                    OnPropertyChanging( "RecodedVariableValueElementId" );
                    this._recodedVariableValueElementId = value;
					this.UpdateChildrensPrimaryKey();
                    OnPropertyChanged( "RecodedVariableValueElementId" );
				}
			}
		}

        [Column( Name = "RecodedVariableValueId", Storage = "_recodedVariableValueId", DbType = "int NOT NULL", CanBeNull = false )]
        public int RecodedVariableValueId {
            get {
				return this._recodedVariableValueId;
			}
			set {
				if ( this._recodedVariableValueId != value ) {
                    OnPropertyChanging( "RecodedVariableValueId" );
                    this._recodedVariableValueId = value;
                    OnPropertyChanged( "RecodedVariableValueId" );
				}
			}
		}

        [Column( Name = "DataSetOutputVariableId", Storage = "_dataSetOutputVariableId", DbType = "int NOT NULL", CanBeNull = false )]
        public int DataSetOutputVariableId {
            get {
				return this._dataSetOutputVariableId;
			}
			set {
				if ( this._dataSetOutputVariableId != value ) {
                    OnPropertyChanging( "DataSetOutputVariableId" );
                    this._dataSetOutputVariableId = value;
                    OnPropertyChanged( "DataSetOutputVariableId" );
				}
			}
		}

        /// <summary>
        /// Nullable column. Comparing int? values treats null against null as equal, while null
        /// against a number counts as a change and raises the events.
        /// </summary>
        [Column( Name = "VariablePickListElementId", Storage = "_variablePickListElementId", DbType = "int" )]
        public int? VariablePickListElementId {
            get {
				return this._variablePickListElementId;
			}
			set {
                if ( this._variablePickListElementId != value ) {
                    OnPropertyChanging( "VariablePickListElementId" );
                    this._variablePickListElementId = value;
					OnPropertyChanged( "VariablePickListElementId" );
				}
			}
		}

        /// <summary>
        /// decimal(11,3) stores three decimal places and up to eight integer digits, so
        /// 12345678.123 fits but a ninth integer digit does not. This setter does not check either
        /// limit.
        /// </summary>
        [Column( Name = "BeginValue", Storage = "_beginValue", DbType = "decimal(11,3)" )]
        public decimal? BeginValue
        {
            get
            {
                return this._beginValue;
            }
            set
            {
                if ( this._beginValue != value )
                {
                    OnPropertyChanging( "BeginValue" );
                    this._beginValue = value;
                    OnPropertyChanged( "BeginValue" );
                }
            }
        }

        /// <summary>
        /// Uses the same decimal(11,3) precision and the same change rule as BeginValue.
        /// </summary>
        [Column( Name = "EndValue", Storage = "_endValue", DbType = "decimal(11,3)" )]
        public decimal? EndValue
        {
            get
            {
                return this._endValue;
            }
            set
            {
                if ( this._endValue != value )
                {
                    OnPropertyChanging( "EndValue" );
                    this._endValue = value;
                    OnPropertyChanged( "EndValue" );
                }
            }
        }

        #endregion
        #region Private methods:

		private void UpdateChildrensPrimaryKey()
		{
		}

        #endregion
    }
    #endregion
}
