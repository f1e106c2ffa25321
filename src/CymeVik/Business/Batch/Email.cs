/*
 * Holds one queued email as a change-tracked entity and turns it into a System.Net.Mail message
 * for sending. Public setters compare the incoming value with the stored one and set IsModified
 * only on a real change, with string input first trimmed and empty strings turned into null; Reset
 * clears the flag. The long constructor loads values straight into the fields without tracking and
 * derives Status from the sent date, pending and error flags, which have no setters afterwards. A
 * shared singleton ClassMetadata describes the stored columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Text;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Batch
{
	public class Email
	{
		#region Identifiers

		private int _emailId;

        private int? _projectId;
        private int? _intervalId;
        private int? _subjectId;
        private int? _emailTemplateId;
        private EmailTemplateType _templateType;
        private EmailPriority _priority;

        // recipient's email address
        private string _to;

        // sender's email address
        private string _from;

        // stores email Subject
        private string _subject;

        // will store email Body
        private string _body;

        /// <summary>
        /// Readonly, like _isPending and _hasError below: only the long constructor assigns them,
        /// so all three stay fixed for the object's life, and Status is derived from them once.
        /// </summary>
        private readonly DateTime? _sentDate;

        private readonly bool _isPending;

        private readonly bool _hasError;

        private string _errorMessage;

        /// <summary>
        /// Set by each tracked setter when its value actually changes; the constructors and the
        /// UserList setter never set it, and only Reset clears it.
        /// </summary>
        public bool IsModified { get; private set; }

        public bool IsInsert
        {
            // An insert is a modified email whose id EntityIdManager does not recognise as
            // belonging to a persisted entity; a new email that was never modified reports false.
            get { return IsModified && !EntityIdManager.IsIdForPersistedEntity(_emailId); }
        }

		public int EmailId
		{
			get { return _emailId; }

			set
			{
				if (_emailId != value)
				{
					IsModified = true;
					_emailId = value;
				}
			}
		}

        public string ErrorMessage
        {
            get { return _errorMessage; }

            set
            {
                // Normalised before comparing, so assigning " err " over a stored "err" leaves
                // IsModified unchanged; whitespace-only input trims to an empty string, not null.
                value = string.IsNullOrEmpty(value) ? null : value.Trim();

                if (_errorMessage != value)
                {
                    IsModified = true;
                    _errorMessage = value;
                }
            }
        }
	    private IList<IUser> _userList = new List<IUser>();

        public IList<IUser> Users
        {
            get { return _userList; }

            set
            {
                // Compares references, not contents: adding users to the current list through the
                // getter does not mark the email modified, only assigning a different list does.
                if (_userList != value)
                {
                    IsModified = true;
                    _userList = value;
                }
            }
        }

        /// <summary>
        /// Shares the same backing list as Users, but its setter skips change tracking, so internal
        /// code can swap the list without marking the email modified.
        /// </summary>
        internal IList<IUser> UserList
        {
            get { return _userList; }
            set { _userList = value; }
        }

        public string Usernames
        {
            // Recomputed on each read from the current list, so it reflects users added after
            // construction.
            get { return GetUsernames(_userList); }
        }

        public int? ProjectId
        {
            get { return _projectId; }

            set
            {
                // The nullable id setters use lifted equality, so null to 5 or 5 to null counts as
                // a change and null to null does not.
                int? oldValue = _projectId;
                if (oldValue != value)
                {
                    IsModified = true;
                    _projectId = value;
                }
            }
        }

        public int? IntervalId
        {
            get { return _intervalId; }

            set
            {
                int? oldValue = _intervalId;
                if (oldValue != value)
                {
                    IsModified = true;
                    _intervalId = value;
                }
            }
        }

        public int? SubjectId
        {
            get { return _subjectId; }

            set
            {
                int? oldValue = _subjectId;
                if (oldValue != value)
                {
                    IsModified = true;
                    _subjectId = value;
                }
            }
        }

        public int? EmailTemplateId
        {
            get { return _emailTemplateId; }

            set
            {
                int? oldValue = _emailTemplateId;
                if (oldValue != value)
                {
                    IsModified = true;
                    _emailTemplateId = value;
                }
            }
        }

        public EmailTemplateType TemplateType
        {
            get { return _templateType; }

            set
            {
                if (_templateType != value)
                {
                    IsModified = true;
                    _templateType = value;
                }
            }
        }

        public EmailPriority Priority
		{
			get { return _priority; }

			set
			{
				if (_priority != value)
				{
					IsModified = true;
					_priority = value;
				}
			}
		}
		public string To
		{
			get { return _to; }

			set
			{
				// Same normalisation as ErrorMessage, also applied by From, Subject and Body; the
				// long constructor bypasses it, so loaded values are stored as given.
				value = string.IsNullOrEmpty(value) ? null : value.Trim();

				if (_to != value)
				{
					IsModified = true;
					_to = value;
				}
			}
		}

		public string From
		{
			get { return _from; }

			set
			{
				value = string.IsNullOrEmpty(value) ? null : value.Trim();

				if (_from != value)
				{
					IsModified = true;
					_from = value;
				}
			}
		}

		public string Subject
		{
			get { return _subject; }

			set
			{
				value = string.IsNullOrEmpty(value) ? null : value.Trim();

				if (_subject != value)
				{
					IsModified = true;
					_subject = value;
				}
			}
		}

		public string Body
		{
			get { return _body; }

			set
			{
				value = string.IsNullOrEmpty(value) ? null : value.Trim();

				if (_body != value)
				{
					IsModified = true;
					_body = value;
				}
			}
		}

		/// <summary>
		/// Settable only from inside the assembly, and assigning it does not touch IsModified.
		/// </summary>
		public DateTime CreateDate { get; internal set; }

        public DateTime? SentDate
        {
            get { return _sentDate; }
        }

        /// <summary>
        /// Left at its default by the list-based constructor; only the long constructor derives it
        /// from the flags.
        /// </summary>
        public EmailStatus Status { get; internal set; }

        #endregion Identifiers

        /// <summary>
        /// Starts a new email from a recipient list only; every other field keeps its default, so
        /// _emailId is 0 and IsModified is false.
        /// </summary>
        public Email(IList<IUser> userList)
        {
            _userList = userList;
        }

        public Email(int emailId, int? projectId, int? intervalId, int? subjectId, int? emailTemplateId, EmailTemplateType templateType, EmailPriority priority, string to, string from, string subject, string body, DateTime createDate, DateTime? sentDate, bool isPending, bool hasError, string errorMessage)
        {
            // Fields are assigned directly, so a freshly loaded email starts unmodified.
            _emailId = emailId;

            _projectId = projectId;
            _intervalId = intervalId;
            _subjectId = subjectId;

            _priority = priority;
            _emailTemplateId = emailTemplateId;
            _templateType = templateType;

            _to = to;
            _from = from;
            _subject = subject;
            _body = body;
            CreateDate = createDate;

            _sentDate = sentDate;
            _isPending = isPending;
            _hasError = hasError;
            _errorMessage = errorMessage;

            // Status is derived once, with a sent date taking precedence over any error flag. An
            // error while still pending is PendingWithError; an error with nothing pending is a
            // cancelled send. For example, sentDate null, hasError true, isPending false gives
            // Error.
            if (sentDate != null)
                Status = EmailStatus.Sent;
            else if (hasError)
                Status = isPending ? EmailStatus.PendingWithError : EmailStatus.Error;
            else if (isPending)
                Status = EmailStatus.Pending;
            else
                Status = EmailStatus.NotSet;
        }

        public bool IsPending
        {
            get { return _isPending; }
        }

        public bool HasError
        {
            get { return _hasError; }
        }

        public MailMessage GetMailMessage()
		{
            // The MailMessage constructor parses From and To as addresses, so a null or malformed
            // value, which the setters produce from empty input, makes it throw.
            MailMessage mailMessage = new System.Net.Mail.MailMessage(From, To, Subject, Body);

            //HTML - this can be optional based on the type of message you want to sent. 
            //for instance you might want to send simple notification messages - set this parameter to false
			mailMessage.IsBodyHtml = true;

            return mailMessage;
		}

        public void Reset()
        {
            IsModified = false;
        }

        internal static string GetUsernames(IList<IUser> userList)
        {
            // An empty list gives null rather than an empty string, and a single user's name is
            // returned without building a string.
            switch (userList.Count)
            {
                case 0:
                    return null;

                case 1:
                    return userList[0].Username;
            }

            // Joins two or more names with ", " before every name except the first; for users ann
            // and bob the result is "ann, bob".
            StringBuilder usernames = new StringBuilder();

            foreach (IUser user in userList)
            {
                if (usernames.Length > 0)
                    usernames.Append(", ");

                usernames.Append(user.Username);
            }

            return usernames.ToString();
        }

        #region Entity Metadata

		/// <summary>
		/// Every instance returns the same shared ClassMetadata object.
		/// </summary>
		public ClassMetadata Metadata
		{
			get { return ClassMetadata.Instance; }
		}

		/// <summary>
		/// Describes the stored columns by name; some names differ from the properties (SendTo,
		/// SentFrom, PriorityId for To, From, Priority), and UserId has no matching property on
		/// this class.
		/// </summary>
		public class ClassMetadata
		{
			public static ClassMetadata Instance
			{
				get { return _instance; }
			}

			public PropertyMetadata CreateDate = new PropertyMetadata("CreateDate", true, null, typeof(DateTime), false);

			public PropertyMetadata Body = new PropertyMetadata("Body", true, 0, typeof(string), false);

			public PropertyMetadata EmailId = new PropertyMetadata("EmailId", true, null, typeof(int), false);

			public PropertyMetadata EmailTemplateId = new PropertyMetadata("EmailTemplateId", true, null, typeof(int), false);

			public PropertyMetadata IntervalId = new PropertyMetadata("IntervalId", false, null, typeof(int), false);

			public PropertyMetadata PriorityId = new PropertyMetadata("PriorityId", true, null, typeof(int), false);

			public PropertyMetadata ProjectId = new PropertyMetadata("ProjectId", false, null, typeof(int), false);

			public PropertyMetadata SendTo = new PropertyMetadata("SendTo", true, 500, typeof(string), false);

			public PropertyMetadata SentDate = new PropertyMetadata("SentDate", false, null, typeof(DateTime), false);

			public PropertyMetadata SentFrom = new PropertyMetadata("SentFrom", true, 500, typeof(string), false);

			public PropertyMetadata Subject = new PropertyMetadata("Subject", true, 1000, typeof(string), false);

			public PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof(int), false);

			public PropertyMetadata UserId = new PropertyMetadata("UserId", false, null, typeof(int), false);

			private ClassMetadata()
			{
			}

			/// <summary>
			/// Created once by the static initialiser; the private constructor keeps Instance the
			/// only copy.
			/// </summary>
			private static readonly ClassMetadata _instance = new ClassMetadata();
		}

		#endregion
	}
}
