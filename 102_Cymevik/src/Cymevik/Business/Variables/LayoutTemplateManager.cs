/*
 * Keeps every layout template in a static dictionary keyed by template id, loaded once from
 * LayoutTemplateDAO. Every getter returns a clone, so callers can change what they receive without
 * touching the shared cache. The named getters look up a fixed LayoutTemplateEnum id, while
 * SelectData takes any id.
 */
using System.Collections;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Variables
{
    public sealed class LayoutTemplateManager
    {
        /// <summary>
        /// Filled when the type is first used. An exception thrown by the DAO here surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly IDictionary LayoutTemplates = LayoutTemplateDAO.SelectAllData();

        /// <summary>
        /// Private, so the class is used only through its static members.
        /// </summary>
        private LayoutTemplateManager()
        {
        }

        public static LayoutTemplate GetDefaultVariableGroupLayoutTemplate()
        {
            LayoutTemplate vgTemplate = (LayoutTemplate)LayoutTemplates[(int)LayoutTemplateEnum.VariableGroup];
            // Cloned so that changes made by the caller do not reach the cached template.
            return vgTemplate.Clone();
        }

        public static LayoutTemplate GetDependantVariablesLayoutTemplate()
        {
            LayoutTemplate template = (LayoutTemplate)LayoutTemplates[(int)LayoutTemplateEnum.DependantVariables];
            return template.Clone();
        }

        public static LayoutTemplate GetDefaultMatrixVariableLayoutTemplate()
        {
            LayoutTemplate mtTemplate = (LayoutTemplate)LayoutTemplates[(int)LayoutTemplateEnum.MatrixVariable];
            return mtTemplate.Clone();
        }

        public static LayoutTemplate GetReadOnlyLayoutTemplate()
        {
            LayoutTemplate roTemplate = (LayoutTemplate)LayoutTemplates[(int)LayoutTemplateEnum.ReadOnly];
            return roTemplate.Clone();
        }

        public static LayoutTemplate SelectData(int layoutTemplateId)
        {
            LayoutTemplate template = (LayoutTemplate)LayoutTemplates[layoutTemplateId];
            return template.Clone();
        }

        /// <summary>
        /// Templates of type Default are always left out. Any other template is included when
        /// returnAll is set, when its type is Both, or when its type equals templateType. For
        /// example, with returnAll false and templateType A, a template of type B is skipped.
        /// </summary>
        public static IList SelectCustomerData(bool returnAll, LayoutTemplateType templateType)
        {
            IList list = new ArrayList();
            foreach (DictionaryEntry entry in LayoutTemplates)
            {
                LayoutTemplate template = (LayoutTemplate)entry.Value;
                if (template.LayoutTemplateTypeId != (int)LayoutTemplateType.Default)
                {
                    if (returnAll || template.LayoutTemplateTypeId == (int)LayoutTemplateType.Both || template.LayoutTemplateTypeId == (int)templateType)
                    {
                        list.Add(template.Clone());
                    }
                }
            }
            return list;
        }
    }
}
