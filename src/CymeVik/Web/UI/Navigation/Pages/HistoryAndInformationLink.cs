/*
 * Builds history-and-information popup links for a variable, a subject medication, a system
 * variable or a data entry value. Each overload fills a fresh collection and goes through the
 * inherited UrlCreator. Nullable ids are added even when they are null.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class HistoryAndInformationLink : PageLink
    {
        public HistoryAndInformationLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        /// <summary>
        /// The plain variable link sends VariableId and an optional ProjectId, with no subject or
        /// encounter.
        /// </summary>
        public UrlCreator UrlCreator(int variableId, int? projectId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("VariableId", variableId);
            parameters.Add("ProjectId", projectId);
            return UrlCreator(parameters);
        }

        /// <summary>
        /// Used to create an Url for the Subject Medication History and infomation popup
        /// </summary>
        public UrlCreator SubjectMedicationUrlCreator(int subjectMedicationId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            // The subject medication id travels under the generic EntityId key, not under a key of
            // its own.
            parameters.Add("EntityId", subjectMedicationId);
            return UrlCreator(parameters);
        }

        /// <summary>
        /// Used to create an Url for the System Variable History and infomation popup
        /// </summary>
        public UrlCreator SystemVariableUrlCreator(int subjectId, int? projectId, int variableId)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("SubjectId", subjectId);
            parameters.Add("ProjectId", projectId);
            parameters.Add("VariableId", variableId);
            // The same variableId is sent under both VariableId and VariableIdentity. For
            // variableId 42 both keys carry 42, whereas the data entry overload lets the two
            // values differ.
            parameters.Add("VariableIdentity", variableId);
            return UrlCreator(parameters);
        }

        /// <summary>
        /// Used to create an Url for the Data Entry History and information popup.
        /// </summary>
        public UrlCreator UrlCreator(int? subjectId, int? projectId, int? encounterId, int variableId, int variableIdentity, bool isSecondaryEncounter)
        {
            var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
            parameters.Add("SubjectId", subjectId);
            parameters.Add("ProjectId", projectId);
            parameters.Add("EncounterId", encounterId);
            parameters.Add("VariableId", variableId);
            parameters.Add("VariableIdentity", variableIdentity);
            // The flag is added as given, after the ids.
            parameters.Add("IsSecondaryEncounter", isSecondaryEncounter);
            return UrlCreator(parameters);
        }
    }
}
