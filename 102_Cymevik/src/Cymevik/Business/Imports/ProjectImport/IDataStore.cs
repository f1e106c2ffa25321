/*
 * Declares lookup of typed attributes by name, with an overload that takes a fallback value.
 */
namespace CymeVik.Business.Imports.ProjectImport
{
    public interface IDataStore
    {
        T GetAttribute<T>(string name);
        T GetAttribute<T>(string name, T defaultValue);
    }
}
