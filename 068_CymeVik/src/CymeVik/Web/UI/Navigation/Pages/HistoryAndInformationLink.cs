/*
 * A page link whose creators build URLs from variable, subject medication, subject, project and
 * encounter ids. Each creator fills a new ParameterCollection and passes it to PageLink's
 * UrlCreator, which pairs it with this link's page id and URL.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class HistoryAndInformationLink : PageLink
    {
        public HistoryAndInformationLink(string url, string rootUrl)
            : base(url, rootUrl)
        {
        }

        public UrlCreator UrlCreator(int variableId)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("VariableId", variableId);
            return UrlCreator(pc);
        }

        public UrlCreator SubjectMedicationUrlCreator(int subjectMedicationId)
        {
            ParameterCollection pc = new ParameterCollection();
            // The medication id goes under the EntityId key, not under a medication-specific key.
            pc.Add("EntityId", subjectMedicationId);
            return UrlCreator(pc);
        }

        public UrlCreator SystemVariableUrlCreator(int subjectId, int? projectId, int variableId)
        {
            ParameterCollection pc = new ParameterCollection();

            pc.Add("SubjectId", subjectId);
            pc.Add("ProjectId", projectId);
            pc.Add("VariableId", variableId);
            // The same variableId fills both VariableId and VariableIdentity, whereas the
            // six-argument overload lets the two differ.
            pc.Add("VariableIdentity", variableId);
            return UrlCreator(pc);
        }

        public UrlCreator UrlCreator(int? subjectId, int? projectId, int? encounterId, int variableId, int variableIdentity, bool isSecondaryEncounter)
        {
            ParameterCollection pc = new ParameterCollection();
            pc.Add("SubjectId", subjectId);
            pc.Add("ProjectId", projectId);
            pc.Add("EncounterId", encounterId);
            pc.Add("VariableId", variableId);
            pc.Add("VariableIdentity", variableIdentity);
            // The nullable subject, project and encounter ids are added even when they are null.
            pc.Add("IsSecondaryEncounter", isSecondaryEncounter);

            return UrlCreator(pc);
        }
    }
}
