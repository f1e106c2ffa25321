using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Workspaces
{
	/// <summary>
	/// Gives information about a ChartDefinition and its relationship to a dataView
	/// and data set, for the purpose of display.
	/// </summary>
	public class ChartDefinitionForDisplay : ICodedEntity
	{
	    public int EntityId { get; private set; }
	    public string Name { get; private set; }
		public string Description { get; private set; }
		public string Code { get; private set; }
		public string DataSetName { get; private set; }
		public string DataViewName { get; private set; }
		public string ProjectName { get; private set; }
        /// <summary>
        /// Left false by the constructor and filled in separately by the caller.
        /// </summary>
        public bool HasData { get; set; }

		public ChartDefinitionForDisplay(int entityId, string name, string description, string code, string dataSetName, string dataViewName, string projectName)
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
