/*
 * LINQ to SQL entity for a dbo.WorkspaceProject row linking a workspace to a project, keyed by the
 * pair WorkspaceId and ProjectId. Neither key is database-generated, so the caller supplies both,
 * for example through the two-argument constructor. As an IReferenceableEntity and
 * IDescriptiveEntity it presents the project: EntityId is ProjectId, Name is ProjectName, and
 * Description is always null.
 */
namespace CymeVik.Business.Workspaces
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Linq.Mapping;
    using System.Diagnostics;
    using CymeVik.Business.Core;
    using CymeVik.Business.Core.Entities;
    using CymeVik.Common.Core.Entities;

    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.WorkspaceProject")]
    public class WorkspaceProject : PersistenceBase, IReferenceableEntity, IDescriptiveEntity
    {
		#region Metadata Class

		public class ClassMetadata
		{
			private ClassMetadata()
			{
			}

			private static readonly ClassMetadata _instance = new ClassMetadata();

			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata WorkspaceId = new PropertyMetadata("WorkspaceId", true, null, typeof(global::System.Int32));
			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", true, null, typeof(global::System.Int32));
			public PropertyMetadata RowVersion = new PropertyMetadata("RowVersion", true, null, typeof(global::System.Byte[]));

		}
		#endregion
		private int _workspaceId;

		private int _projectId;

		/// <summary>
		/// IsInsert treats a null value as a row not yet stored; MarkAsNew clears it.
		/// </summary>
		[global::System.Data.Linq.Mapping.ColumnAttribute(Name="RowVersion", Storage="_rowVersion", DbType="timestamp NOT NULL", IsDbGenerated=true, IsVersion=true, CanBeNull=false)]
		private global::System.Data.Linq.Binary _rowVersion;

        public int EntityId
        {
            get { return ProjectId; }
        }

        public string Name
        {
            get { return ProjectName; }
        }

        public string Description
        {
            get { return null; }
        }

        /// <summary>
        /// ProjectName and HasData have no column mapping, so they live only on this object;
        /// ProjectName also feeds Name and ToString.
        /// </summary>
        public string ProjectName { get; set; }

        public bool HasData { get; set; }

        /// <summary>
        /// Sets the key fields directly, so no change notifications are raised.
        /// </summary>
        public WorkspaceProject(int workspaceId, int projectId)
	    {
            _workspaceId = workspaceId;
            _projectId = projectId;
	    }

        /// <summary>
        /// Returns null when ProjectName was never set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public ClassMetadata Metadata
        {
            get { return ClassMetadata.Instance; }
        }

        public override Type GetEntityType()
        {
            return _type;
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        public WorkspaceProject()
        {
        }

        public bool IsInsert()
        {
            return _rowVersion == null;
        }

        public void MarkAsNew()
        {
            _rowVersion = null;
        }

        /// <summary>
        /// Clears only IsModified; this entity holds no child to reset.
        /// </summary>
        public void Reset()
        {
            IsModified = false;
        }

        /// <summary>
        /// Shallow copy that keeps both keys and RowVersion, so the copy is not an insert until
        /// MarkAsNew is called. ProjectName and HasData are copied as well.
        /// </summary>
        public WorkspaceProject Clone()
        {
            WorkspaceProject workspaceProject = (WorkspaceProject)MemberwiseClone();
            return workspaceProject;
        }

        private static readonly Type _type = typeof(WorkspaceProject);

        /// <summary>
        /// First half of the composite primary key; the setter raises notifications only when the
        /// value changes.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="WorkspaceId", Storage="_workspaceId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int WorkspaceId
        {
            get
            {
                return this._workspaceId;
            }
            set
            {
                if ((this._workspaceId != value))
                {
                    this.OnPropertyChanging("WorkspaceId");
                    this._workspaceId = value;
                    this.OnPropertyChanged("WorkspaceId");
                }
            }
        }

        /// <summary>
        /// Second half of the composite key, and the value EntityId reports.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Name="ProjectId", Storage="_projectId", DbType="int NOT NULL", IsPrimaryKey=true, CanBeNull=false)]
        public int ProjectId
        {
            get
            {
                return this._projectId;
            }
            set
            {
                if ((this._projectId != value))
                {
                    this.OnPropertyChanging("ProjectId");
                    this._projectId = value;
                    this.OnPropertyChanged("ProjectId");
                }
            }
        }

        private void UpdateChildrensPrimaryKey()
        {
        }
    }





}
