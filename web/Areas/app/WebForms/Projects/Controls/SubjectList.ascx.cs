/*
 * Shows a searchable list of project subjects and exposes the change reason typed for a subject
 * removal.
 */
using System;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core;
using CymeVik.Data.Xsd;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Controls.ListViews;

public class Projects_Controls_SubjectList : ListUserControl<SubjectSearchResult> {
    protected TextArea ChangeReasonText;
    protected TextBox SearchText;
    protected SubjectSearchResultListView ListView;

    /// <summary>
    /// Gets the reason string that was entered when a subject was removed.
    /// </summary>
    public string ChangeReason {
        get { return this.ChangeReasonText.Text; }
    }

    public override ListViewDecorator GetListView() {
        return ListView;
    }

    protected void SubmitButton_Click(object sender, EventArgs e) {               
        // The typed text is matched against each result's reference id, project-specific id, first
        // name and last name.
        PerformSearch( SearchText.Text, 
            s => TextSearcher.IsMatch( s.ReferenceId, s.ProjectSpecificId, s.FirstName, s.LastName ) );
    }
}
