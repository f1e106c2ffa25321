namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Relation of an adverse event to the treatment.
    /// </summary>
    public enum Causality
    {
        /// <summary>
        /// Stored values run from 1 to 5; Unknown has its own value, not zero.
        /// </summary>
        DefinitelyRelated = 1,
        ProbablyRelated = 2,
        PossiblyRelated = 3,
        Unrelated = 4,
        Unknown = 5
    }
}
