/*
 * Names the kinds of action a raw import can perform; Unknown is the default value.
 */
namespace CymeVik.Business.RawImportExport {
	public enum RawImportActionEnum {
		Unknown,
		CreateProject,
		CreateProjectAndImportData,
		UpdateProject,
		ImportData
	}
}
