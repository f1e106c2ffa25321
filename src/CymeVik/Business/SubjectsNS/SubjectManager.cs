/*
 * Static pass-through for subject deletion, reference-id lookups, and loading and saving Subject
 * objects. Each method makes one call to SubjectDAO or SubjectFacade and adds no logic beyond a
 * null check on the lookup result.
 */
using System.Collections.Generic;
using CymeVik.Core;
using CymeVik.Common;
using CymeVik.Common.Core.Security;
using CymeVik.Data.Xsd;
using CymeVik.Business.UserNS;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Core;


namespace CymeVik.Business.SubjectsNS
{
     public static class SubjectManager
     {
        #region Static methods

        public static void Delete(int userId, int subjectId)
        {
            // Delete passes the acting user id, while DeleteAndRemoveAllData below takes only the
            // subject id.
            SubjectDAO.Delete(userId, subjectId);
        }

        public static void DeleteAndRemoveAllData(int subjectId)
        {
            SubjectDAO.DeleteAndRemoveAllData(subjectId);
        }

        public static bool DoesReferenceIdExist(int customerId, string referenceId)
        {
            // Uses the same lookup as GetSubjectIdFromReferenceId and treats any non-null id as a
            // match within the given customer.
            return SubjectDAO.GetSubjectIdFromReferenceId(customerId, referenceId) != null;
        }

        public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId)
        {
            return SubjectDAO.GetSubjectIdFromReferenceId(customerId, referenceId);
        }

        public static bool IsSubjectInProjectWithMedicationsAndChangeReason(int subjectId)
        {
            return SubjectDAO.IsSubjectInProjectWithMedicationsAndChangeReason(subjectId);
        }

        public static Subject SelectData(int userId, int subjectId, bool includeUserInfo)
        {
            // The three SelectData overloads differ only in the project roles and SqlContext they
            // pass. Here both are null, and the fifth argument is false in all three.
            return SubjectFacade.SelectData(userId, subjectId, null, includeUserInfo, false, null);
        }

        // Overload that accepts project roles to filter by.
        public static Subject SelectData(int userId, IList<UserRoleAssignment> usersProjectRoles, int subjectId, bool includeUserInfo)
        {
            return SubjectFacade.SelectData(userId, subjectId, usersProjectRoles, includeUserInfo, false, null);
        }

        // Overload that accepts project roles and sql context to filter by.
        public static Subject SelectData(int userId, IList<UserRoleAssignment> usersProjectRoles, int subjectId, bool includeUserInfo, SqlContext context)
        {
            return SubjectFacade.SelectData(userId, subjectId, usersProjectRoles, includeUserInfo, false, context);
        }

        public static void UpdateData(Subject subject)
        {
            SubjectFacade.UpdateData(subject);
        }

        #endregion
    }
}
