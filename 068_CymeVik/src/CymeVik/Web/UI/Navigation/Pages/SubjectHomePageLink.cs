/*
 * Adds several parameter sets on top of the inherited ProjectId link. Each method fills a fresh
 * collection with fixed names and hands it to the inherited UrlCreator overload.
 */
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class SubjectHomePageLink : ProjectIdPageLink
    {
        public SubjectHomePageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        /// <summary>
        /// IntervalId is required here, while EncounterId is nullable and added as given.
        /// </summary>
        public UrlCreator IndexUrlCreator(int projectId, int intervalId, int? encounterId)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("ProjectId", projectId);
            collection.Add("IntervalId", intervalId);
            collection.Add("EncounterId", encounterId);
            return UrlCreator(collection);
        }

        /// <summary>
        /// Unlike IndexUrlCreator, this sets no IntervalId and requires EncounterId.
        /// </summary>
        public UrlCreator ViewEncounterUrlCreator(int projectId, int encounterId)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("ProjectId", projectId);
            collection.Add("EncounterId", encounterId);
            return UrlCreator(collection);
        }

        /// <summary>
        /// The variable group id goes under the generic name "EntityId" and the due flag under the
        /// lowercase name "isDue". Code reading these parameters must use those exact names.
        /// </summary>
        public UrlCreator VariableGroupUpdateUrlCreator(int subjectId, int projectId, int? intervalId, int? encounterId, int variableGroupId, bool isDue)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("SubjectId", subjectId);
            collection.Add("ProjectId", projectId);
            collection.Add("IntervalId", intervalId);
            collection.Add("EncounterId", encounterId);
            collection.Add("EntityId", variableGroupId);
            collection.Add("isDue", isDue);
            return UrlCreator(collection);
        }

        /// <summary>
        /// The report id is sent as "EntityId", and the name and description travel in the link
        /// alongside it.
        /// </summary>
        public UrlCreator ViewReportUrlCreator(int reportId, int projectId, string name, string description)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("EntityId", reportId);
            collection.Add("ProjectId", projectId);
            collection.Add("Name", name);
            collection.Add("Description", description);
            return UrlCreator(collection);
        }

        /// <summary>
        /// Uses the same parameters as the overload above, plus a required EncounterId placed
        /// between ProjectId and Name.
        /// </summary>
        public UrlCreator ViewReportUrlCreator(int reportId, int projectId, int encounterId, string name, string description)
        {
            ParameterCollection collection = new ParameterCollection();
            collection.Add("EntityId", reportId);
            collection.Add("ProjectId", projectId);
            collection.Add("EncounterId", encounterId);
            collection.Add("Name", name);
            collection.Add("Description", description);
            return UrlCreator(collection);
        }
    }
}
