/*
 * A patch step that Execute runs against the given connection string.
 */
namespace CymeVik.Common.Patch;

public interface IPatch
{
    void Execute(string connectionString);
}
