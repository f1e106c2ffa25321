/*
 * Describes the properties of a user as PropertyMetadata fields. Each is created by a field
 * initializer from a name, a boolean flag, a number for String properties or null for the rest,
 * and a CLR type. Field initializers run before the constructor body, so the constructor can swap
 * out the Username entry and adjust the FirstName and LastName entries. Code reading these fields
 * after construction sees only the adjusted values.
 */
using System;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Metadata
{
    public class UserMetadata : MetadataBase<object>
    {
        public readonly PropertyMetadata UserId = new PropertyMetadata("UserId", false, null, typeof (int));
        public readonly PropertyMetadata PrimaryCustomerId = new PropertyMetadata("PrimaryCustomerId", false, null, typeof (int));
        public readonly PropertyMetadata Username = new PropertyMetadata("Username", true, 80, typeof (String));
        public readonly PropertyMetadata UserTypeId = new PropertyMetadata("UserTypeId", true, null, typeof (int));
        public readonly PropertyMetadata SubjectId = new PropertyMetadata("SubjectId", false, null, typeof (int));
        public readonly PropertyMetadata Title = new PropertyMetadata("Title", false, 20, typeof (String));
        public readonly PropertyMetadata FirstName = new PropertyMetadata("FirstName", false, 80, typeof (String));
        /// <summary>
        /// MiddleInitial is the only property here given 1 as its number, while the other String
        /// properties use values from 20 to 255.
        /// </summary>
        public readonly PropertyMetadata MiddleInitial = new PropertyMetadata("MiddleInitial", false, 1, typeof (String));
        public readonly PropertyMetadata LastName = new PropertyMetadata("LastName", false, 80, typeof (String));
        public readonly PropertyMetadata Password = new PropertyMetadata("Password", true, 100, typeof (String));
        public readonly PropertyMetadata EmailAddress = new PropertyMetadata("EmailAddress", false, 255, typeof (String));
        public readonly PropertyMetadata IpInclusionFilter = new PropertyMetadata("IpInclusionFilter", false, 255, typeof (String));
        public readonly PropertyMetadata IpExclusionFilter = new PropertyMetadata("IpExclusionFilter", false, 255, typeof (String));
        public readonly PropertyMetadata ReceiveEmailNotifications = new PropertyMetadata("ReceiveEmailNotifications", true, null, typeof (Boolean));
        public readonly PropertyMetadata IsActive = new PropertyMetadata("IsActive", true, null, typeof (Boolean));
        public readonly PropertyMetadata IsDeleted = new PropertyMetadata("IsDeleted", true, null, typeof (Boolean));
        public readonly PropertyMetadata IsServiceAccount = new PropertyMetadata("IsServiceAccount", true, null, typeof (Boolean));
        public readonly PropertyMetadata IsInternal = new PropertyMetadata("IsInternal", true, null, typeof (Boolean));
        public readonly PropertyMetadata IsVerified = new PropertyMetadata("IsVerified", true, null, typeof (Boolean));
        public readonly PropertyMetadata MultiFactorAuthentication = new PropertyMetadata("MultiFactorAuthentication", true, null, typeof (Boolean));
        public readonly PropertyMetadata LastPasswordChangeDate = new PropertyMetadata("LastPasswordChangeDate", true, null, typeof (DateTime));
        public readonly PropertyMetadata LastLoginDate = new PropertyMetadata("LastLoginDate", false, null, typeof (DateTime));
        public readonly PropertyMetadata FailedLoginAttempts = new PropertyMetadata("FailedLoginAttempts", true, null, typeof (int));
        public readonly PropertyMetadata SessionTimeoutMinutes = new PropertyMetadata("SessionTimeoutMinutes", false, null, typeof (int));
        public readonly PropertyMetadata CreationDate = new PropertyMetadata("CreationDate", true, null, typeof (DateTime));
        /// <summary>
        /// typeof(string) and typeof(String) name the same System.String type, so AbVersion is
        /// typed like the other text properties despite the different spelling.
        /// </summary>
        public readonly PropertyMetadata AbVersion = new PropertyMetadata("AbVersion", false, 80, typeof (string));
        public readonly PropertyMetadata SelectedCustomerId = new PropertyMetadata("SelectedCustomerId", false, null, typeof (int));
        public readonly PropertyMetadata GlobalId = new PropertyMetadata("GlobalId", true, null, typeof (Guid));
        public readonly PropertyMetadata LastUpdateDate = new PropertyMetadata("LastUpdateDate", false, null, typeof (DateTime));

        /// <summary>
        /// Runs after every field initializer above, so its assignments override whatever those
        /// initializers produced.
        /// </summary>
        public UserMetadata()
        {
            // A readonly field may still be assigned inside a constructor. This replaces the
            // Username object built by its initializer with the object held by
            // EntityConstants.Username, so the "Username", true, 80 arguments above end up unused.
            this.Username = EntityConstants.Username;
            // FirstName and LastName are created with false as their flag, and these two lines
            // then set Required to true on this instance's own objects. Because initializers build
            // new objects for each UserMetadata, every instance starts from false and is changed
            // the same way.
            FirstName.Required = true;
            LastName.Required = true;
        }
    }
}
