/*
 * Collects the criteria for a subject search together with the login that runs it; the customer,
 * the user and whether names of subjects outside any project are shown are all read from the
 * LoginResult given to the constructor. The text criteria never return null, Clear empties the
 * criteria while keeping the login, and Clone gives a copy whose criteria can change without
 * touching the original.
 */
using System;
using CymeVik.Business.Security;

namespace CymeVik.Business.Subjects
{
    public class SubjectSearchParameters
    {
        private string _firstName;
        private string _lastName;
        private readonly LoginResult _loginResult;
        private string _projectSpecificId;
        private string _referenceId;

        public int CustomerId
        {
            get { return _loginResult.CustomerId; }
        }

        public string FirstName
        {
            // A stored null reads back as an empty string, so FirstName is never null even after
            // being set to null; the other text properties behave the same way.
            get { return _firstName == null ? "" : _firstName; }
            set { _firstName = value; }
        }

        public DateTime? FromEnrollmentDate { get; set; }

        public DateTime? FromScreeningDate { get; set; }

        public string LastName
        {
            get { return _lastName == null ? "" : _lastName; }
            set { _lastName = value; }
        }

        public bool OnlyShowDueSubjects { get; set; }

        public int? ProjectId { get; set; }

        public string ProjectSpecificId
        {
            get { return _projectSpecificId == null ? "" : _projectSpecificId; }
            set { _projectSpecificId = value; }
        }

        public string ReferenceId
        {
            get { return _referenceId == null ? "" : _referenceId; }
            set { _referenceId = value; }
        }

        public bool ShowNamesForSubjectsNotInAnyProject
        {
            // Worked out from the login on every read rather than stored.
            get { return SubjectUtils.ShowNamesForSubjectsNotInAnyProject(_loginResult); }
        }

        public DateTime? ToEnrollmentDate { get; set; }

        public DateTime? ToScreeningDate { get; set; }

        public int UserId
        {
            get { return _loginResult.UserId; }
        }

        public SubjectSearchParameters(LoginResult loginResult)
        {
            _loginResult = loginResult;
        }

        /// <summary>
        /// The login is left alone, so CustomerId and UserId keep their values after clearing.
        /// </summary>
        public void Clear()
        {
            OnlyShowDueSubjects = false;
            ProjectId = null;
            ReferenceId = "";
            ProjectSpecificId = "";
            LastName = "";
            FirstName = "";
            FromScreeningDate = null;
            ToScreeningDate = null;
            FromEnrollmentDate = null;
            ToEnrollmentDate = null;
        }

        public SubjectSearchParameters Clone()
        {
            // The copy shares the same LoginResult reference as this object.
            return (SubjectSearchParameters) MemberwiseClone();
        }
    }
}
