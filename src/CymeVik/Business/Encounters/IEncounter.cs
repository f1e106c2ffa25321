using CymeVik.Business.Encounters;

namespace CymeVik.Business.Encounters
{
    /// <summary>
    /// Minimal encounter contract exposing only the owning project.
    /// </summary>
    public interface IEncounter
    {
        /// <summary>
        /// ProjectId for this encounter.
        /// </summary>
        int ProjectId { get; }
    }
}
