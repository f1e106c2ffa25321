namespace CymeVik.Business.Workspaces
{
    using CymeVik.Common.Core.Entities;

    /// <summary>
    /// Data Set wrapper for the <see cref="WorkspaceProject"/>. This exists as a more convenient object to use
    /// for user management than the <see cref="DataSetSummaryEntity"/> object.
    /// </summary>
    public sealed class WorkspaceDataSet : ICodedEntity
    {
        /// <summary>
        /// Gets the data set ID.
        /// </summary>
        public int DataSetId { get; set; }

        /// <summary>
        /// Gets the project ID.
        /// </summary>
        public int? ProjectId { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the data set name.
        /// </summary>
        public string DataSetName { get; set; }

        /// <summary>
        /// Gets the project name.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets the workspace ID.
        /// </summary>
        public int WorkspaceId { get; set; }

        /// <summary>
        /// Specifies whether this data set has data. The assumption is that only projects with data are assigned to the workspace,
        /// so if the project has data, then this will be true, otherwise, it will be false.
        /// </summary>
        public bool HasData { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceDataSet"/> class.
        /// </summary>
        /// <param name="workspaceId">The workspace ID</param>
        /// <param name="projectId">The project ID</param>
        /// <param name="dataSetId">The data set ID</param>
        /// <param name="dataSetName">The data set name</param>
        /// <param name="description">The description</param>
        /// <param name="projectName">The project name</param>
        public WorkspaceDataSet(int workspaceId, int? projectId, int dataSetId, string dataSetName, string description, string projectName, bool hasData)
        {
            // The description is assigned after the project name; the order has no effect, since
            // each value only goes to its own property.
            this.WorkspaceId = workspaceId;
            this.ProjectId = projectId;
            this.DataSetId = dataSetId;
            this.DataSetName = dataSetName;
            this.ProjectName = projectName;
            this.Description = description;
            this.HasData = hasData;
        }

        /// <summary>
        /// Gets the entity ID.
        /// </summary>
        public int EntityId
        {
            // The data set id serves as the coded entity id, so two data sets with the same id
            // look like one entity.
            get { return this.DataSetId; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            // Name is the data set name, not the project name.
            get { return this.DataSetName; }
        }

        /// <summary>
        /// A data set has no code of its own; its name stands in.
        /// </summary>
        public string Code
        {
            get { return this.DataSetName; }
        }
    }
}
