/*
 * Holds one data set as listed in a workspace: its id, name, description, owning project and
 * whether it has data. The data set's id and name are also exposed as the EntityId and Name of
 * IReferenceableEntity.
 */
using System;
using CymeVik.Common.Core.Entities;
using System.Data.SqlClient;

namespace CymeVik.Business.Workspaces {
	public sealed class WorkspaceDataSet : IReferenceableEntity {
		public int DataSetId { get; set; }
		public int? ProjectId { get; set; }
		public string Description { get; set; }
        public string DataSetName { get; set; }
        public string ProjectName { get; set; }
        public int WorkspaceId { get; set; }
        public bool HasData { get; set; }

        public WorkspaceDataSet(int workspaceId, int? projectId, int dataSetId, string dataSetName,  string description, string projectName, bool hasData)
        {
           WorkspaceId = workspaceId;
           ProjectId = projectId;
			  DataSetId = dataSetId;
			  DataSetName = dataSetName;
           ProjectName = projectName;
			  Description = description;
           HasData = hasData;
		}
		/// <summary>
		/// Reads DataSetId on every call, so changing DataSetId also changes EntityId. Name follows
		/// DataSetName the same way.
		/// </summary>
		public int EntityId
		{
			get { return DataSetId; }
		}

		public String Name
		{
			get { return DataSetName; }
		}
	}
}
