/*
 * A read-only summary of a chart for lists and displays, carrying the names of the related data
 * set, data view and project alongside its own identity and text.
 */
namespace CymeVik.Business.Workspaces
{
    public class ChartDefinitionForDisplay : CymeVik.Common.Core.Entities.ICodedEntity, CymeVik.Common.Core.Entities.IDescriptiveEntity, CymeVik.Common.Core.Entities.IReferenceableEntity
    {
        public int EntityId { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Code { get; private set; }

        public string DataSetName { get; private set; }

        public string DataViewName { get; private set; }

        public string ProjectName { get; private set; }

        /// <summary>
        /// The only settable property, so it can be filled in after construction, unlike the other
        /// values.
        /// </summary>
        public bool HasData { get; set; }

        /// <summary>
        /// Stores every argument exactly as given, without checks or trimming, so null strings stay
        /// null.
        /// </summary>
        public ChartDefinitionForDisplay(int entityId, string name, string description, string code, string dataSetName, string dataViewName, string projectName)
        {
            this.EntityId = entityId;
            this.Name = name;
            this.Description = description;
            this.Code = code;
            this.DataSetName = dataSetName;
            this.DataViewName = dataViewName;
            this.ProjectName = projectName;
        }
    }
}
