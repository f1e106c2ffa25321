using System;
using System.Collections;

namespace CymeVik.Business.Projects.ReportTemplates
{
	/// <summary>
	/// Represents a single Encounter in the Project Template.
	/// 
	/// We use this in ProjectTemplateObject.DoEncountersNeedToBeModified
	/// </summary>
	/// <seealso cref="ProjectTemplateObject"/>
	/// <seealso cref="VariableValue"/>
	/// <seealso cref="CymeVik.Data.Dao.EncounterDAO"/>
	/// <seealso cref="NullEncounter"/>
	public class Encounter
	{
		/// <summary>
		/// Values are indexed by variableId; lookups return null or an empty string rather than
		/// throw when an id is absent.
		/// </summary>
		private readonly DateTime _encounterDate;
		private readonly bool _isBaseline;
		private readonly bool _isFixed;
		private IDictionary _variableValues;
		private VariableValueProvider _variableValueProvider;

		public DateTime EncounterDateObject
		{
			get { return _encounterDate; }
		}

		public virtual string EncounterDate
		{
			get { return _encounterDate.ToShortDateString(); }
		}

		public bool IsBaseline
		{
			get { return _isBaseline; }
		}

		public bool IsFixed
		{
			get { return _isFixed; }
		}

		/// <summary>
		/// Callers test IsNull instead of comparing with null, because missing encounters are
		/// represented by Encounter.NULL.
		/// </summary>
		public virtual bool IsNull
		{
			get { return false; }
		}

		/// <summary>
		/// dictionary indexed by variableId
		/// </summary>
		public IDictionary VariableValues
		{
			get { return _variableValues; }
		}

		/// <summary>
		/// </summary>
		/// <param name="encounterDate"></param>
		/// <param name="isBaseline"></param>
		/// <param name="variableValues">Dictionary of the encounter's variableValues indexed by variableId</param>
		/// <seealso cref="CymeVik.Data.Dao.EncounterDAO.SelectEncounterDataWithVariables"/>
		public Encounter(DateTime encounterDate, bool isBaseline, bool isFixed, IDictionary variableValues)
		{
			_encounterDate = encounterDate;
			_isBaseline = isBaseline;
			_isFixed = isFixed;
			_variableValues = variableValues;
			_variableValueProvider = new VariableValueProvider(_variableValues);
		}

		/// <summary>
		/// </summary>
		/// <param name="variableId"></param>
		/// <returns>null if no variableValue for the inputted variableId</returns>
		public virtual VariableValue GetVariableValueObject(int variableId)
		{
			// A Hashtable indexer returns null for a missing key, which is what makes the
			// documented null result hold.
			return (VariableValue) _variableValues[variableId];
		}

		/// <summary>
		/// </summary>
		/// <param name="variableId"></param>
		/// <returns>string.Empty if no variableValue for the inputted variableId</returns>
		/// <seealso cref="VariableValues"/>
		public virtual string GetVariableValue(int variableId)
		{
			return _variableValueProvider.GetVariableValueForEncounter(variableId);
		}

		/// <summary>
		/// </summary>
		/// <param name="variableId"></param>
		/// <seealso cref="VariableValues"/>
		public virtual VariableValue GetVariableLabel(int variableId)
		{
			return _variableValueProvider.GetVariableLabelForEncounter(variableId);
		}

		/// <summary>
		/// Null value to return from ProjectManager.FindEncounter when we can't find an exact match
		/// so we don't have to constantly check for null.
		/// </summary>
		public static Encounter NULL = new NullEncounter();
	}

	/// <summary>
	/// Used from Encounter.NULL
	/// </summary>
	public class NullEncounter : Encounter
	{
		public override string EncounterDate
		{
			// Shows a blank date instead of the short form of DateTime.MinValue.
			get { return ""; }
		}

		public override bool IsNull
		{
			get { return true; }
		}

		/// <summary>
		/// DateTime.MinValue and an empty dictionary give a harmless object that answers every
		/// lookup with nothing.
		/// </summary>
		public NullEncounter() : base(DateTime.MinValue, false, false, new Hashtable())
		{}
	}
}
