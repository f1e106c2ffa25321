/*
 * Lists the kinds of stored binary resource; NotSet comes first, so it is the enum's default
 * value.
 */
namespace CymeVik.Business.Core
{
	public enum BinaryResourceType
	{
		NotSet,
		DataSetExport,
		Document,
		ProjectExport,
		VariableGroupDefinitionExport,
		WorkspaceItem,
		Report,
	}
}
