/*
 * Filters a list of role ids down to those whose role, looked up through UserRole.GetSystemRole,
 * has the requested RoleType.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Utils
{
    public static class RoleUtils
    {
        /// <summary>
        /// Keeps the input order and any duplicate ids; an empty input gives an empty list.
        /// </summary>
        public static List<int> SplitGlobalAndSystemRoles(List<int> systemAndGlobalRoleIds, RoleType typeToGet)
        {
            List<int> rolesToGet = new List<int>();

            foreach(int roleId in systemAndGlobalRoleIds)
            {
                UserRole sysRole = UserRole.GetSystemRole(roleId);
                if(sysRole.RoleType == typeToGet)
                {
                    rolesToGet.Add(roleId);
                }
            }

            return rolesToGet;
        }
    }
}
