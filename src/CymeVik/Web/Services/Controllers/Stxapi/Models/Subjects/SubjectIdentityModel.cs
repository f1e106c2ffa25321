/*
 * Builds the identity a client receives for a subject, either from a full Subject or from a
 * SubjectIdentity summary whose customer id is passed in separately. Both constructors copy the
 * ids and account, and copy name parts only when showName is true, so hidden names stay null in
 * the output. ProjectSubjectIdentityModel uses the second constructor and adds the project's ids.
 */
using CymeVik.Business.Subjects;
using Subject = CymeVik.Business.SubjectsNS.Subject;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects
{
    /// <summary>
    /// Who a subject is: ids, account and, when the caller may see it, the name.
    /// </summary>
    public class SubjectIdentityModel
    {
        public int Id { get; set; }
        public int CustomerId { get; set; }
        public string ReferenceId { get; set; }
        public int? UserId { get; set; }
        public string Username { get; set; }
        public bool HasPhoto { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; }
        public string LastName { get; set; }

        public SubjectIdentityModel() { }

        /// <summary>
        /// From a full subject, Username and HasPhoto are not read, so they stay null and false on
        /// this path.
        /// </summary>
        public SubjectIdentityModel(Subject subject, bool showName)
        {
            Id = subject.SubjectId;
            CustomerId = subject.CustomerId;
            ReferenceId = subject.ReferenceId;
            UserId = subject.UserId;
            // When showName is false, all three name fields keep their default null.
            if (showName)
            {
                FirstName = subject.FirstName;
                MiddleInitial = subject.MiddleInitial;
                LastName = subject.LastName;
            }
        }

        /// <summary>
        /// The identity carries no customer, so the caller's customerId is stored exactly as given.
        /// </summary>
        public SubjectIdentityModel(int customerId, SubjectIdentity identity, bool showName)
        {
            Id = identity.SubjectId;
            CustomerId = customerId;
            ReferenceId = identity.ReferenceId;
            UserId = identity.UserId;
            Username = identity.Username;
            HasPhoto = identity.HasPhoto;
            // Only the first and last name are copied, so MiddleInitial stays null on this path
            // even when showName is true.
            if (showName)
            {
                FirstName = identity.FirstName;
                LastName = identity.LastName;
            }
        }
    }
}
