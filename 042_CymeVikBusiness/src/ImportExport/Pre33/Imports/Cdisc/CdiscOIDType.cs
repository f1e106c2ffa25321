namespace CymeVik.Business.ImportExport.Pre33.Imports.Cdisc
{
    /// <summary>
    /// Identifies the root element for object identifiers (OIDs)
    /// </summary>
    public enum CdiscOIDType
    {
        /// <summary>
        /// Explicit values keep stored numbers stable if members are reordered.
        /// </summary>
        CodeList = 0, Form = 1, ItemGroup = 2, Item = 3, Location = 4, MetaData = 5, Study = 6, StudyEvent = 7, SubjectReportTemplate = 8, User = 9
    }
}
