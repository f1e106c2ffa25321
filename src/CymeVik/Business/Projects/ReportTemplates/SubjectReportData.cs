using System.Collections;
using System.Data.SqlTypes;
using System.Collections.Generic;

using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;

using CymeVik.Business.Projects;
using CymeVik.Business.Subjects;

using CymeVik.Data.Xsd;
using CymeVik.Data.Core;

namespace CymeVik.Business.Projects.ReportTemplates
{
	/// <summary>
	/// This will contain basic data required for Subject Report Template.
	/// It is designed to hold all the data in a most readible format.
	/// </summary>
	public sealed class SubjectReportData
	{
		/// <summary>
		/// Holds the encounters, medications and variable values in memory for rendering a subject
		/// report. The fields are readonly, but the collections are handed out as the caller gave
		/// them, so changes made through the properties reach the caller's collections.
		/// </summary>
		private readonly EncounterCollection _encounters;
		private readonly MedicationCollection _medications;
		private readonly IDictionary _variableValues;
		
		/// <summary>
		/// Gets the encounter data.
		/// </summary>
		public EncounterCollection Encounters { get { return _encounters; } }
		
		/// <summary>
		/// Gets the medication data.
		/// </summary>
		public MedicationCollection Medications { get { return _medications; } }

		/// <summary>
		/// Returns the Variables and their Values.
		/// </summary>
		public IDictionary VariableValues { get { return _variableValues; } }
		
		/// <summary>
		/// The references are stored as they are, with no copying and no null checks.
		/// </summary>
		public SubjectReportData(EncounterCollection encounters, MedicationCollection medications, IDictionary variableValues)
		{
			_encounters = encounters;
			_medications = medications;
			_variableValues = variableValues;
		}
	}
}
