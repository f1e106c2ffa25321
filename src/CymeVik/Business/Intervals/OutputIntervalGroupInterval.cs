using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;


namespace CymeVik.Business.Intervals
{
    /// <summary>
    /// Persisted link between an output interval group and an interval. The two ids together form
    /// the primary key, so a pair can appear only once.
    /// </summary>
    [Table(Name="dbo.OutputIntervalGroupInterval")]
	public  class OutputIntervalGroupInterval:PersistenceBase
	{		
		#region Class Metadata
        public OutputIntervalGroupInterval.ClassMetadata Metadata
        {
            get { return  OutputIntervalGroupInterval.ClassMetadata.Instance; }
        }

        public override System.Type GetEntityType()
        {
            return _type;
        }
		#endregion
		
		#region Private Fields

        private Int32 _outputIntervalGroupId;
        private Int32 _intervalId;
        /// <summary>
        /// Starts at the default value so a new link reports IsInsert until the database assigns a
        /// real row version.
        /// </summary>
        private System.Data.Linq.Binary _rowVersion = PersistenceBase.DefaultRowVersion;
        #endregion
		#region Constructor

        [DebuggerStepThrough]
        public OutputIntervalGroupInterval()
        {
        }
		#endregion

        #region Methods

        public Boolean IsInsert()
        {
            // A null or default row version means this link has never been stored and must be
            // inserted.
            return this._rowVersion == null || this._rowVersion == DefaultRowVersion;
        }

        /// <summary>
        /// Marks this entity and all it's children as new.
        /// </summary>
        public void MarkAsNew()
        {
            // The link has no children, so only its own row version is reset.
            this._rowVersion = DefaultRowVersion;

        }

        /// <summary>
        /// This method helps to manage the state of this entity and all its child collections.
        /// </summary>
        /// <remarks>
        /// This method is called mainly after an entity is saved successfully to the database. After an entity
        /// is saved, all its child collections contain the deleted entities as well. These deleted entities
        /// should be removed from the child collections.
        /// </remarks>
        public void Reset()
        {
            // Only the modified flag is cleared, because there are no child collections holding
            // pending deletes.
            this.IsModified = false;
            
        }

        /// <summary>
        /// Returns a deep copy of this instance. 
        /// </summary>
        /// <remarks>
        /// If this object has any child collections, then a deep copy of all the child collections is also made.
        /// </remarks>
        public OutputIntervalGroupInterval Clone()
        {
            // A shallow copy is enough because every field is a value or an immutable Binary.
            return (OutputIntervalGroupInterval)this.MemberwiseClone();
        }

		#endregion

		#region Persistent Properties

        #region OutputIntervalGroupId

        /// <summary>
        /// Gets or sets the OutputIntervalGroupId value.
        /// </summary>
        /// <value>The <see cref="System.Int32"/>OutputIntervalGroupId value.</value>
		[Column( Storage = "_outputIntervalGroupId", Name="OutputIntervalGroupId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]																				
        public Int32 OutputIntervalGroupId
        {
            // Part of the composite key. The parent group overwrites it whenever the link is added
            // to its set or the group's own id changes.
            get { return _outputIntervalGroupId; }
            set
            {
                if( _outputIntervalGroupId != value )
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    _outputIntervalGroupId = value;
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }

        #endregion

        #region IntervalId

        /// <summary>
        /// Gets or sets the IntervalId value.
        /// </summary>
        /// <value>The <see cref="System.Int32"/>IntervalId value.</value>
		[Column( Storage = "_intervalId", Name="IntervalId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]																				
        public Int32 IntervalId
        {
            // Part of the composite key. The parent group looks up deleted links by this value
            // when restoring them.
            get { return _intervalId; }
            set
            {
                if( _intervalId != value )
                {
                    OnPropertyChanging("IntervalId");
                    _intervalId = value;
                    OnPropertyChanged("IntervalId");
                }
            }
        }

        #endregion

        #region RowVersion

          
        /// <summary>
        /// Gets the RowVersion value.
        /// </summary>
        /// <value>The <see cref="Binary"/> RowVersion value.</value>
		[Column( Storage = "_rowVersion", Name="RowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
        public System.Data.Linq.Binary RowVersion
        {
            // Mapped as the concurrency version. The database generates it on save, and it drives
            // IsInsert.
            get { return this._rowVersion; }
            set
            {
                if( _rowVersion != value )
                {
                    OnPropertyChanging("RowVersion");
                    _rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

        #endregion		

        #endregion

        #region Nested Type: Metadata

        public class ClassMetadata
        {
            #region Constructors

            private ClassMetadata() {}

            #endregion

            #region Sealed Singleton Instance

            private static readonly ClassMetadata _instance = new ClassMetadata();

            /// <summary>
            /// This is a sealed singleton's only instance.
            /// </summary>
            /// <returns>A reference to a singleton instance.</returns>
            /// <remarks>
            /// It might not be the best choice to use a reference to a singleton instance as a return type because the consumer can tamper 
            /// with the instance. However, this is a read only value so we will not have to bother about it.
            /// </remarks>
            public static ClassMetadata Instance
            {
                get { return _instance; }
            }

            #endregion

            #region Public PropertyMetadata Fields.

            public PropertyMetadata OutputIntervalGroupId = new PropertyMetadata("OutputIntervalGroupId", true, null, typeof(Int32), false);
            public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", true, null, typeof(Int32), false);
            public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(Binary), false);


            #endregion

        }
        #endregion

        #region Class Data

        private static readonly Type _type = typeof(OutputIntervalGroupInterval);

        #endregion
	}
}
