/*
 * Generic contract with a settable entity and a parameterless Apply operation.
 */
namespace CymeVik.Business.JSAdapters
{
    public interface IJSEntityAdapter<T>
    {
        T Entity { get; set; }
        void Apply();
    }
}
