using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Http Response / Request Model the Subject Summary Entity
    /// </summary>
    /// <remarks>
    /// Properties on this object correspond tables and column names of the database design.
    /// </remarks>
    public class SubjectSummaryModel
    {
        /// <summary>
        /// SubjectId, or the primary key, for the subject.
        /// </summary>
        /// <remarks>
        /// This is set in the database when the subject is created.  All subject data (responses) are keyed in the database by this value.
        /// </remarks>
        public int SubjectId { get; set; }

        /// <summary>
        /// Reference to the subject that is system wide.
        /// </summary>
        /// <remarks>
        /// This value is automatically built based on the customer configuration and must be unique.  
        /// </remarks>
        public string ReferenceId { get; set; }
        /// <summary>
        /// Reference to the subject that is specific to the project.
        /// </summary>
        /// <remarks>
        /// This value is based on the project configuration and may be empty.  If it is not empty, this value must be unique for the project.  
        /// </remarks>
        public string ProjectSpecificId { get; set; }
        /// <summary>
        /// The first name of the subject.
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// The last name of the subject.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Parameterless constructor so the model can be created empty and filled property by
        /// property when it arrives as a request body.
        /// </summary>
        public SubjectSummaryModel()
        {
            
        }
        /// <summary>
        /// Copies the search result field by field; a null searchResult throws before any property
        /// is set.
        /// </summary>
        public SubjectSummaryModel(SubjectSearchResult searchResult)
        {
            FirstName = searchResult.FirstName;
            LastName = searchResult.LastName;
            ReferenceId = searchResult.ReferenceId;
            ProjectSpecificId = searchResult.ProjectSpecificId;
            SubjectId = searchResult.SubjectId;
        }
        
    }
}
