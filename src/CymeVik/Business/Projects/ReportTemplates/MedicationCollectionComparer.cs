/*
 * Orders Medication objects for non-generic sorts by one property, chosen by its exact
 * case-sensitive name. Descending order comes from swapping the two operands before comparing.
 */
using System;
using System.Collections;

namespace CymeVik.Business.Projects.ReportTemplates
{
	public class MedicationCollectionComparer : IComparer
	{
		public MedicationCollectionComparer(string compareField, bool isAscending)
		{
			_compareField = compareField;
			_isAscending = isAscending;
		}

		public int Compare(object x, object y)
		{
			Medication firstMed = (Medication)x;
			Medication secondMed = (Medication)y;
			//Ascending is ascending, descending is the reverse of ascending
			if (!_isAscending)
			{
				Medication temp = firstMed;
				firstMed = secondMed;
				secondMed = temp;
			}
			// Example: descending on TradeName with A and B compares B to A, gets a positive
			// value, and so places B first. An unknown field name returns 0, so every pair counts
			// as equal.
			switch (_compareField)
			{
				case "TradeName":
					return firstMed.TradeName.CompareTo(secondMed.TradeName);
				case "GenericName":
					return firstMed.GenericName.CompareTo(secondMed.GenericName);
				case "StartDate":
					return firstMed.StartDateDate.CompareTo(secondMed.StartDateDate);
				case "EndDate":
					return firstMed.EndDateDate.CompareTo(secondMed.EndDateDate);
				case "Description":
					return firstMed.Description.CompareTo(secondMed.Description);
				case "Dose":
					return firstMed.DoseValue.CompareTo(secondMed.DoseValue);
				case "UnitOfMeasure":
					return firstMed.UnitOfMeasure.CompareTo(secondMed.UnitOfMeasure);
				case "TimesPerDay":
					return firstMed.TimesPerDayValue.CompareTo(secondMed.TimesPerDayValue);
				case "AdministrationRoute":
					return firstMed.AdministrationRoute.CompareTo(secondMed.AdministrationRoute);
				default:
					return 0;
			}
		}
		private string _compareField;
		private bool _isAscending;
	}
}
