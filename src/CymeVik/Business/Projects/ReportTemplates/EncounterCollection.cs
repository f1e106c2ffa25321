using System;
using System.Collections;

namespace CymeVik.Business.Projects.ReportTemplates
{
	/// <summary>
	/// Contains a collection of encounters
	/// </summary>
	public sealed class EncounterCollection
	{
		private readonly ArrayList _encounters;


		/// <summary>
		/// Gets a reference to the baseline encounter for the patient.
		/// </summary>
		public Encounter BaselineEncounter
		{
			get
			{
				foreach (Encounter encounter in _encounters)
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
		/// Gets the number of encounters in this collection
		/// </summary>
		public int Count
		{
			get { return _encounters.Count; }
		}


		/// <summary>
		/// Returns the live list, so adding or removing through it changes this collection.
		/// </summary>
		public IList Encounters
		{
			get { return _encounters; }
		}


		/// <summary>
		/// Gets the first encounter for the patient.
		/// </summary>
		public Encounter FirstEncounter
		{
			get { return GetFirstEncounter(); }
		}


		/// <summary>
		/// Gets the last encounter for the patient.
		/// </summary>
		public Encounter LastEncounter
		{
			get { return GetLastEncounter(); }
		}


		/// <summary>
		/// Same value as Count, under a second name for template callers.
		/// </summary>
		public int length
		{
			get { return _encounters.Count; }
		}


		public Encounter this[int index]
		{
			// Throws on an index outside the list; GetEncounter(int) is the bounds-checked form.
			get { return (Encounter) _encounters[index]; }
		}


		/// <summary>
		/// Use this constructor when you plan to build an encounter 
		/// collection by adding to it one by one.
		/// </summary>
		public EncounterCollection()
		{
			_encounters = new ArrayList();
		}


		/// <summary>
		/// Use this constructor when you want to provide an ArrayList
		/// of encounters to put into the constructor.
		/// </summary>
		/// <param name="encounters">An array list of encounters</param>
		public EncounterCollection(ArrayList encounters)
		{
			// The list is kept as given, not copied, so later changes to it by the caller show up
			// in this collection and the reverse.
			_encounters = encounters;
		}


		/// <summary>
		/// Adds an encounter to the collection.
		/// </summary>
		/// <param name="encounter">The encounter to be added.</param>
		public void Add(Encounter encounter)
		{
			_encounters.Add(encounter);
		}


		/// <summary>
		/// Adds a collection of encounters to the collection.
		/// </summary>
		/// <param name="encounters">A collection of encounters to be added.</param>
		public void Add(ICollection encounters)
		{
			_encounters.AddRange(encounters);
		}


		/// <summary>
		/// Calculates an average for the encounters in this collection for the
		/// variable specified.
		/// </summary>
		/// <param name="variableId">ID of the variable you want to get the average of.</param>
		/// <returns>Average for all encounters in the collection for the variable specified.</returns>
		public object Average(int variableId)
		{
			// An empty collection yields NaN rather than zero, so templates can tell "no
			// encounters" from a real average.
			if (_encounters.Count == 0)
			{
				return double.NaN;
			}
			else
			{
				object sum = Sum(variableId);
				// Sum returns a double only when it is NaN, so that value passes straight through
				// as the average.
				if (sum is double)
				{
					return sum;
				}
				else
				{
					// Divides by the number of encounters that have a value, not by Count, so
					// encounters without the variable do not pull the average down. Example:
					// values 4 and 6 across three encounters average to 5, not 3.33.
					int count = GetCount(variableId);
					if (count == 0)
					{
						// Guards the division when no encounter holds a value.
						return double.NaN;
					}

					// The sum is a decimal here, so the result keeps decimal precision.
					return (decimal) sum/count;
				}
			}
		}


		/// <summary>
		/// Filters encounters in this collection based on a variable value.
		/// </summary>
		/// <param name="compareOperator">Compare operator such as =, &lt;, &lt;=, &gt;, &gt;=, &lt; &gt;, &lt;&gt;, etc.</param>
		/// <param name="value">The value of the variable.</param>
		public EncounterCollection Filter(int variableId, string compareOperator, string value)
		{
			ArrayList matches = new ArrayList();

			foreach (Encounter encounter in _encounters)
			{
				VariableValue variableValue = encounter.GetVariableValueObject(variableId);
				IComparable typedVariableValue = null;
				IComparable convertedValue = null;
				int valueCompareResult = 0;
				// A value counts as present only if the encounter holds it and it is not marked
				// null; the comparisons below match only present values.
				bool isVariableValuePresent = (variableValue != null) && !variableValue.IsNull;

				if (isVariableValuePresent && !variableValue.IsNull)
				{
					typedVariableValue = variableValue.VariableType.CreateTypedValue(encounter.GetVariableValue(variableId));
					// The filter text is converted with the variable's own type, so "10" compares
					// as a number against a numeric variable rather than as text.
					convertedValue = (IComparable) variableValue.VariableType.CreateTypedValue(value);

					if (convertedValue == null)
					{
						// Text that cannot be converted to the variable's type is treated as less
						// than the stored value, so it can match only "<>", "!=", ">" and ">=".
						valueCompareResult = 1;
					}
					else
					{
						valueCompareResult = typedVariableValue.CompareTo(convertedValue);
					}
				}

				// Operators are matched after trimming and upper-casing, so "is null" and " IS
				// NULL " both work.
				switch (compareOperator.Trim().ToUpper())
				{
					case "IS NOT NULL":
						if (typedVariableValue != null)
						{
                            matches.Add(encounter);
						}
						break;
					case "IS NULL":
						// Matches encounters with no stored value or a value marked null.
						if (typedVariableValue == null)
						{
                            matches.Add(encounter);
						}
						break;
                    case "=":
						if (isVariableValuePresent && valueCompareResult == 0)
						{
                            matches.Add(encounter);
						}
						break;
					case "<>":
					case "!=":
						if (isVariableValuePresent && valueCompareResult != 0)
						{
                            matches.Add(encounter);
						}
						break;
					case "<":
						if (isVariableValuePresent && valueCompareResult < 0)
						{
                            matches.Add(encounter);
						}
						break;
					case "<=":
						if (isVariableValuePresent && valueCompareResult <= 0)
						{
                            matches.Add(encounter);
						}
						break;
					case ">":
						if (isVariableValuePresent && valueCompareResult > 0)
						{
                            matches.Add(encounter);
						}
						break;
					case ">=":
						if (isVariableValuePresent && valueCompareResult >= 0)
						{
                            matches.Add(encounter);
						}
						break;
					default:
						// An operator outside this list stops the whole filter rather than being
						// skipped.
						throw new Exception("Unsupported operator: " + compareOperator);
				}		
			}


            // The result is a new collection; this one is left unchanged.
            return new EncounterCollection(matches);
		}


		/// <summary>
		/// Gets a count for how many encounters have data for the variable specified.
		/// </summary>
		/// <param name="variableId">The variable for which you want a count for how many encounters have data.</param>
		/// <returns>Count of the encounters with data for the variable given.</returns>
		public int GetCount(int variableId)
		{
			int count = 0;

			foreach (Encounter encounter in _encounters)
			{
				// Counts only values that exist and are not marked null, the same test Average
				// relies on.
				VariableValue variableValue = (VariableValue) encounter.VariableValues[variableId];
				if (variableValue != null && !variableValue.IsNull)
				{
					count += 1;
				}
			}

			return count;
		}


		/// <summary>
		/// Gets an encounter from the collection. May return either an encounter
		/// or NULL. Use an if statement to check for NULL.
		/// </summary>
		/// <param name="encounter">Encounter to get. May be an encounter, encounterDate string, or encounter index.</param>
		public Encounter GetEncounter(object encounter)
		{
			if (encounter is int)
			{
				// Only int, DateTime and other values are told apart; an Encounter object falls
				// through to ToString and is parsed as a date string.
				return GetEncounter((int) encounter);
			}
			else if (encounter is DateTime)
			{
				return GetEncounter((DateTime) encounter);
			}
			else
			{
				return GetEncounter(encounter.ToString());
			}
		}


		/// <summary>
		/// Gets an encounter from the collection. May return either an encounter
		/// or NULL. Use an if statement to check for NULL.
		/// </summary>
		/// <param name="index">Index of the encounter to get.</param>
		public Encounter GetEncounter(int index)
		{
			if (index < 0 || index >= _encounters.Count)
			{
				// Out-of-range indexes, including -1 from a failed IndexOf, give Encounter.NULL
				// instead of throwing.
				return Encounter.NULL;
			}

			return this[index];
		}


		/// <summary>
		/// Gets an encounter from the collection. May return either an encounter
		/// or NULL. Use an if statement to check for NULL.
		/// </summary>
		/// <param name="encounterDate">Encounter date of the encounter to get.</param>
		public Encounter GetEncounter(string encounterDate)
		{
			try
			{
				// Text that is not a date gives Encounter.NULL rather than an exception.
				DateTime date = DateTime.Parse(encounterDate);
				return GetEncounter(date);
			}
			catch
			{
				return Encounter.NULL;
			}
		}


		/// <summary>
		/// Gets an encounter from the collection. May return either an encounter
		/// or NULL. Use an if statement to check for NULL.
		/// </summary>
		/// <param name="encounterDate">Encounter date of the encounter to get.</param>
		public Encounter GetEncounter(DateTime encounterDate)
		{
			// Finds the first encounter whose date is exactly equal; no nearest match is made.
			return GetEncounter(IndexOf(encounterDate));
		}


		/// <summary>
		/// Gets the earliest encounter in the collection by the encounter date property.
		/// Returns NULL if there are no encounters.
		/// </summary>
		/// <returns>Returns a reference to the first encounter in the collection.</returns>
		public Encounter GetFirstEncounter()
		{
			Encounter encounter = null;

			foreach (Encounter thisEncounter in _encounters)
			{
				// Strict comparison keeps the earlier-listed encounter when dates tie.
				if ((encounter == null) || (encounter.EncounterDateObject > thisEncounter.EncounterDateObject))
				{
					encounter = thisEncounter;
				}
			}

			// An empty collection gives a NullEncounter object, not a null reference.
			return GetValidEncounter(encounter);
		}


		/// <summary>
		/// Gets the last encounter in the collection by the encounter date property.
		/// Returns NULL if there are no encounters.
		/// </summary>
		/// <returns>Returns a reference to the last encounter in the collection.</returns>
		public Encounter GetLastEncounter()
		{
			Encounter encounter = null;

			foreach (Encounter thisEncounter in _encounters)
			{
				// Strict comparison keeps the earlier-listed encounter when dates tie.
				if ((encounter == null) || (encounter.EncounterDateObject < thisEncounter.EncounterDateObject))
				{
					encounter = thisEncounter;
				}
			}

			return GetValidEncounter(encounter);
		}


		/// <summary>
		/// Gets the next Encounter after the given encounter
		/// </summary>
		/// <param name="encounter">Encounter to use as starting point. May be an encounter, encounterDate string, or encounter index.</param>
		/// <returns>The next encounter by encounter date.</returns>
		public Encounter GetNextEncounter(object encounter)
		{
			if (encounter is Encounter)
			{
				return GetNextEncounter((Encounter) encounter);
			}
			else if (encounter is DateTime)
			{
				return GetNextEncounter((DateTime) encounter);
			}
			else
			{
				return GetNextEncounter(encounter.ToString());
			}
		}


		/// <summary>
		/// Gets the next Encounter after the given encounter
		/// </summary>
		/// <param name="encounter">Encounter to use as starting point.</param>
		/// <returns>The next encounter by encounter date.</returns>
		public Encounter GetNextEncounter(Encounter encounter)
		{
			// Passes the date string, so the lookup goes through DateTime.Parse.
			Encounter nextEncounter = GetNextEncounter(encounter.EncounterDate);
			return GetValidEncounter(nextEncounter);
		}


		/// <summary>
		/// Gets the next Encounter after the given encounterDate
		/// </summary>
		/// <param name="encounterDate">Encounter Date to use as starting point.</param>
		/// <returns>The next encounter by encounter date.</returns>
		public Encounter GetNextEncounter(string encounterDate)
		{
			try
			{
				DateTime date = DateTime.Parse(encounterDate);
				return GetNextEncounter(date);
			}
			catch
			{
				return Encounter.NULL;
			}
		}


		/// <summary>
		/// Gets the next Encounter after the given encounter
		/// </summary>
		/// <param name="encounterDate">Encounter Date to use as starting point.</param>
		/// <returns>The next encounter by encounter date.</returns>
		public Encounter GetNextEncounter(DateTime encounterDate)
		{
			Encounter foundAfter = null;					//Reference to the encounter we will return

			//Loop through the encounters to search for an after date.
			foreach (Encounter thisEncounter in _encounters)
			{
				// Only encounters strictly after the date qualify, so one on the same date is
				// never "next".
				if (thisEncounter.EncounterDateObject > encounterDate)
				{
					// Keeps the earliest of the later encounters.
					if ((foundAfter == null) || (foundAfter.EncounterDateObject > thisEncounter.EncounterDateObject))
					{
						foundAfter = thisEncounter;
					}
				}
			}

			return GetValidEncounter(foundAfter);
		}


		/// <summary>
		/// Gets the prior Encounter before the given encounter
		/// </summary>
		/// <param name="encounter">Encounter to use as starting point. May be an encounter, encounterDate string, or encounter index.</param>
		/// <returns>The prior encounter by encounter date.</returns>
		public Encounter GetPriorEncounter(object encounter)
		{
			if (encounter is Encounter)
			{
				return GetPriorEncounter((Encounter) encounter);
			}
			else if (encounter is DateTime)
			{
				return GetPriorEncounter((DateTime) encounter);
			}
			else
			{
				return GetPriorEncounter(encounter.ToString());
			}
		}


		/// <summary>
		/// Gets the prior Encounter before the given encounter
		/// </summary>
		/// <param name="encounter">Encounter to use as starting point.</param>
		/// <returns>The prior encounter by encounter date.</returns>
		public Encounter GetPriorEncounter(Encounter encounter)
		{
			Encounter priorEncounter = GetPriorEncounter(encounter.EncounterDate);
			return GetValidEncounter(priorEncounter);
		}


		/// <summary>
		/// Gets the prior Encounter before the given encounterDate
		/// </summary>
		/// <param name="encounterDate">Encounter Date to use as starting point.</param>
		/// <returns>The prior encounter by encounter date.</returns>
		public Encounter GetPriorEncounter(string encounterDate)
		{
			try
			{
				DateTime date = DateTime.Parse(encounterDate);
				return GetPriorEncounter(date);
			}
			catch
			{
				return Encounter.NULL;
			}
		}


		/// <summary>
		/// Gets the prior Encounter before the given encounterDate
		/// </summary>
		/// <param name="encounterDate">Encounter Date to use as starting point.</param>
		/// <returns>The prior encounter by encounter date.</returns>
		public Encounter GetPriorEncounter(DateTime encounterDate)
		{
			Encounter foundBefore = null;					//Reference to the encounter we will return

			//Loop through the encounters to search for a before date.
			foreach (Encounter thisEncounter in _encounters)
			{
				// Only encounters strictly before the date qualify.
				if (thisEncounter.EncounterDateObject < encounterDate)
				{
					// Keeps the latest of the earlier encounters.
					if ((foundBefore == null) || (foundBefore.EncounterDateObject < thisEncounter.EncounterDateObject))
					{
						foundBefore = thisEncounter;
					}
				}
			}

			return GetValidEncounter(foundBefore);
		}


		/// <summary>
		/// Gets the index of an encounter in this collection
		/// </summary>
		/// <param name="encounter">Encounter to get index of. May be an encounter, encounterDate string, or encounter index.</param>
		/// <returns>-1 if not found, 0+ if found.</returns>
		public int IndexOf(object encounter)
		{
			if (encounter is Encounter)
			{
				return IndexOf((Encounter) encounter);
			}
			else if (encounter is DateTime)
			{
				return IndexOf((DateTime) encounter);
			}
			else
			{
				return IndexOf(encounter.ToString());
			}
		}


		/// <summary>
		/// Gets the index of an encounter in this collection
		/// </summary>
		/// <param name="encounter">Encounter to get index of.</param>
		/// <returns>-1 if not found, 0+ if found.</returns>
		public int IndexOf(Encounter encounter)
		{
			// Matches by date, so it returns the first encounter with the same date, which may be
			// a different object.
			return IndexOf(encounter.EncounterDateObject);
		}


		/// <summary>
		/// Gets the index of an encounter in this collection
		/// </summary>
		/// <param name="encounterDate">Date of encounter to get index of.</param>
		/// <returns>-1 if not found, 0+ if found.</returns>
		public int IndexOf(string encounterDate)
		{
			try
			{
				DateTime date = DateTime.Parse(encounterDate);
				return IndexOf(date);
			}
			catch
			{
				// Text that is not a date is reported as not found.
				return -1;
			}
		}

    
		/// <summary>
		/// Gets the index of an encounter in this collection
		/// </summary>
		/// <param name="encounterDate">Date of encounter to get index of.</param>
		/// <returns>-1 if not found, 0+ if found.</returns>
		public int IndexOf(DateTime encounterDate)
		{
			// The index is a position in list order, not in date order, unless the collection was
			// sorted first.
			int count = 0;

			foreach (Encounter encounter in _encounters)
			{
				// Exact DateTime equality, so time-of-day parts must match too.
				if (encounter.EncounterDateObject == encounterDate)
				{
					return count;
				}

				count++;
			}

			return -1;
		}


		/// <summary>
		/// Returns the encounter with the highest value for the given variable.
		/// </summary>
		/// <param name="variableId">ID of the variable to find the max value for.</param>
		/// <returns>Returns the encounter with the highest value for the given variable.</returns>
		public Encounter MaxEncounter(int variableId)
		{
			// An empty collection gives a NullEncounter, not a null reference.
			if (_encounters.Count == 0)
			{
				return GetValidEncounter(null);
			}
			else
			{
				Encounter encounter = null;
				VariableValue maxVariableValue = null;

				foreach (Encounter thisEncounter in _encounters)
				{
					VariableValue thisVariableValue = (VariableValue) thisEncounter.VariableValues[variableId];
					// Encounters without a value for the variable, or with a null value, are
					// ignored.
					if (thisVariableValue != null && !thisVariableValue.IsNull)
					{
						// Strict comparison keeps the first encounter reached when values tie.
						if (maxVariableValue == null || maxVariableValue.CompareTo(thisVariableValue) < 0)
						{
							maxVariableValue = thisVariableValue;
							encounter = thisEncounter;
						}
					}
				}

				return GetValidEncounter(encounter);
			}
		}


		/// <summary>
		/// Gets the highest value in the collection for the given variable
		/// </summary>
		/// <param name="variableId">ID of the variable to find the max value for.</param>
		/// <returns>Max value for the variable given</returns>
		public string MaxValue(int variableId)
		{
			if (_encounters.Count == 0)
			{
				// An empty string stands for "no value" both when the collection is empty and when
				// no encounter has the variable.
				return "";
			}
			else
			{
				VariableValue maxVariableValue = null;

				foreach (Encounter encounter in _encounters)
				{
					VariableValue thisVariableValue = (VariableValue) encounter.VariableValues[variableId];
					if (thisVariableValue != null && !thisVariableValue.IsNull)
					{
						if (maxVariableValue == null || maxVariableValue.CompareTo(thisVariableValue) < 0)
						{
							maxVariableValue = thisVariableValue;
						}
					}
				}

				if (maxVariableValue != null)
				{
					// Returns the stored text of the value, not a converted number.
					return maxVariableValue.Value;
				}
				else
				{
					return "";
				}
			}
		}


		/// <summary>
		/// Returns the encounter with the lowest value for the given variable.
		/// </summary>
		/// <param name="variableId">ID of the variable to find the min value for.</param>
		/// <returns>Returns the encounter with the lowest value for the given variable.</returns>
		public Encounter MinEncounter(int variableId)
		{
			if (_encounters.Count == 0)
			{
				return GetValidEncounter(null);
			}
			else
			{
				Encounter encounter = null;
				VariableValue minVariableValue = null;

				foreach (Encounter thisEncounter in _encounters)
				{
					VariableValue thisVariableValue = (VariableValue) thisEncounter.VariableValues[variableId];
					if (thisVariableValue != null && !thisVariableValue.IsNull)
					{
						// The first present value is taken when encounter is still null; after
						// that minVariableValue is always set.
						if (encounter == null || minVariableValue.CompareTo(thisVariableValue) > 0)
						{
							minVariableValue = thisVariableValue;
							encounter = thisEncounter;
						}
					}
				}

				return GetValidEncounter(encounter);
			}
		}


		/// <summary>
		/// Gets the lowest value in the collection for the given variable
		/// </summary>
		/// <param name="variableId">ID of the variable to find the min value for.</param>
		/// <returns>Min value for the variable given</returns>
		public string MinValue(int variableId)
		{
			if (_encounters.Count == 0)
			{
				return "";
			}
			else
			{
				VariableValue minVariableValue = null;

				foreach (Encounter encounter in _encounters)
				{
					VariableValue thisVariableValue = (VariableValue) encounter.VariableValues[variableId];
					if (thisVariableValue != null && !thisVariableValue.IsNull)
					{
						// Strict comparison keeps the first value reached when values tie.
						if (minVariableValue == null || minVariableValue.CompareTo(thisVariableValue) > 0)
						{
							minVariableValue = thisVariableValue;
						}
					}
				}

				if (minVariableValue != null)
				{
					return minVariableValue.Value;
				}
				else
				{
					return "";
				}
			}
		}


		/// <summary>
		/// Gets an encounter from the collection that is positioned either before or
		/// after the given encounter by the number given (+/-).
		/// </summary>
		/// <param name="encounter">Encounter to position from. May be an encounter, encounterDate string, or encounter index.</param>
		/// <param name="offset">Offset - positive to move more towards end of collection, negative to move more towards beginning.</param>
		/// <returns>NULL or an encounter.</returns>
		public Encounter Offset(object encounter, int offset)
		{
			if (encounter is Encounter)
			{
				return Offset((Encounter) encounter, offset);
			}
			else if (encounter is DateTime)
			{
				return Offset((DateTime) encounter, offset);
			}
			else
			{
				return Offset(encounter.ToString(), offset);
			}
		}


		/// <summary>
		/// Gets an encounter from the collection that is positioned either before or
		/// after the given encounter by the number given (+/-).
		/// </summary>
		/// <param name="encounter">Encounter to position from.</param>
		/// <param name="offset">Offset - positive to move more towards end of collection, negative to move more towards beginning.</param>
		/// <returns>NULL or an encounter.</returns>
		public Encounter Offset(Encounter encounter, int offset)
		{
			Encounter offsetEncounter = Offset(encounter.EncounterDate, offset);
			return GetValidEncounter(offsetEncounter);
		}


		/// <summary>
		/// Gets an encounter from the collection that is positioned either before or
		/// after the given encounter by the number given (+/-).
		/// </summary>
		/// <param name="encounterDate">Encounter Date to position from.</param>
		/// <param name="offset">Offset - positive to move more towards end of collection, negative to move more towards beginning.</param>
		/// <returns>NULL or an encounter.</returns>
		public Encounter Offset(string encounterDate, int offset)
		{
			try
			{
				DateTime date = DateTime.Parse(encounterDate);
				return Offset(date, offset);
			}
			catch
			{
				return Encounter.NULL;
			}
		}


		/// <summary>
		/// Gets an encounter from the collection that is positioned either before or
		/// after the given encounter by the number given (+/-).
		/// </summary>
		/// <param name="encounterDate">Encounter Date to position from.</param>
		/// <param name="offset">Offset - positive to move more towards end of collection, negative to move more towards beginning.</param>
		/// <returns>NULL or an encounter.</returns>
		public Encounter Offset(DateTime encounterDate, int offset)
		{
			// Steps by list position, not by date. Example: encounter at index 2 with offset -1
			// gives index 1. A date not found, or an index outside the list, gives
			// Encounter.NULL.
			int index = IndexOf(encounterDate);
			if (index < 0)
			{
				return Encounter.NULL;
			}

			return GetEncounter(index + offset);
		}


		/// <summary>
		/// Sort the encounters.
		/// </summary>
		/// <param name="variableId">Sort based on this variable. EG) To sort by date, use EncounterCollectionComparer.SORT_BY_DATE </param>
		/// <param name="isAscending">Use false for descending.</param>
		/// <returns>Returns the sorted <see cref="CymeVik.Business.Projects.ReportTemplates.EncounterCollection"/></returns>
		public EncounterCollection Sort(int variableId, bool isAscending)
		{
			// Sorting a copy leaves this collection's order untouched.
			ArrayList sortedEncounters = new ArrayList(_encounters);	//Make a copy

			sortedEncounters.Sort(new EncounterCollectionComparer(variableId, isAscending));

			return new EncounterCollection(sortedEncounters);
		}


		/// <summary>
		/// Gets a sum for the encounters in this collection for the variable given
		/// </summary>
		/// <param name="variableId">ID of the variable to sum the values for</param>
		/// <returns>Sum for all encounters in the collection for the variable given</returns>
		public object Sum(int variableId)
		{
			if (_encounters.Count == 0)
			{
				// An empty collection yields NaN rather than zero.
				return double.NaN;
			}
			else
			{
				decimal decimalSum = 0;

				foreach (Encounter encounter in _encounters)
				{
					VariableValue variableValue = (VariableValue) encounter.VariableValues[variableId];
					if (variableValue == null || variableValue.IsNull)
					{
						// A missing value, or a null one not part of the encounter, is skipped.
						if (variableValue == null || !variableValue.IsPartOfEncounter)
						{
							continue;
						}
						else
						{
							// A null value that is part of the encounter makes the whole sum NaN.
							return double.NaN;	//Can't sum if there is a null value for any variable
						}
					}
					else if (!variableValue.VariableType.HasNumericValue())
					{
						// Any present non-numeric value stops the sum with an exception.
						throw new Common.Core.Utils.CodeException("Cannot sum variables of this data type: " + variableValue.VariableType);
					}
					else
					{
						// Summing as decimal avoids binary rounding on recorded values.
						decimalSum += (decimal) variableValue.NumericValue;
					}
				}

				return decimalSum;
			}
		}


		/// <summary>
		/// Percent of total is not calculated; always returns -1.
		/// </summary>
		/// <param name="variableId">ID of the variable to get the percent of total value for.</param>
		/// <returns>Always -1.</returns>
		public decimal st_PercentOfTotal(int variableId)
		{
			return -1m;
		}


		/// <summary>
		/// Standard deviation is not calculated; always returns -1.
		/// </summary>
		/// <param name="variableId">ID of the variable to use for the standard deviation.</param>
		/// <returns>Always -1.</returns>
		public decimal st_StandardDeviation(int variableId)
		{
			return -1m;
		}


		#region Private Helper Methods


		/// <summary>
		/// Turns a null reference into a NullEncounter so templates can read members of the result
		/// without checking for null first.
		/// </summary>
		private Encounter GetValidEncounter (Encounter encounter)
		{
			if (encounter == null)
			{
				return new NullEncounter();
			}
			else
			{
				return encounter;
			}
		}


		#endregion
	}
}
