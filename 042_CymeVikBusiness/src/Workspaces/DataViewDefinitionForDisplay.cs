/*
 * Read-only display record for a data view definition, carrying its id, name, description and code
 * plus the names of its data set and project.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces
{
    public class DataViewDefinitionForDisplay : ICodedEntity
    {
        #region IEntity Members

        public int EntityId { get; private set; }

        #endregion

        #region INameable Members

        public string Name { get; private set; }

        #endregion

        #region IDescriptiveEntity Members

        public string Description { get; private set; }

        #endregion

        #region ICodedEntity Members

        public string Code { get; private set; }

        #endregion

        public string DataSetName { get; private set; }

        public string ProjectName { get; private set; }

        /// <summary>
        /// The only property with a public setter, so callers can fill it in after construction;
        /// until then it is false.
        /// </summary>
        public bool HasData { get; set; }

        public DataViewDefinitionForDisplay( int entityId, string name, string description, string code, string dataSetName, string projectName )
        {
            EntityId = entityId;
            Name = name;
            Description = description;
            Code = code;
            DataSetName = dataSetName;
            ProjectName = projectName;
        }
    }
}
