/*
 * Flags for the entity kinds a data set can export. Each member is a distinct bit, so kinds
 * combine with |; All is 15, the union of 1, 2, 4 and 8.
 */
using System;
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	[Flags]
	public enum DataSetExportableEntityType
	{
		[Display(Name="Unknown")]
		UnKnown = 0,
		[Display(Name = "Variable")]
		Variable = 1,
		[Display(Name="Unknown")]
		SystemVariable = 2,
		[Display(Name = "Medication")]
		Medication = 4,
		[Display(Name = "Medication Group")]
		MedicationGroup = 8, 

		[Display(Name = "All")]
		All = Variable | SystemVariable | Medication | MedicationGroup
	}
}
