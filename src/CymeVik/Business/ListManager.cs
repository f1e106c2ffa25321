/*
 * Holds fixed lookup tables that map small codes to the display text used for list controls, and
 * serves them from one shared instance. Most tables are keyed by integers, one by enum values and
 * one by unit strings. The private constructor runs once, through the static field initializer. It
 * calls each static Create method and stores the result in a readonly field. The Select...List
 * methods hand back those same dictionary objects, and the Select...Name methods look one key up
 * in them. Every table is a ListDictionary, so entries enumerate in the order they were added, and
 * a key missing from a table makes the lookup methods return null rather than throw.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business
{
    #region RATIONALE

    // ListManager makes ObjectDataSource lists available via all layers.
    // This can lead to frequent ObjectDataSource calls, and there is no sense in frequently regenerating user input ListItems.
    //
    // ListManager addresses this concern by creating a Singleton to manage object lists.
    // Any frequently needed list dissemination can be addressed via ListManager.

    #endregion

    public sealed class ListManager
    {
        #region PRIVATE MEMBER VARIABLES

        /// <summary>
        /// Built once during the type's static initialization. The constructor fills every table,
        /// so an ArgumentException from a duplicate key in any Create method surfaces as a
        /// TypeInitializationException and leaves the whole class unusable.
        /// </summary>
        private static readonly ListManager _instance = new ListManager();
        /// <summary>
        /// Each table field is set once in the constructor and never replaced, but the dictionary
        /// objects themselves stay mutable. Because the Select methods return them directly, a
        /// caller that adds or removes entries changes the list every other caller sees.
        /// </summary>
        private readonly IDictionary _administrationRouteList;
        private readonly IDictionary _adverseEventSeriousnessList;
        private readonly IDictionary _adverseEventCausalityList;
        private readonly IDictionary _blindingMethodList;
        private readonly IDictionary _checkBoxOptionsList;
        private readonly IDictionary _dataCompletionStatuses;
        private readonly IDictionary _displayWidthUnitOfMeasureList;
        private readonly IDictionary _intervalTimeUnitsList;
        private readonly IDictionary _pickListVariableTypes;
        private readonly IDictionary _randomizationMethodList;
        private readonly IDictionary _subjectIntervalStatusList;
        private readonly IDictionary _taskPriorities;
        private readonly IDictionary _taskStatuses;
        private readonly IDictionary _variableGroupCategories;
        private readonly IDictionary _variableTypes;
        private readonly IDictionary _unitOfMeasureList;

        #endregion

        /// <summary>
        /// Returns the single shared instance; no other instance can be made because the
        /// constructor is private.
        /// </summary>
        public static ListManager Instance
        {
            get { return _instance; }
        }

        #region PUBLIC METHODS

        public IDictionary SelectAdministrationRouteList()
        {
            return _administrationRouteList;
        }

        public IDictionary SelectAdverseEventCausalityList()
        {
            return _adverseEventCausalityList;
        }

        /// <summary>
        /// Looks the code up in the cached causality table. Keys start at 1, so 0 or any code above
        /// 5 returns null; for example 3 gives "Possibly related".
        /// </summary>
        public string SelectAdverseEventCausalityName(int index)
        {
            IDictionary agencyTypes = SelectAdverseEventCausalityList();
            return (string)agencyTypes[index];
        }

        public IDictionary SelectAdverseEventSeriousnessList()
        {
            return _adverseEventSeriousnessList;
        }

        /// <summary>
        /// Same lookup against the seriousness table: 1 gives "Death" and 6 gives "Other", while 0
        /// is not a key and returns null.
        /// </summary>
        public string SelectAdverseEventSeriousnessName(int index)
        {
            IDictionary agencyTypes = SelectAdverseEventSeriousnessList();
            return (string)agencyTypes[index];
        }

        public IDictionary SelectBlindingMethodList()
        {
            return _blindingMethodList;
        }

        /// <summary>
        /// Not a table lookup: returns literal text that matches the two check box entries, so true
        /// and false render the same as check box values 1 and 0.
        /// </summary>
        public string SelectBooleanListName(bool value)
        {
            return value ? "Yes" : "No";
        }

        public IDictionary SelectCheckBoxOptions()
        {
            return _checkBoxOptionsList;
        }

        /// <summary>
        /// Unlike the other lookups, this builds a new two-entry dictionary on each call instead of
        /// reading _checkBoxOptionsList. The result is the same: 0 gives "No", 1 gives "Yes", and
        /// anything else gives null.
        /// </summary>
        public string SelectCheckBoxOptionName(int index)
        {
            IDictionary objectTypes = CreateCheckBoxOptions();
            return (string)objectTypes[index];
        }

        public IDictionary SelectDataCompletionStatuses()
        {
            return _dataCompletionStatuses;
        }

        /// <summary>
        /// Codes 0 to 5 are defined; for example 4 gives "No Data (Incomplete)", and 6 returns
        /// null.
        /// </summary>
        public string SelectDataCompletionStatusName(int index)
        {
            IDictionary statuses = SelectDataCompletionStatuses();
            return (string)statuses[index];
        }

        public IDictionary SelectDisplayWidthUnitOfMeasureList()
        {
            return _displayWidthUnitOfMeasureList;
        }

        /// <summary>
        /// 0 gives "%" and 1 gives "px"; any other value returns null.
        /// </summary>
        public string SelectDisplayWidthUnitOfMeasureName(int identifier)
        {
            IDictionary measures = SelectDisplayWidthUnitOfMeasureList();
            return (string)measures[identifier];
        }

        /// <summary>
        /// Keys and values are both IntervalTimeUnit values, not ints, so a lookup with an int
        /// argument would not match, because a boxed enum does not equal a boxed int.
        /// </summary>
        public IDictionary SelectIntervalTimeUnitsList()
        {
            return _intervalTimeUnitsList;
        }

        /// <summary>
        /// Holds only three entries, built from the same VariableType members as the first three
        /// entries of the full variable type table, so their ids and descriptions match.
        /// </summary>
        public IDictionary SelectPickListVariableTypeList()
        {
            return _pickListVariableTypes;
        }

        public IDictionary SelectRandomizationMethodList()
        {
            return _randomizationMethodList;
        }

        public IDictionary SelectSubjectIntervalStatuses()
        {
            return _subjectIntervalStatusList;
        }

        /// <summary>
        /// Keys are the Number values of SubjectIntervalStatus members, so the argument must be one
        /// of those numbers, not a position in the list.
        /// </summary>
        public string SelectSubjectIntervalStatusName(int index)
        {
            IDictionary statuses = SelectSubjectIntervalStatuses();
            return (string)statuses[index];
        }

        public IDictionary SelectTaskPriorities()
        {
            return _taskPriorities;
        }

        /// <summary>
        /// Keys are TaskPriority values cast to int, and values are the member names, so the text
        /// returned is the enum name, such as "Normal".
        /// </summary>
        public string SelectTaskPriorityName(int index)
        {
            IDictionary priorities = SelectTaskPriorities();
            return (string)priorities[index];
        }

        public IDictionary SelectTaskStatuses()
        {
            return _taskStatuses;
        }

        /// <summary>
        /// Returns the TaskStatus member name for its int value, or null for any other value.
        /// </summary>
        public string SelectTaskStatusName(int index)
        {
            IDictionary statuses = SelectTaskStatuses();
            return (string)statuses[index];
        }

        /// <summary>
        /// Keyed by the unit text itself, so key and value are identical strings and a lookup must
        /// use a string such as "mg".
        /// </summary>
        public IDictionary SelectUnitOfMeasureList()
        {
            return _unitOfMeasureList;
        }

        public IDictionary SelectVariableGroupCategoryList()
        {
            return _variableGroupCategories;
        }

        /// <summary>
        /// Returns the VariableGroupCategory member name for its int value, or null for any value
        /// not among the four added.
        /// </summary>
        public string SelectVariableGroupCategoryName(int index)
        {
            IDictionary types = SelectVariableGroupCategoryList();
            return (string)types[index];
        }

        public IDictionary SelectVariableTypeList()
        {
            return _variableTypes;
        }

        /// <summary>
        /// Looks up by VariableType Id and returns the matching Description from the ten-entry
        /// table.
        /// </summary>
        public string SelectVariableVariableTypeName(int index)
        {
            IDictionary types = SelectVariableTypeList();
            return (string)types[index];
        }

        #endregion

        #region PRIVATE INSTANCES, ETC

        /// <summary>
        /// Each table is built by an independent static method, so the order of these calls does
        /// not change the result. All sixteen tables exist before Instance can return the object.
        /// </summary>
        private ListManager()
        {
            _administrationRouteList = CreateAdministrationRouteList();
            _adverseEventSeriousnessList = CreateAdverseEventSeriousnessList();
            _adverseEventCausalityList = CreateAdverseEventCausalityList();
            _blindingMethodList = CreateBlindingMethodList();
            _checkBoxOptionsList = CreateCheckBoxOptions();
            _dataCompletionStatuses = CreateDataCompletionStatuses();
            _displayWidthUnitOfMeasureList = CreateDisplayWidthUnitOfMeasureList();
            _intervalTimeUnitsList = CreateIntervalTimeUnitsList();
            _pickListVariableTypes = CreatePickListVariableTypeList();
            _randomizationMethodList = CreateRandomizationMethodList();
            _subjectIntervalStatusList = CreateSubjectIntervalStatuses();
            _taskPriorities = CreateTaskPriorities();
            _taskStatuses = CreateTaskStatuses();
            _unitOfMeasureList = CreateUnitOfMeasureList();
            _variableGroupCategories = CreateVariableGroupCategoryList();
            _variableTypes = CreateVariableTypeList();
        }

        private static IDictionary CreateAdministrationRouteList()
        {
            IDictionary name = new ListDictionary();
            // Key 0 maps to an empty string and is added first, so it heads the list ahead of the
            // nine named routes.
            name.Add(0, "");
            name.Add(1, "Oral");
            name.Add(2, "Subcutaneous (s.c.)");
            name.Add(3, "Intramuscular (i.m.)");
            name.Add(4, "Intravenous (i.v.)");
            name.Add(5, "Rectal");
            name.Add(6, "Topical");
            name.Add(7, "Nasal");
            name.Add(8, "Inhaled");
            name.Add(9, "Transdermal");
            return name;
        }

        private static IDictionary CreateAdverseEventSeriousnessList()
        {
            IDictionary name = new ListDictionary();
            // Codes start at 1 here and in the causality, blinding and randomization tables, so a
            // lookup with 0 in any of them returns null.
            name.Add(1, "Death");
            name.Add(2, "Life threatening");
            name.Add(3, "Inpatient hospitalization");
            name.Add(4, "Persistent incapacity");
            name.Add(5, "Moderate discomfort/incapacity");
            name.Add(6, "Other");
            return name;
        }

        private static IDictionary CreateAdverseEventCausalityList()
        {
            IDictionary name = new ListDictionary();
            name.Add(1, "Definitely related");
            name.Add(2, "Probably related");
            name.Add(3, "Possibly related");
            name.Add(4, "Unrelated");
            name.Add(5, "Unknown");
            return name;
        }

        private static IDictionary CreateBlindingMethodList()
        {
            IDictionary methods = new ListDictionary();
            methods.Add(1, "None");
            methods.Add(2, "Double");
            methods.Add(3, "Double (with treatment code)");
            return methods;
        }

        private static IDictionary CreateCheckBoxOptions()
        {
            IDictionary options = new ListDictionary();
            // Keys 0 and 1 carry the same No and Yes text that SelectBooleanListName returns for
            // false and true.
            options.Add(0, "No");
            options.Add(1, "Yes");
            return options;
        }

        private static IDictionary CreateDataCompletionStatuses()
        {
            IDictionary statuses = new ListDictionary();
            statuses.Add(0, "Not Complete");
            statuses.Add(1, "Complete");
            statuses.Add(2, "Unknown");
            statuses.Add(3, "Not Collected");
            statuses.Add(4, "No Data (Incomplete)");
            statuses.Add(5, "No Data (Complete)");
            return statuses;
        }

        private static IDictionary CreateDisplayWidthUnitOfMeasureList()
        {
            IDictionary measures = new ListDictionary();
            measures.Add(0, "%");
            measures.Add(1, "px");
            return measures;
        }

        private static IDictionary CreateIntervalTimeUnitsList()
        {
            IDictionary units = new ListDictionary();
            // Each enum value serves as both key and value; entries enumerate from Years down to
            // Days in insertion order.
            units.Add(IntervalTimeUnit.Years, IntervalTimeUnit.Years);
            units.Add(IntervalTimeUnit.Months, IntervalTimeUnit.Months);
            units.Add(IntervalTimeUnit.Weeks, IntervalTimeUnit.Weeks);
            units.Add(IntervalTimeUnit.Days, IntervalTimeUnit.Days);
            return units;
        }

        private static IDictionary CreatePickListVariableTypeList()
        {
            IDictionary types = new ListDictionary();
            types.Add(VariableType.RadioButtonHorizontal.Id, VariableType.RadioButtonHorizontal.Description);
            types.Add(VariableType.RadioButtonVertical.Id, VariableType.RadioButtonVertical.Description);
            types.Add(VariableType.DropDownList.Id, VariableType.DropDownList.Description);
            return types;
        }

        private static IDictionary CreateRandomizationMethodList()
        {
            IDictionary methods = new ListDictionary();
            methods.Add(1, "Simple");
            methods.Add(2, "Permuted Block");
            return methods;
        }

        private static IDictionary CreateSubjectIntervalStatuses()
        {
            IDictionary statuses = new ListDictionary();
            // ListDictionary.Add throws on a duplicate key, so these Number values must be
            // distinct or construction of the singleton fails.
            statuses.Add(SubjectIntervalStatus.EncounterDue.Number, SubjectIntervalStatus.EncounterDue.ToString());
            statuses.Add(SubjectIntervalStatus.EncounterOccurred.Number, SubjectIntervalStatus.EncounterOccurred.ToString());
            statuses.Add(SubjectIntervalStatus.EncounterMissed.Number, SubjectIntervalStatus.EncounterMissed.ToString());
            statuses.Add(SubjectIntervalStatus.EncounterNotDue.Number, SubjectIntervalStatus.EncounterNotDue.ToString());
            statuses.Add(SubjectIntervalStatus.Deceased.Number, SubjectIntervalStatus.Deceased.ToString());
            statuses.Add(SubjectIntervalStatus.Discontinued.Number, SubjectIntervalStatus.Discontinued.ToString());
            statuses.Add(SubjectIntervalStatus.NonInterval.Number, SubjectIntervalStatus.NonInterval.ToString());
            statuses.Add(SubjectIntervalStatus.Unknown.Number, SubjectIntervalStatus.Unknown.ToString());
            return statuses;
        }

        private static IDictionary CreateTaskPriorities()
        {
            IDictionary priorities = new ListDictionary();
            // Casting to int makes the keys boxed ints, so SelectTaskPriorityName can match them
            // with an int argument; a boxed enum key would not equal a boxed int.
            priorities.Add((int)TaskPriority.Low, TaskPriority.Low.ToString());
            priorities.Add((int)TaskPriority.Normal, TaskPriority.Normal.ToString());
            priorities.Add((int)TaskPriority.High, TaskPriority.High.ToString());
            return priorities;
        }

        private static IDictionary CreateTaskStatuses()
        {
            IDictionary statuses = new ListDictionary();
            // Open is added before Complete, so it comes first in any bound list.
            statuses.Add((int)TaskStatus.Open, TaskStatus.Open.ToString());
            statuses.Add((int)TaskStatus.Complete, TaskStatus.Complete.ToString());
            return statuses;
        }

        private static IDictionary CreateUnitOfMeasureList()
        {
            IDictionary measures = new ListDictionary();
            // Entries enumerate in this order, from grams down to the per-kilogram-per-minute
            // rates.
            measures.Add("g", "g");
            measures.Add("mg", "mg");
            measures.Add("mcg", "mcg");
            measures.Add("mcg/min", "mcg/min");
            measures.Add("mcg/kg/min", "mcg/kg/min");
            measures.Add("ng/kg/min", "ng/kg/min");
            return measures;
        }

        private static IDictionary CreateVariableGroupCategoryList()
        {
            IDictionary groupCategories = new ListDictionary();
            // The int cast on the key lets SelectVariableGroupCategoryName find entries with an
            // int argument; the stored value is the member name.
            groupCategories.Add((int)VariableGroupCategory.Subject,
                ((VariableGroupCategory)VariableGroupCategory.Subject).ToString());
            groupCategories.Add((int)VariableGroupCategory.ProjectSubject,
                ((VariableGroupCategory)VariableGroupCategory.ProjectSubject).ToString());
            groupCategories.Add((int)VariableGroupCategory.Interval,
                ((VariableGroupCategory)VariableGroupCategory.Interval).ToString());
            groupCategories.Add((int)VariableGroupCategory.Project,
                ((VariableGroupCategory)VariableGroupCategory.Project).ToString());
            return groupCategories;
        }

        private static IDictionary CreateVariableTypeList()
        {
            IDictionary types = new ListDictionary();
            // The first three entries repeat the pick-list table, and the remaining seven add the
            // other variable types in the order they enumerate.
            types.Add(VariableType.RadioButtonHorizontal.Id, VariableType.RadioButtonHorizontal.Description);
            types.Add(VariableType.RadioButtonVertical.Id, VariableType.RadioButtonVertical.Description);
            types.Add(VariableType.DropDownList.Id, VariableType.DropDownList.Description);
            types.Add(VariableType.Checkbox.Id, VariableType.Checkbox.Description);
            types.Add(VariableType.Numeric.Id, VariableType.Numeric.Description);
            types.Add(VariableType.NumericCalculation.Id, VariableType.NumericCalculation.Description);
            types.Add(VariableType.Date.Id, VariableType.Date.Description);
            types.Add(VariableType.Text.Id, VariableType.Text.Description);
            types.Add(VariableType.Document.Id, VariableType.Document.Description);
            types.Add(VariableType.Memo.Id, VariableType.Memo.Description);
            return types;
        }

        #endregion
    }
}
