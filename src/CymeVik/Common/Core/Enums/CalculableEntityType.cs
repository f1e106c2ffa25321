/*
 * A fixed set of calculable entity kinds, each a shared static instance built through the private
 * constructor. Each instance pairs an enum value with the highest variable group category it may
 * use and three flags for external numeric calculation variables. The constructor derives the
 * three Include flags from that category; CategoryIncluded reads the Include flags and
 * VariableTypeForExternalVariablesIncluded reads the Allow flags. The Allow flags have public
 * setters, so a change to one is seen by every caller of that shared instance. GetByEntityType
 * maps an enum value back to its instance.
 */
using System;

namespace CymeVik.Common.Core.Enums
{
    public sealed class CalculableEntityType
    {
        /// <summary>
        /// Per our table CalculableEntityType 
        /// </summary>
        public enum CalculableEntityTypeEnum
        {
            /// <summary>
            /// Values are explicit and no member uses 8 or 9, so a cast such as
            /// (CalculableEntityTypeEnum)8 makes GetByEntityType throw.
            /// </summary>
            EncounterVariableGroup = 1,
            IntervalExpression = 2,
            ProjectExpression = 3,
            ProjectSubjectVariableGroup = 4,
            SubjectReport = 5,
            SubjectVariableGroup = 6,
            SubjectVariableSelector = 7,
            NotSet = 10
        }

        /// <summary>
        /// The three booleans are, in order, the Subject, ProjectSubject and Interval external
        /// numeric calculation flags. For example, IntervalExpression allows ProjectSubject and
        /// Interval but not Subject.
        /// </summary>
        public static readonly CalculableEntityType EncounterVariableGroup = new CalculableEntityType(CalculableEntityTypeEnum.EncounterVariableGroup, VariableGroupCategory.ProjectSubject, false, false, false);
        public static readonly CalculableEntityType IntervalExpression = new CalculableEntityType(CalculableEntityTypeEnum.IntervalExpression, VariableGroupCategory.Interval, false, true, true);
        public static readonly CalculableEntityType ProjectExpression = new CalculableEntityType(CalculableEntityTypeEnum.ProjectExpression, VariableGroupCategory.ProjectSubject, false, true, false);
        public static readonly CalculableEntityType ProjectSubjectVariableGroup = new CalculableEntityType(CalculableEntityTypeEnum.ProjectSubjectVariableGroup, VariableGroupCategory.Subject, false, false, false);
        public static readonly CalculableEntityType SubjectReport = new CalculableEntityType(CalculableEntityTypeEnum.SubjectReport, VariableGroupCategory.Interval, true, true, true);
        public static readonly CalculableEntityType SubjectVariableGroup = new CalculableEntityType(CalculableEntityTypeEnum.SubjectVariableGroup, VariableGroupCategory.NotSet, false, false, false);
        public static readonly CalculableEntityType SubjectVariableSelector = new CalculableEntityType(CalculableEntityTypeEnum.SubjectVariableSelector, VariableGroupCategory.Subject, false, false, false);
        public static readonly CalculableEntityType NotSet = new CalculableEntityType(CalculableEntityTypeEnum.NotSet, VariableGroupCategory.NotSet, false, false, false);

        public CalculableEntityTypeEnum EntityType { get; private set; }

        /// <summary>
        /// Within this class it is read only once, in the constructor, to set the Include flags.
        /// </summary>
        public VariableGroupCategory MaxCategory { get; private set; }

        /// <summary>
        /// Allows the selection of external Interval NumericCalculation Variables
        /// </summary>
        public bool AllowExternalIntervalNumericCalculations { get; set; }

        /// <summary>
        /// Allows the selection of external ProjectSubject NumericCalculation Variables
        /// </summary>
        public bool AllowExternalProjectSubjectNumericCalculations { get; set; }

        /// <summary>
        /// Allows the selection of external Subject NumericCalculation Variables
        /// </summary>
        public bool AllowExternalSubjectNumericCalculations { get; set; }

        /// <summary>
        /// Set only from MaxCategory. For NotSet the switch has no case, so all three Include flags
        /// stay false.
        /// </summary>
        public bool IncludeSubjectVariables { get; private set; }

        public bool IncludeProjectSubjectVariables { get; private set; }

        public bool IncludeIntervalVariables { get; private set; }

        /// <summary>
        /// Returns false for any category other than Subject, ProjectSubject or Interval, including
        /// NotSet.
        /// </summary>
        public bool CategoryIncluded(VariableGroupCategory category)
        {
            switch (category)
            {
                case VariableGroupCategory.Subject:
                    return IncludeSubjectVariables;
                case VariableGroupCategory.ProjectSubject:
                    return IncludeProjectSubjectVariables;
                case VariableGroupCategory.Interval:
                    return IncludeIntervalVariables;
                default:
                    return false;
            }
        }

