/*
 * Checks whether a data-export name is already taken, first against the system variable codes and
 * only then through EntityDAO. A system variable match returns at once as a CodeMatchResult of
 * type SystemVariable with that variable's description, so no query runs. Otherwise every filter
 * and the optional context go to the DAO unchanged.
 */
using CymeVik.Data.Dao;
using CymeVik.Common.Core.Entities;
using CymeVik.Data.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business {
    public static class EntityManager {
        public static CodeMatchResult DoesDataExportNameExist(int customerId, int? projectId, int? variableGroupIdToIgnore, int entityIdToIgnore, DataSetExportableEntityType entityType, string dataExportName, SqlContext context = null) {
            CodeMatchResult result = IsDataExportNameUsedBySystemVariable(dataExportName);
            if (result != null) {
                return result;
            }
            return EntityDAO.DoesDataExportNameExist(customerId, projectId, variableGroupIdToIgnore, entityIdToIgnore, entityType, dataExportName, context);
        }

        /// <summary>
        /// Returns null when the name is not a system variable code, which tells the caller to go
        /// on to the DAO.
        /// </summary>
        private static CodeMatchResult IsDataExportNameUsedBySystemVariable(string dataExportName) {
            SystemVariableEnum systemVariable = SystemVariableEnum.GetByCode(dataExportName);
            if (systemVariable == null) {
                return null;
            }
            return new CodeMatchResult(dataExportName, null, null, systemVariable.Description, DataSetExportableEntityType.SystemVariable);
        }
    }
}
