/*
 * Subject list control exposing the typed change reason and filtering subjects with free text.
 */
using System;
using CymeVik.Business.Subjects;
using CymeVik.Web.UI.Controls.ListViews;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class SubjectList : ListUserControl<SubjectSearchResult>
    {
        public string ChangeReason
        {
            get { return ChangeReasonText.Text; }
        }
        
        public override ListViewDecorator GetListView()
        {
            return ListView;
        }

        protected void SubmitButton_Click(object sender, EventArgs e)
        {
            // A subject matches if TextSearcher matches any of reference ID, project ID, first
            // name or last name.
            PerformSearch(SearchText.Text, 
                          s => TextSearcher.IsMatch(
                              s.ReferenceId, 
                              s.ProjectSpecificId, 
                              s.FirstName, 
                              s.LastName));
        }
    }
}
