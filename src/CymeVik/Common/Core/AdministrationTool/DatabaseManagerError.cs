/*
 * Defines three error values: General, DatabaseExist and Unknown.
 */
namespace CymeVik.Common.Core.AdministrationTool
{
	public enum DatabaseManagerError {
		General
		, DatabaseExist
		, Unknown
	}
}
