/*
 * Turns natural keys scoped by a customer id, such as a site code, medication trade name, subject
 * reference or user name, into global ids by calling the matching DAO. Most methods compare the
 * DAO's Guid with NullGuid and return null on a match, or the Guid's string form otherwise. The
 * variable and pick-list lookups instead hand back the DAO's result object unchanged.
 */
using System;
using CymeVik.Business.Data.Dao.Medications;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Data.Dao.Subjects;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Managers
{
    public static class GlobalIdManager
    {
        /// <summary>
        /// Sentinel that the string-returning lookups below compare against to decide when to
        /// return null.
        /// </summary>
        public static readonly Guid NullGuid = new Guid("00000000-0000-0000-0000-000000000000");

        public static VariableGlobalIds ForVariable(int customerId, string code)
        {
            // No NullGuid check is made here; the VariableGlobalIds built by VariableDAO is
            // returned as it comes.
            return VariableDAO.GetGlobalIdsForVariableCode(customerId, code);
        }

        public static string ForVariableMissingValue(int customerId, Guid variableGlobalId, double beginValue, double endValue)
        {
            var missingValueGlobalId = VariableMissingValueDAO.GetGlobalId(customerId, variableGlobalId, beginValue, endValue);
            // A match with NullGuid gives null. Any other Guid is formatted by ToString in its
            // hyphenated 36-character form, so callers get either null or a full id string.
            return missingValueGlobalId == NullGuid
                       ? null
                       : missingValueGlobalId.ToString();
        }

        public static VariablePickListElementGlobalIds ForVariablePickListElement(int customerId, Guid variableGlobalId, double value)
        {
            return VariablePickListElementDAO.GetGlobalId(customerId, variableGlobalId, value);
        }

        public static string ForMedication(int customerId, string tradeName)
        {
            var medicationGlobalId = MedicationDAO.GetGlobalId(customerId, tradeName);
            return medicationGlobalId == NullGuid
                       ? null
                       : medicationGlobalId.ToString();
        }

        /// <summary>
        /// Takes the same tradeName argument as ForMedication but resolves it through
        /// MedicationClassDAO.
        /// </summary>
        public static string ForMedicationClass(int customerId, string tradeName)
        {
            var classGlobalId = MedicationClassDAO.GetGlobalId(customerId, tradeName);
            return classGlobalId == NullGuid
                       ? null
                       : classGlobalId.ToString();
        }

        public static string ForSite(int customerId, string siteCode)
        {
            var siteGlobalId = SiteDAO.GetGlobalId(customerId, siteCode);
            return siteGlobalId == NullGuid
                       ? null
                       : siteGlobalId.ToString();
        }

        public static string ForSubject(int customerId, string referenceId)
        {
            var subjectGlobalId = SubjectDAO.GetGlobalId(customerId, referenceId);
            return subjectGlobalId == NullGuid
                       ? null
                       : subjectGlobalId.ToString();
        }

        /// <summary>
        /// userType is passed to the DAO along with the name, so the same user name under different
        /// user types can resolve to different ids.
        /// </summary>
        public static string ForUser(int customerId, string userName, UserType userType)
        {
            var userGlobalId = UsersDAO.GetGlobalId(customerId, userName, userType);
            return userGlobalId == NullGuid
                       ? null
                       : userGlobalId.ToString();
        }
    }
}
