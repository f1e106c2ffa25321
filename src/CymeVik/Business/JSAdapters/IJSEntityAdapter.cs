/*
 * Generic contract holding a settable entity and an Apply action.
 */
namespace CymeVik.Business.JSAdapters
{
    public interface IJSEntityAdapter<T>
    {
        T Entity { get; set; }

        void Apply();
    }
}
