namespace CymeVik.Business.Subjects
{
    public class SubjectIdentity
    {
        public int SubjectId { get; set; }
        public string ReferenceId { get; set; }
        public string FirstName { get; set; }
        public bool HasPhoto { get; set; }
        public string LastName { get; set; }
        
        // These two go together so you don't have to do a database lookup in most cases.
        public int? UserId { get; set; }
        public string Username { get; set; }
        
        public bool NameAccessible { get; set; }
        /// <summary>
        /// Uses non-short-circuit OR; either flag alone makes the name shown.
        /// </summary>
        public bool ShowName(bool showNameForSubjectNotInProject) => NameAccessible | showNameForSubjectNotInProject;
    }
}
