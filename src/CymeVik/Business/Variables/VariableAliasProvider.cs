/*
 * Resolves aliases written in expressions to variable definitions, looking first in an optional
 * variable group, then in a case-insensitive cache, then among system variables and stored
 * variables. One constructor ties the provider to a variable group and derives the entity type
 * from the group's category. The other has no group and preloads the cache from a given
 * collection. Each successful external lookup is added to the cache, so later calls for the same
 * alias skip the external search, while unresolved aliases are not cached and are searched again
 * each time.
 */
using System.Collections;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    public class VariableAliasProvider
    {
        private readonly int _customerId;
        private readonly int? _projectId;
        private readonly CalculableEntityType _entityType;
        private readonly int _userId;
        private readonly VariableGroup _variableGroup;

        /// <summary>
        /// Keyed by variable code or alias, ignoring case, so "Age" and "AGE" share one entry; a
        /// missing key reads back as null.
        /// </summary>
        private readonly IDictionary _cachedVariables = CollectionUtils.CreateCaseInsensitiveHashtable();

        public VariableAliasProvider(int customerId, int userId, VariableGroup variableGroup)
        {
            _customerId = customerId;
            // The project id comes from the group itself rather than from a separate argument.
            _projectId = variableGroup.ProjectId;
            _userId = userId;
            _variableGroup = variableGroup;
            _entityType = GetCalculableEntityType(variableGroup.Category);
        }

        public VariableAliasProvider(int customerId, int? projectId, int userId, CalculableEntityType entityType,
            ICollection variables)
        {
            _customerId = customerId;
            _projectId = projectId;
            _userId = userId;
            _entityType = entityType;
            foreach (IVariable variable in variables)
            {
                // Hashtable.Add throws on a key that is already present, so two variables whose
                // codes differ only by case fail construction here.
                _cachedVariables.Add(variable.Code, variable);
            }
        }

        public IDictionary CachedVariables => _cachedVariables;

        /// <summary>
        /// These read and write the flags of the entity type given at construction (a shared
        /// CalculableEntityType instance), which decide whether external numeric calculations of
        /// each category may be used.
        /// </summary>
        public bool AllowExternalIntervalNumericCalculations
        {
            get => _entityType.AllowExternalIntervalNumericCalculations;
            set => _entityType.AllowExternalIntervalNumericCalculations = value;
        }

        public bool AllowExternalProjectSubjectNumericCalculations
        {
            get => _entityType.AllowExternalProjectSubjectNumericCalculations;
            set => _entityType.AllowExternalProjectSubjectNumericCalculations = value;
        }

        public bool AllowExternalSubjectNumericCalculations
        {
            get => _entityType.AllowExternalSubjectNumericCalculations;
            set => _entityType.AllowExternalSubjectNumericCalculations = value;
        }

        /// <summary>
        /// Lookup order: the group's export names win over cached entries, and cached entries win
        /// over the external search; the first non-null result is returned.
        /// </summary>
        public Variable GetVariableFromAlias(string aliasName)
        {
            Variable variable;
            if (_variableGroup != null)
            {
                variable = _variableGroup.GetVariableByDataExportName(aliasName);

                if (variable != null)
                {
                    return variable;
                }
            }

            variable = (Variable) _cachedVariables[aliasName];

            if (variable != null)
            {
                return variable;
            }

            // Returns null when the alias is neither a usable system variable nor an allowed
            // stored variable.
            variable = GetExternalVariable(aliasName);

            return variable;
        }

        protected virtual Variable GetExternalVariable(string aliasName)
        {
            // A code that matches a system variable marked as not allowed in expressions is
            // rejected before any lookup.
            if (IsInvalidSystemVariableAlias(aliasName))
            {
                return null;
            }

            Variable variable = SystemVariableManager.GetVariableByDataExportName(aliasName);
            if (variable != null)
            {
                if (!CanIncludeSystemVariable(variable))
                {
                    return null;
                }
            }
            else
            {
                // Uses the entity type's include flags to limit which categories of stored
                // variable may match.
                variable = VariableManager.SelectCurrentVariableByDataExportName(_userId, _customerId, _projectId, aliasName,
                    _entityType.IncludeSubjectVariables, _entityType.IncludeProjectSubjectVariables,
                    _entityType.IncludeIntervalVariables);

                if (variable == null)
                {
                    return null;
                }

                // Numeric calculations pass only when the entity type allows that category of
                // numeric calculation; other variable types are not filtered here.
                if (variable.VariableType == VariableType.NumericCalculation &&
                    !_entityType.VariableTypeForExternalVariablesIncluded(variable.Category, variable.VariableType))
                {
                    return null;
                }
            }

            // Reached from GetVariableFromAlias only after a cache miss, so the key is absent at
            // this point.
            _cachedVariables.Add(aliasName, variable);

            return variable;
        }

        /// <summary>
        /// Without a group, the entity type decides by category. With a Subject group only Subject
        /// system variables pass, a ProjectSubject group rejects only Interval ones, and any other
        /// group category accepts all.
        /// </summary>
        private bool CanIncludeSystemVariable(IVariable systemVariable)
        {
            if (_variableGroup == null)
            {
                return _entityType.CategoryIncluded(systemVariable.Category);
            }

            if (_variableGroup.Category == VariableGroupCategory.ProjectSubject &&
                systemVariable.Category == VariableGroupCategory.Interval)
            {
                return false;
            }

            if (_variableGroup.Category == VariableGroupCategory.Subject &&
                systemVariable.Category != VariableGroupCategory.Subject)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Interval maps to the encounter group type; any category other than the three listed
        /// gives NotSet.
        /// </summary>
        private static CalculableEntityType GetCalculableEntityType(VariableGroupCategory category)
        {
            if (category == VariableGroupCategory.Interval)
            {
                return CalculableEntityType.EncounterVariableGroup;
            }
            if (category == VariableGroupCategory.ProjectSubject)
            {
                return CalculableEntityType.ProjectSubjectVariableGroup;
            }
            if (category == VariableGroupCategory.Subject)
            {
                return CalculableEntityType.SubjectVariableGroup;
            }
            return CalculableEntityType.NotSet;
        }


        private static bool IsInvalidSystemVariableAlias(string aliasName)
        {
            SystemVariableEnum systemVariable = SystemVariableEnum.GetByCode(aliasName);
            return systemVariable != null && !systemVariable.AllowedInExpression;
        }
    }
}
