/*
 * Orders Encounter objects by the VariableValue each one holds under a single variable id. It is
 * ascending or descending as chosen at construction. Both arguments are cast to Encounter and
 * looked up by that id before comparing.
 */
using System;
using System.Data.SqlTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Value;


namespace CymeVik.Business.Projects.ReportTemplates
{
	public sealed class EncounterCollectionComparer : System.Collections.IComparer
	{
		private readonly bool _isAscending;
		private readonly int _variableId;


		public EncounterCollectionComparer(int variableId, bool isAscending)
		{
			_isAscending = isAscending;
			_variableId = variableId;
		}


		// IComparer Members
		public int Compare(object x, object y)
		{
			Encounter thisEncounter = (Encounter) x;
			Encounter thatEncounter = (Encounter) y;

			VariableValue thisValue = (VariableValue) thisEncounter.VariableValues[_variableId];
			VariableValue thatValue = (VariableValue) thatEncounter.VariableValues[_variableId];

			if (_isAscending)
			{
				return thisValue.CompareTo(thatValue);
			}
			else
			{
				// Descending order is produced by swapping the operands of CompareTo, not by
				// negating the result.
				return thatValue.CompareTo(thisValue);
			}
		}
	}
}
