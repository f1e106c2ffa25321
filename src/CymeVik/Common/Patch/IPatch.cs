/*
 * One patch step, run by Execute against a given connection string.
 */
namespace CymeVik.Common.Patch
{
    public interface IPatch
    {
        void Execute(string connectionString);
    }
}
