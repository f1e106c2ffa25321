/*
 * Maps a row of dbo.OutputIntervalGroupInterval, the link between an output interval group and an
 * interval, for LINQ to SQL. Its key is the pair OutputIntervalGroupId and IntervalId, and the
 * database generates neither, so both must be set before insert. The owning group stamps the group
 * id when the link is added and again whenever its own id changes. RowVersion distinguishes saved
 * rows from new ones and serves as the concurrency check. The entity has no children, so
 * MarkAsNew, Reset and Clone act on it alone.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using CymeVik.Business.Core;
using CymeVik.Business;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Intervals
{
    [Table(Name="dbo.OutputIntervalGroupInterval")]
	public class OutputIntervalGroupInterval : PersistenceBase
	{
        #region Extensibility Method Definitions
		#endregion


		#region "Metadata"
	    public class ClassMetadata 
		{
            private ClassMetadata() { }

            private static readonly ClassMetadata _instance = new ClassMetadata();
            public static ClassMetadata Instance { get { return _instance; } }
			
			public Common.Core.Entities.PropertyMetadata OutputIntervalGroupId = new Common.Core.Entities.PropertyMetadata("OutputIntervalGroupId", true, null, typeof(System.Int32), false);
			public Common.Core.Entities.PropertyMetadata IntervalId = new Common.Core.Entities.PropertyMetadata("IntervalId", true, null, typeof(System.Int32), false);
			public Common.Core.Entities.PropertyMetadata RowVersion = new Common.Core.Entities.PropertyMetadata("RowVersion", true, null, typeof(System.Data.Linq.Binary), false);
        }

        public ClassMetadata Metadata { get { return ClassMetadata.Instance; } }
        public override Type GetEntityType()
        {
            return _type;
        }
        #endregion

		private static System.Type _type = typeof(OutputIntervalGroupInterval);
        /// <summary>
        /// Holding DefaultRowVersion until a real timestamp is read back marks the link as unsaved.
        /// The group's remove callback uses this to decide whether to record the link for deletion.
        /// </summary>
        System.Data.Linq.Binary _rowVersion = DefaultRowVersion;
        
        [DebuggerStepThrough]
        public OutputIntervalGroupInterval()
        {
        }

        /// <summary>
        /// True for a link that was never saved or was reset by MarkAsNew.
        /// </summary>
        public bool IsInsert() { return this._rowVersion == null || this._rowVersion == DefaultRowVersion; }

        public void MarkAsNew()
        {
            this._rowVersion = DefaultRowVersion;
        }

        public void Reset()
        {
            // Clears only the modified flag, since there are no children or deleted lists to
            // reset.
            this.IsModified = false;
        }

        public OutputIntervalGroupInterval Clone()
        {
            // A shallow copy is enough here, because the fields are two ints and the row-version
            // reference.
            OutputIntervalGroupInterval clone = (OutputIntervalGroupInterval) this.MemberwiseClone();
            return clone;
        }
        int _outputIntervalGroupId;
        
        /// <summary>
        /// Unlike the group's own key, this column has no IsDbGenerated flag, so whatever value the
        /// parent last stamped here is what gets written.
        /// </summary>
        [Column(Name="OutputIntervalGroupId", Storage="_outputIntervalGroupId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int OutputIntervalGroupId
        {
            get { return this._outputIntervalGroupId; }
            set
            {
                if ((this._outputIntervalGroupId != value))
                {
                    OnPropertyChanging("OutputIntervalGroupId");
                    this._outputIntervalGroupId = value;
                    OnPropertyChanged("OutputIntervalGroupId");
                }
            }
        }
        int _intervalId;
        
        [Column(Name="IntervalId", Storage="_intervalId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int IntervalId
        {
            get { return this._intervalId; }
            set
            {
                if ((this._intervalId != value))
                {
                    OnPropertyChanging("IntervalId");
                    this._intervalId = value;
                    OnPropertyChanged("IntervalId");
                }
            }
        }
        
        [Column(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsVersion=true, CanBeNull=false, IsDbGenerated=true)]
        public System.Data.Linq.Binary RowVersion
        {
            get { return this._rowVersion; }
            set
            {
                if (this._rowVersion != value)
                {
                    OnPropertyChanging("RowVersion");
                    this._rowVersion = value;
                    OnPropertyChanged("RowVersion");
                }
            }
        }

	}

}
