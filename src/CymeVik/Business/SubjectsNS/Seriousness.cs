namespace CymeVik.Business.SubjectsNS
{
    /// <summary>
    /// Seriousness of an adverse event.
    /// </summary>
    public enum Seriousness
    {
        /// <summary>
        /// Stored values run from 1 to 6; no member has value zero.
        /// </summary>
        Death = 1,
        LifeThreatening = 2,
        InpatientHospitalization = 3,
        PersistentIncapacity = 4,
        ModerateDiscomfortIncapacity = 5,
        Other = 6
    }
}
