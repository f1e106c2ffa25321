/*
 * Gives each entity kind an explicit number. Members are listed in neither alphabetical nor
 * numeric order, so find a value by its number, not its position. No two members share a value; 3,
 * 5, 6, 7 and 9 are unused, and 97 is the highest in use, so a new member needs a number not
 * already taken.
 */
using CymeVik.Common.Core.Entities;
using System.ComponentModel.DataAnnotations;

namespace CymeVik.Common.Core.Enums
{
	/// <summary>
	/// Pseudo-System enumerator used to identify the types of Entities that exist in database.
	/// </summary>
	public enum EntityType
	{
		/// <summary>
		/// Only UnKnown has a Display attribute; no other member has one.
		/// </summary>
		[Display(Name="Unknown")]
		UnKnown = 0,
		/// <summary>
		/// Medication, MedicationGroup, SystemVariable and Variable carry 4, 8, 2 and 1. These are
		/// the same numbers as the matching bits of DataSetExportableEntityType, so a single value
		/// of these four kinds can be cast between the two enums.
		/// </summary>
		Medication = 4,
		MedicationGroup = 8,
		SystemVariable = 2,
		Variable = 1,
		Account = 57,
		Chart = 10,
		ChartItem = 11,
		Conversation = 66,
		ConversationUser = 67,
		ConversationMessage = 68,
		ConversationMessageUser = 69,
		ConversationSummary = 70,
		Customer = 12,
		DataEntryScripts = 96,
		DataSet = 13,
		DataSetOutputVariable = 14,
		DataView = 15,
		DataViewItem = 16,
		DataViewItemDefinitionFilterOutputVariable = 17,
		Email = 18,
		EmailTemplate = 19,
		Encounter = 20,
		EncounterPdf = 77,
		EncounterDeleted = 21,
		EncounterVariableAuditLog = 22,
		EncounterVariableDoubleAuditLog = 23,
		EncounterVariableValue = 24,
		File = 26,
		Filter = 27,
		Form = 28,
		GroupByOutputVariable = 29,
		Interval = 30,
		IntervalExpression = 31,
		IntervalVariableGroup = 32,
		IntervalVariableSetting = 97,
		MySubject = 71,
		MyUser = 72,
		OutputIntervalGroup = 33,
		PageLayout = 34,
		Portal = 35,
		PortalPage = 36,
		Project = 37,
		ProjectSite = 73,
		ProjectSubject = 38,
		ProjectSubjectExpression = 39,
		ProjectSubjectVariableAuditLog = 40,
		ProjectSubjectVariableDoubleAuditLog = 41,
		ProjectVariableGroup = 81,
		ProjectSubjectVariableValue = 42,
		ProjectUser = 74,
		ProjectVariableValue = 43,
		Query = 65,
		Randomization = 76,
		Report = 44,
		ReportTemplate = 45,
		ReportTemplateContent = 46,
		ScheduledEncounter = 75,
		ScreeningExpression = 47,
		Session = 48,
		Site = 49,
		StratificationFactor = 64,
		Subject = 50,
		SubjectAccount = 82,
		SubjectDeleted = 51,
		SubjectsProjectSubject = 25,
		SubjectReport = 79,
		SubjectReportTemplate = 52,
		SubjectVariableInProject = 53,
		SubjectVariableGroup = 80,
		SubjectVariableValue = 54,
		SystemConfiguration = 55,
		Table = 56,
		User = 58,
		VariableExpression = 59,
		VariableGroup = 60,
		VariableGroupDependency = 61,
		VariableGroupExplicitLayout = 62,
		Workspace = 63,
		WorkspaceReport = 78,
		ProjectSummary = 83,
		SubjectEmail = 84,
		SubjectName = 85,
		WorkspaceChart = 86,
		WorkspaceDataView = 87,
		WorkspaceFile = 88,
		WorkspaceTable = 89,
		CustomEntity = 90,
		CustomEntitySet = 94,
		CustomEntityDefinition = 91,
		CustomEntityReconciliation = 95,
		CustomEntityRevision = 92,
		/// <summary>
		/// Declared last but not the largest: 96 and 97 appear earlier in the list.
		/// </summary>
		CustomEntityRevisionSummary = 93
	}
}
