using System;
using System.Collections;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// Holds a subject's encounters in insertion order; lookups by date scan the whole list and
    /// chronological queries compare EncounterDateObject rather than relying on list order.
    /// </summary>
    public sealed class EncounterCollection
    {
        /// <summary>
        /// This list is shared with the caller when passed to the constructor, so outside changes
        /// show up here and the reverse.
        /// </summary>
        private readonly ArrayList _encounters;

        /// <summary>
        /// Returns the encounter with the name "Baseline" which is the hard-coded name of
        /// the baseline encounter.
        /// <summary />
        public Encounter BaselineEncounter
        {
            get
            {
                // Returns the first encounter flagged as baseline in list order, or null when none
                // is flagged.
                foreach (Encounter encounter in this._encounters)
                {
                    if (encounter.IsBaseline)
                    {
                        return encounter;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the number of encounters in this collecton.
        /// <summary />
        public int Count
        {
            get { return this._encounters.Count; }
        }

        /// <summary>
        /// Gets the encounters.
        /// <summary />
        public IList Encounters
        {
            // Exposes the live list, so callers can add or remove encounters without going through
            // Add.
            get { return this._encounters; }
        }

        /// <summary>
        /// Gets the first encounter.  If no encounter exists, a null encounter is returned.
        /// <summary />
        public Encounter FirstEncounter
        {
            get { return this.GetFirstEncounter(); }
        }

        /// <summary>
        /// Gets the last encounter.  If no encounter exists, a null encounter is returned.
        /// <summary />
        public Encounter LastEncounter
        {
            get { return this.GetLastEncounter(); }
        }

        /// <summary>
        /// Gets the number of encounters in this collecton.
        /// <summary />
        public int length
        {
            // Same value as Count under a lower-case name, so scripts that expect a length member
            // still work.
            get { return this._encounters.Count; }
        }

        /// <summary>
        /// Returns the encounter at a specified index in the collection.
        /// <summary />
        public Encounter this[int index]
        {
            // An index out of range throws here, unlike GetEncounter(int), which returns
            // Encounter.Null for an index past the end.
            get { return (Encounter) this._encounters[index]; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncounterCollection" /> class.
        /// <summary />
        public EncounterCollection()
        {
            this._encounters = new ArrayList();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EncounterCollection" /> class.
        /// <summary />
        public EncounterCollection(ArrayList encounters)
        {
            // The list is kept as given and not copied, so a null list makes every later member
            // throw.
            this._encounters = encounters;
        }

        /// <summary>
        /// Adds the specified encounter to the collecton.
        /// <summary />
        public void Add(Encounter encounter)
        {
            this._encounters.Add(encounter);
        }

        /// <summary>
        /// Adds the specified encounters to the collecton.
        /// <summary />
        public void Add(ICollection encounters)
        {
            // AddRange throws on a null collection.
            this._encounters.AddRange(encounters);
        }

        /// <summary>
        /// Returns the average of the values of a user-defined variable for all encounters.
        /// <summary />
        public double Average(int variableId)
        {
            // An empty collection gives NaN rather than zero, so an empty average never reads as a
            // real value.
            if (this._encounters.Count == 0)
            {
                return double.NaN;
            }

            var sum = this.Sum(variableId);
            // Sum already returns NaN when any encounter lacks the variable or holds a null value,
            // and that NaN is passed on.
            if (double.IsNaN(sum))
            {
                return double.NaN;
            }

            // The divisor counts only the values that Sum added, skipping those flagged as not
            // part of the encounter.
            var count = 0;
            foreach (Encounter encounter in this._encounters)
            {
                ReportVariable vv;
                encounter.Variables.TryGetValue(variableId, out vv);
                if (vv.value.IsPartOfEncounter)
                {
                    count++;
                }
            }

            return sum / count;
        }

        /// <summary>
        /// Returns a new collection with the encounters whose value meets the condition, keeping
        /// their order; the original is left unchanged.
        /// </summary>
        public EncounterCollection Filter(int variableId, string compareOperator, string compareValue)
        {
            var encounters = new ArrayList();
            foreach (Encounter encounter in this._encounters)
            {
                var variable = encounter.GetVariable(variableId);
                var vv = variable == null ? default(VariableValue) : variable.Value;
                // Easier to deal with compareValue if number before doing date comparison.
                var isValue1Null = vv == null || vv.IsNull;
                var isValue2Null = string.IsNullOrEmpty(compareValue);
                // When either side is null the result comes from CompareForNull: a value against
                // null gives 1 and null against a value gives -1.
                var compareResult = CompareForNull(isValue1Null, isValue2Null);
                if (!isValue1Null && !isValue2Null)
                {
                    if (vv.VariableType == VariableType.Date)
                    {
                        // The value is compared as a date or a number according to the variable's
                        // own type, so a compare text that won't convert becomes a null nullable.
                        var compareDate = TypeConvert.ChangeType<DateTime?>(compareValue);
                        compareResult = vv.DateValue.CompareTo(compareDate);
                    }
                    else if (vv.VariableType.HasNumericValue())
                    {
                        var compareNumber = TypeConvert.ChangeType<double?>(compareValue);
                        compareResult = vv.NumericValue.CompareTo(compareNumber);
                    }
                    else
                    {
                        // Other types are compared as text, case-sensitively, by ordinal; "a" is
                        // greater than "B".
                        compareResult = string.Compare(vv.ToString(), compareValue, StringComparison.Ordinal);
                    }
                }

                // Operators are trimmed and upper-cased, so " is null " is matched as IS NULL.
                switch (compareOperator.Trim().ToUpper())
                {
                    case "IS NOT NULL":
                        if (!isValue1Null) encounters.Add(encounter);
                        break;
                    case "IS NULL":
                        if (isValue1Null) encounters.Add(encounter);
                        break;
                    case "=":
                        // Null is not equal to anything
                        if (!isValue1Null && compareResult == 0) encounters.Add(encounter);
                        break;
                    case "<>":
                    case "!=":
                        // A non-null value counts as not equal to an empty compare value, because
                        // CompareForNull gives 1.
                        if (!isValue1Null && compareResult != 0) encounters.Add(encounter);
                        break;
                    case "<":
                        if (!isValue1Null && compareResult < 0) encounters.Add(encounter);
                        break;
                    case "<=":
                        if (!isValue1Null && compareResult <= 0) encounters.Add(encounter);
                        break;
                    case ">":
                        if (!isValue1Null && compareResult > 0) encounters.Add(encounter);
                        break;
                    case ">=":
                        if (!isValue1Null && compareResult >= 0) encounters.Add(encounter);
                        break;
                    default:
                        // An unknown operator throws, and the loop stops on the first encounter it
                        // reaches.
                        throw new Exception("Unsupported operator: " + compareOperator);
                }
            }

            return new EncounterCollection(encounters);
        }

        /// <summary>
        /// Function returns number of observations of specified variable for all encounters.
        /// Null value counts are not included in observation count.
        /// <summary />
        public int GetCount(int variableId)
        {
            var instanceCount = 0;
            foreach (Encounter encounter in this._encounters)
            {
                var variable = encounter.GetVariable(variableId);
                // Only set, non-null values are counted; 3 encounters with values 4, null and 6
                // give a count of 2.
                if (variable != null && variable.value != null && !variable.value.IsNull)
                {
                    instanceCount++;
                }
            }

            return instanceCount;
        }

        public Encounter GetEncounter(object encounter)
        {
            if (encounter is DateTime)
            {
                return this.GetEncounter((DateTime) encounter);
            }
            else if (encounter is int)
            {
                return this.GetEncounter((int) encounter);
            }
            else
            {
                // Any other type, including a date already held as a string, is matched by parsing
                // its text; a null argument throws here.
                return this.GetEncounter(encounter.ToString());
            }
        }

        /// <summary>
        /// Returns the encounter that matches the specified index.  If no encounter
        /// exists at the specified index, an empty encounter is returned.
        /// <summary />
        public Encounter GetEncounter(int index)
        {
            // A negative index, including -1, which is what IndexOf returns when nothing is
            // found, gives an empty encounter as well.
            if (index < 0 || index >= this._encounters.Count)
            {
                return Encounter.Null;
            }

            return this[index];
        }

        /// <summary>
        /// Returns the encounter that matches the specified encounter date.  If no encounter
        /// exists for the specified date, an empty encounter is returned.
        /// <summary />
        public Encounter GetEncounter(string encounterDate)
        {
            DateTime dateTime;
            // The string is parsed with the current culture, so the same text can give a different
            // date on another machine.
            if (!DateTime.TryParse(encounterDate, out dateTime))
            {
                return Encounter.Null;
            }

            return this.GetEncounter(dateTime);
        }

        /// <summary>
        /// Returns the encounter that matches the specified encounter date.  If no encounter
        /// exists for the specified date, an empty encounter is returned.
        /// <summary />
        public Encounter GetEncounter(DateTime encounterDate)
        {
            return this.GetEncounter(this.IndexOf(encounterDate));
        }

        /// <summary>
        /// Returns the first chronological encounter within the collection.  If no other
        /// encounter exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetFirstEncounter()
        {
            Encounter firstEncounter = null;

            foreach (Encounter encounter in this._encounters)
            {
                // The strict comparison keeps the earliest encounter in list order when two
                // encounters share a date.
                if (firstEncounter == null ||
                    firstEncounter.EncounterDateObject > encounter.EncounterDateObject)
                {
                    firstEncounter = encounter;
                }
            }

            return GetValidEncounter(firstEncounter);
        }

        /// <summary>
        /// Returns the last chronological encounter within the collection.  If no other
        /// encounter exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetLastEncounter()
        {
            Encounter lastEncounter = null;

            foreach (Encounter encounter in this._encounters)
            {
                // The strict comparison keeps the earliest encounter in list order when two
                // encounters share the latest date.
                if (lastEncounter == null ||
                    lastEncounter.EncounterDateObject < encounter.EncounterDateObject)
                {
                    lastEncounter = encounter;
                }
            }

            return GetValidEncounter(lastEncounter);
        }

        public Encounter GetNextEncounter(object encounter)
        {
            if (encounter is DateTime)
            {
                return this.GetNextEncounter((DateTime) encounter);
            }
            else if (encounter is Encounter)
            {
                return this.GetNextEncounter((Encounter) encounter);
            }
            else
            {
                // Goes through the string overload, which parses the text; an unreadable date
                // gives Encounter.Null.
                return this.GetNextEncounter(encounter.ToString());
            }
        }

        /// <summary>
        /// Returns the next encounter after a specified encounter.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetNextEncounter(Encounter encounter)
        {
            // Searches by the encounter's date string, so an encounter on the same date is never
            // returned as the next one.
            return GetValidEncounter(this.GetNextEncounter(encounter.EncounterDate));
        }

        /// <summary>
        /// Returns the next encounter after a specified encounter date.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetNextEncounter(string encounterDate)
        {
            try
            {
                // Any parse failure, including null input, is caught and gives Encounter.Null
                // instead of an exception.
                var dt = DateTime.Parse(encounterDate);
                return this.GetNextEncounter(dt);
            }
            catch
            {
                return Encounter.Null;
            }
        }

        /// <summary>
        /// Returns the next encounter after a specified encounter date.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetNextEncounter(DateTime encounterDate)
        {
            Encounter nextEncounter = null;

            foreach (Encounter encounter in this._encounters)
            {
                // Only dates strictly later are candidates, and the nearest one wins; for dates 1,
                // 5 and 9 after 5, the result is 9.
                if (encounter.EncounterDateObject > encounterDate
                    &&
                    (nextEncounter == null ||
                     nextEncounter.EncounterDateObject > encounter.EncounterDateObject))
                {
                    nextEncounter = encounter;
                }
            }

            return GetValidEncounter(nextEncounter);
        }

        public Encounter GetPriorEncounter(object encounter)
        {
            if (encounter is DateTime)
            {
                return this.GetPriorEncounter((DateTime) encounter);
            }
            else if (encounter is Encounter)
            {
                return this.GetPriorEncounter((Encounter) encounter);
            }
            else
            {
                return this.GetPriorEncounter(encounter.ToString());
            }
        }

        /// <summary>
        /// Returns the previous encounter before a specified encounter.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetPriorEncounter(Encounter encounter)
        {
            return GetValidEncounter(this.GetPriorEncounter(encounter.EncounterDate));
        }

        /// <summary>
        /// Returns the previous encounter before a specified encounter date.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetPriorEncounter(string encounterDate)
        {
            try
            {
                var dt = DateTime.Parse(encounterDate);
                return this.GetPriorEncounter(dt);
            }
            catch
            {
                return Encounter.Null;
            }
        }

        /// <summary>
        /// Returns the prior encounter before a specified encounter date.  If no other encounter
        /// exists, an empty encounter is returned.
        /// <summary />
        public Encounter GetPriorEncounter(DateTime encounterDate)
        {
            Encounter priorEncounter = null;

            foreach (Encounter encounter in this._encounters)
            {
                // Only dates strictly earlier are candidates, and the nearest one wins; for dates
                // 1, 5 and 9 before 5, the result is 1.
                if (encounter.EncounterDateObject < encounterDate
                    &&
                    (priorEncounter == null ||
                     priorEncounter.EncounterDateObject < encounter.EncounterDateObject))
                {
                    priorEncounter = encounter;
                }
            }

            return GetValidEncounter(priorEncounter);
        }

        public int IndexOf(object encounter)
        {
            if (encounter is DateTime)
            {
                return this.IndexOf((DateTime) encounter);
            }
            else if (encounter is Encounter)
            {
                return this.IndexOf((Encounter) encounter);
            }
            else
            {
                // A null argument throws here, before any parsing is attempted.
                return this.IndexOf(encounter.ToString());
            }
        }

        /// <summary>
        /// Returns the index of the specified encounter in the collection. -1 is returned
        /// if the encounter is not in the collection. Returns -1 if the encounter is not 
        /// in the collecton.
        /// <summary />
        public int IndexOf(Encounter encounter)
        {
            return this.IndexOf(encounter.EncounterDateObject);
        }

        /// <summary>
        /// Returns the index of the encounter that matches the specified encounter date. 
        /// Returns -1 if the encounter is not in the collecton.
        /// <summary />
        public int IndexOf(string encounterDate)
        {
            // Any parse failure gives -1.
            try
            {
                var dt = DateTime.Parse(encounterDate);
                return this.IndexOf(dt);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Returns the index of the encounter that matches the specified encounter date. 
        /// Returns -1 if the encounter is not in the collecton.
        /// <summary />
        public int IndexOf(DateTime encounterDate)
        {
            var index = 0;

            foreach (Encounter encounter in this._encounters)
            {
                // Matches an exact DateTime, including the time of day, and returns the first
                // match in list order.
                if (encounter.EncounterDateObject == encounterDate)
                {
                    return index;
                }
                else
                {
                    index++;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the encounter that matches the maximum value of a user-defined variable
        /// for all encounters. If no encounter is found, an empty encounter is returned.
        /// <summary />
        public Encounter MaxEncounter(int variableId)
        {
            if (this._encounters.Count == 0)
            {
                // An empty collection gives Encounter.Null rather than null.
                return GetValidEncounter(null);
            }

            Encounter maxEncounter = null;
            VariableValue maxValue = null;

            foreach (Encounter encounter in this._encounters)
            { 
                ReportVariable vv;
                // TryGetValue is used rather than GetVariable, so an encounter without this
                // variable is skipped instead of failing.
                encounter.Variables.TryGetValue(variableId, out vv);

                if (vv != null && vv.Value != null && !vv.Value.IsNull)
                {
                    // Only a strictly greater value replaces the current one, so ties keep the
                    // earliest encounter in list order.
                    if (maxValue == null || maxValue.CompareTo(vv.Value) < 0)
                    {
                        maxValue = vv.Value;
                        maxEncounter = encounter;
                    }
                }
            }

            return GetValidEncounter(maxEncounter);
        }

        /// <summary>
        /// Returns the maximum value of a user-defined variable for all encounters.  If
        /// no encounter is found, an empty string is returned.
        /// <summary />
        public string MaxValue(int variableId)
        {
            if (this._encounters.Count == 0)
            {
                return "";
            }

            VariableValue maxValue = null;

            foreach (Encounter encounter in this._encounters)
            {
                ReportVariable vv;
                encounter.Variables.TryGetValue(variableId, out vv);

                if (vv != null && vv.Value != null && !vv.Value.IsNull)
                {
                    if (maxValue == null || maxValue.CompareTo(vv.Value) < 0)
                    {
                        maxValue = vv.Value;
                    }
                }
            }

            // When every value is null this also gives an empty string, the same as for an empty
            // collection.
            return maxValue != null ? maxValue.ToString() : "";
        }

        /// <summary>
        /// Returns the encounter that matches the minimum value of a user-defined variable
        /// for all encounters. If no encounter is found, an empty encounter is returned.
        /// <summary />
        public Encounter MinEncounter(int variableId)
        {
            if (this._encounters.Count == 0)
            {
                return GetValidEncounter(null);
            }

            Encounter minEncounter = null;
            VariableValue minValue = null;

            foreach (Encounter encounter in this._encounters)
            {
                ReportVariable vv;
                encounter.Variables.TryGetValue(variableId, out vv);

                if (vv != null && vv.Value != null && !vv.Value.IsNull)
                {
                    // Only a strictly smaller value replaces the current one, so ties keep the
                    // earliest encounter in list order.
                    if (minValue == null || minValue.CompareTo(vv.Value) > 0)
                    {
                        minValue = vv.Value;
                        minEncounter = encounter;
                    }
                }
            }

            return GetValidEncounter(minEncounter);
        }

        /// <summary>
        /// Returns the minimum value of a user-defined variable for all encounters.  If
        /// no encounter is found, an empty string is returned.
        /// <summary />
        public string MinValue(int variableId)
        {
            if (this._encounters.Count == 0)
            {
                return "";
            }

            VariableValue minValue = null;

            foreach (Encounter encounter in this._encounters)
            {
                ReportVariable vv;
                encounter.Variables.TryGetValue(variableId, out vv);

                if (vv != null && vv.Value != null && !vv.Value.IsNull)
                {
                    if (minValue == null || minValue.CompareTo(vv.Value) > 0)
                    {
                        minValue = vv.Value;
                    }
                }
            }

            return minValue != null ? minValue.ToString() : "";
        }

        /// <summary>
        /// Returns the encounter date that is offset from the specified encounter.
        /// <summary />
        public Encounter Offset(object encounter, int offset)
        {
            if (encounter is Encounter)
            {
                return this.Offset((Encounter) encounter, offset);
            }
            else if (encounter is DateTime)
            {
                return this.Offset((DateTime) encounter, offset);
            }
            else
            {
                return this.Offset(encounter.ToString(), offset);
            }
        }

        /// <summary>
        /// Returns the encounter that is offset from the specified encounter.
        /// <summary />
        public Encounter Offset(Encounter encounter, int offset)
        {
            return GetValidEncounter(this.Offset(encounter.EncounterDate, offset));
        }

        /// <summary>
        /// Returns the encounter that is offset from the specified encounter date.
        /// <summary />
        public Encounter Offset(string encounterDate, int offset)
        {
            try
            {
                var dt = DateTime.Parse(encounterDate);
                return this.Offset(dt, offset);
            }
            catch
            {
                return Encounter.Null;
            }
        }

        /// <summary>
        /// Returns the encounter that is offset from the specified encounter date.
        /// <summary />
        public Encounter Offset(DateTime encounterDate, int offset)
        {
            // The offset counts positions in list order, not in date order. A date that isn't
            // found gives an empty encounter.
            var index = this.IndexOf(encounterDate);
            if (index < 0)
            {
                return Encounter.Null;
            }

            return this.GetEncounter(index + offset);
        }

        /// <summary>
        /// Sorts a copy, so this collection keeps its order. ArrayList.Sort is not stable, so
        /// encounters that compare equal may be reordered.
        /// </summary>
        public EncounterCollection Sort(int variableId, bool isAscending)
        {
            var encounters = new ArrayList(this._encounters);
            var comparer = new EncounterCollectionComparer(variableId, isAscending);
            encounters.Sort(comparer);
            return new EncounterCollection(encounters);
        }

        /// <summary>
        /// Returns the sum of all values for a specified user-defined variable.  The null
        /// value is returned if for any encounter the variable has not been defined or is
        /// marked not collected.  Null values are used in the sum and not omitted
        /// <summary />
        public double Sum(int variableId)
        {
            if (this._encounters.Count == 0)
            {
                return double.NaN;
            }

            var sum = 0.0;
            foreach (Encounter encounter in this._encounters)
            {
                ReportVariable vv;
                encounter.Variables.TryGetValue(variableId, out vv);
                // An encounter that lacks the variable makes the whole sum NaN.
                if (vv == null)
                {
                    return double.NaN;
                }

                // Values flagged as not part of the encounter are skipped, so they neither add to
                // the sum nor make it NaN.
                if (vv.value.IsPartOfEncounter)
                {
                    if (vv.value.IsNull)
                    {
                        return double.NaN;
                    }

                    if (!vv.value.VariableType.HasNumericValue())
                    {
                        // A non-numeric type throws instead of giving NaN, so callers see a type
                        // mistake as an error.
                        throw new Exception
                            ("Cannot sum variables of this data type: " + vv.value.VariableType);
                    }

                    sum += vv.value.NumericValue;
                }
            }

            return sum;
        }

        private static int CompareForNull(bool isValue1Null, bool isValue2Null)
        {
            // A non-null value sorts after null; two nulls, or two values, give 0 and are left to
            // the caller to compare.
            return !isValue1Null && isValue2Null ? 1
                : isValue1Null && !isValue2Null ? -1 : 0;
        }

        /// <summary>
        /// Always returns -1 whatever the argument.
        /// </summary>
        public static double st_PercentOfTotal(int variableId)
        {
            return -1;
        }

        public static double st_StandardDeviation(int variableId)
        {
            return -1;
        }

        private static Encounter GetValidEncounter(Encounter encounter)
        {
            return encounter ?? Encounter.Null;
        }
    }
}
