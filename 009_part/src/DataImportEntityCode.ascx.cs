using System;
using System.Web.UI;
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Variables;

/// <summary>
/// Event args for ActionPlan
/// </summary>
public class ActionPlanEventArgs : EventArgs
{
	/// <summary>
	/// Gets the subject data import manager.
	/// </summary>
	/// <value>The subject data import manager.</value>
	public SubjectDataImportManager SubjectDataImportManager { get; private set; }

	/// <summary>
	/// Initializes a new instance of the <see cref="ActionPlanEventArgs"/> class.
	/// </summary>
	/// <param name="subjectDataImportManager">Subject Data Import Manager.</param>
	public ActionPlanEventArgs(SubjectDataImportManager subjectDataImportManager)
	{
		// Holds the import manager so whoever handles the event can work with the same import the
		// sender built.
		SubjectDataImportManager = subjectDataImportManager;
	}
}
