/*
 * Carries the display values of a table definition. They are set once through the constructor and
 * are read-only afterwards, except HasData, which is not a constructor argument and has a public
 * setter so it can be filled in later.
 */
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Workspaces {
	public class TableDefinitionForDisplay : ICodedEntity, IDescriptiveEntity, IReferenceableEntity {

		public int EntityId { get; private set; }
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string Code { get; private set; }
		public string DataSetName { get; private set; }
		public string DataViewName { get; private set; }
		public string ProjectName { get; private set; }
		public bool HasData { get; set; }

		public TableDefinitionForDisplay (int entityId, string name, string description, string code, string dataSetName, string dataViewName, string projectName) {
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
