/*
 * Displays an import action plan; FormatValue renders a missing value as a dash, so null shows "-"
 * and 5 shows "5".
 */
using CymeVik.Business.Imports.SubjectData;
using CymeVik.Web.UI.Core.UserControls;

using CymeVik.Business.ProjectsNS;
using CymeVik.Data;
using CymeVik.Business.ProjectsNS.CdiscOdm;

public partial class Projects_Controls_ImportDataActionPlan : EntityUserControl<ImportActionPlan>
{
    protected static string FormatValue(int? value)
    {
        if (value == null)
        {
            return "-";
        }

        return value.ToString();
    }
}
