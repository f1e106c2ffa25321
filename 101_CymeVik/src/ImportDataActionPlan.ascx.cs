/*
 * Displays an import action plan, showing missing counts as a dash, and defines the event data
 * that hands an import manager to the page.
 */
using System;
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Web.UI.Core.UserControls;

public partial class Projects_Controls_ImportDataActionPlan : EntityUserControl<ImportActionPlan>
{
	protected static string FormatValue(int? value)
	{
        // For example, null prints "-" and 5 prints "5".
        if (value == null) return "-";

	    return value.ToString();
	}
}

public class ActionPlanEventArgs : EventArgs
{
	public SubjectDataImportManager SubjectDataImportManager { get; private set; }

	public ActionPlanEventArgs(SubjectDataImportManager subjectDataImportManager)
	{
        SubjectDataImportManager = subjectDataImportManager;
	}
}
