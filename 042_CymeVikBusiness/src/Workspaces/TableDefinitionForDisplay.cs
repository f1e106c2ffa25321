/*
 * Holds the display details of one table definition: its id, name, description and code, and the
 * names of its data set, data view and project. All of these are set once by the constructor and
 * cannot be changed from outside, while HasData is the only member any caller can set later.
 */
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.ExtensionMethods;
using CymeVik.Data;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;
using CymeVik.Data.Helpers;

namespace CymeVik.Business.Workspaces
{
    public class TableDefinitionForDisplay : ICodedEntity
    {
        public int EntityId { get; private set; }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public string Code { get; private set; }

        public string DataSetName { get; private set; }
        public string DataViewName { get; private set; }

        public string ProjectName { get; private set; }

        /// <summary>
        /// The constructor does not take this value, so it stays false until a caller sets it.
        /// </summary>
        public bool HasData { get; set; }

        public TableDefinitionForDisplay(int entityId, string name, string description, string code, string dataSetName, string dataViewName, string projectName)
        {
            EntityId = entityId;
            Name = name;
            Description = description;
            Code = code;
            DataSetName = dataSetName;
            DataViewName = dataViewName;
            ProjectName = projectName;
        }
    }
}
