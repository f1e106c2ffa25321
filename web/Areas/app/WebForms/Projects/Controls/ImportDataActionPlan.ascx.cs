/*
 * User control bound to an ImportActionPlan entity, whose FormatValue renders optional numbers for
 * display; ActionPlanEventArgs carries a SubjectDataImportManager to event handlers.
 */
using System;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Business.DataEntry;
using CymeVik.Business.ImportExport.SubjectData.Import;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Resources;

public class Projects_Controls_ImportDataActionPlan :
    EntityUserControl<ImportActionPlan>
{
    protected ListView ListView1;
    protected HtmlGenericControl Div1;

    /// <summary>
    /// A missing value shows as "-"; otherwise the number's text, so null gives "-" and 7 gives
    /// "7".
    /// </summary>
    protected static string FormatValue(int? value)
    {
        if (!value.HasValue) {
            return "-";
        }
        return value.ToString();
    }
}

public class ActionPlanEventArgs : EventArgs
{
    /// <summary>
    /// Set only through the constructor, so handlers cannot replace it.
    /// </summary>
    public SubjectDataImportManager SubjectDataImportManager { get; private set; }

    public ActionPlanEventArgs(SubjectDataImportManager subjectDataImportManager)
    {
        SubjectDataImportManager = subjectDataImportManager;
    }
}
