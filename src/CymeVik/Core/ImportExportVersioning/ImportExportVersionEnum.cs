/*
 * Lists the import/export format versions, with values that increase from one version to the next.
 */
namespace CymeVik.Core.ImportExportVersioning {
	public enum ImportExportVersionEnum {
		PreV300 = 0,
		V300 = 300,
		V310 = 310
	}
}
