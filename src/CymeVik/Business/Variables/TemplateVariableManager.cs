/*
 * Passes a variable group category to the template group DAO as its integer value and returns the
 * resulting group table unchanged.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Variables
{
    public static class TemplateVariableManager
    {
        public static VariableGroupLinkDataSet.VariableGroupDataTable SelectTemplateVariableGroupList(VariableGroupCategory category)
        {
            return TemplateVariableGroupDAO.SelectTemplateVariableGroupList((int)category);
        }
    }
}