        public bool VariableTypeForExternalVariablesIncluded(VariableGroupCategory category, VariableType variableType)
        {
            // Only NumericCalculation variables are restricted; every other variable type is
            // allowed in any category.
            if (variableType != VariableType.NumericCalculation)
            {
                return true;
            }
            switch (category)
            {
                case VariableGroupCategory.Subject:
                    // As constructed, only SubjectReport has the Subject flag set, so only it
                    // returns true here.
                    return AllowExternalSubjectNumericCalculations;
                case VariableGroupCategory.ProjectSubject:
                    return AllowExternalProjectSubjectNumericCalculations;
                case VariableGroupCategory.Interval:
                    return AllowExternalIntervalNumericCalculations;
                default:
                    return false;
            }
        }

        public static CalculableEntityType GetByEntityType(CalculableEntityTypeEnum entityType)
        {
            // Each enum member maps to its static instance. An undefined numeric value reaches
            // null and then the exception below.
            var result = entityType == CalculableEntityTypeEnum.EncounterVariableGroup ? EncounterVariableGroup :
                entityType == CalculableEntityTypeEnum.IntervalExpression ? IntervalExpression :
                entityType == CalculableEntityTypeEnum.ProjectExpression ? ProjectExpression :
                entityType == CalculableEntityTypeEnum.ProjectSubjectVariableGroup ? ProjectSubjectVariableGroup :
                entityType == CalculableEntityTypeEnum.SubjectReport ? SubjectReport :
                entityType == CalculableEntityTypeEnum.SubjectVariableGroup ? SubjectVariableGroup :
                entityType == CalculableEntityTypeEnum.SubjectVariableSelector ? SubjectVariableSelector :
                entityType == CalculableEntityTypeEnum.NotSet ? NotSet :
                null;

            if (result == null)
            {
                throw new Exception("Unknown CalculableEntityTypeEnum: " + entityType);
            }

            return result;
        }

        /// <summary>
        /// Determine if a system variable is allowed
        /// </summary>
        public static bool IsSystemVariableAllowed(int systemVariableId)
        {
            // An id that SystemVariableEnum does not know gives null and therefore false.
            // Otherwise the value's AllowedInExpression flag decides.
            var enumValue = SystemVariableEnum.GetByInt(systemVariableId);
            return enumValue != null && enumValue.AllowedInExpression;
        }

        private CalculableEntityType(CalculableEntityTypeEnum entityType, VariableGroupCategory maxCategory, bool allowExternalSubjectNumericCalculations, bool allowExternalProjectSubjectNumericCalculations, bool allowExternalIntervalNumericCalculations)
        {
            EntityType = entityType;
            MaxCategory = maxCategory;
            // The parameters arrive in Subject, ProjectSubject, Interval order but are assigned in
            // reverse order; each still goes to the property that matches its name.
            AllowExternalIntervalNumericCalculations = allowExternalIntervalNumericCalculations;
            AllowExternalProjectSubjectNumericCalculations = allowExternalProjectSubjectNumericCalculations;
            AllowExternalSubjectNumericCalculations = allowExternalSubjectNumericCalculations;

            // Runs after MaxCategory is stored and depends only on its argument, so the static
            // instances need no particular order among themselves.
            SetCategoriesToInclude(maxCategory);
        }

        private void SetCategoriesToInclude(VariableGroupCategory highestExternalCategoryAllowed)
        {
            //This logic assumes the variables of the selector are always included
            switch (highestExternalCategoryAllowed)
            {
                // Each category also includes every category below it: Subject alone,
                // ProjectSubject adds ProjectSubject, and Interval adds Interval. So
                // EncounterVariableGroup, capped at ProjectSubject, includes Subject and
                // ProjectSubject variables but not Interval ones.
                case VariableGroupCategory.Subject:
                    IncludeSubjectVariables = true;
                    IncludeProjectSubjectVariables = false;
                    IncludeIntervalVariables = false;
                    break;
                case VariableGroupCategory.ProjectSubject:
                    IncludeSubjectVariables = true;
                    IncludeProjectSubjectVariables = true;
                    IncludeIntervalVariables = false;
                    break;
                case VariableGroupCategory.Interval:
                    IncludeSubjectVariables = true;
                    IncludeProjectSubjectVariables = true;
                    IncludeIntervalVariables = true;
                    break;
            }
        }
    }
}
