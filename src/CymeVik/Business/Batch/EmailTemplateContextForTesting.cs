/*
 * Renders templates without real users by overriding the four user-derived values (email address,
 * first name, last name, username) to return whatever the setters stored, or null if never set.
 * The constructor sets the project id, the allowed tags and a project name of "My Project". Token
 * URL tags still read User from the inherited placeholder list.
 */
using System.Collections.Generic;

namespace CymeVik.Business.Batch
{
    public class EmailTemplateContextForTesting : EmailTemplateContext
    {
        #region Overrides and Setters

        private string _emailAddress;
        private string _firstName;
        private string _lastName;
        private string _userName;

        public override string EmailAddress => _emailAddress;

        public void SetEmailAddress(string emailAddress)
        {
            _emailAddress = emailAddress;
        }

        public override string FirstName => _firstName;

        public void SetFirstName(string firstName)
        {
            _firstName = firstName;
        }

        public override string LastName => _lastName;

        public void SetLastName(string lastName)
        {
            _lastName = lastName;
        }

        public override string Username => _userName;

        public void SetUsername(string username)
        {
            _userName = username;
        }

        #endregion Overrides and Setters

        internal EmailTemplateContextForTesting(int? projectId, HashSet<EmailTemplateTag> validTags)
        {
            AllowedTags = validTags;
            ProjectId = projectId;
            ProjectName = "My Project";
        }
    }
}
