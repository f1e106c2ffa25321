/*
 * Builds URL creators for a find-usages page, with one method per kind of entity. Each method
 * fills a ParameterCollection with an EntityTypeId and the ids that identify the entity, then
 * hands it to the inherited UrlCreator, which turns the parameters into the link.
 * ParameterCollection stores an enum as its integer text, so the target page receives the numeric
 * entity type.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Components;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class FindUsagesPageLink : PageLink
    {
        public FindUsagesPageLink(string url, string rootUrl) : base(url, rootUrl)
        {
        }

        public UrlCreator DataSet(int dataSetId)
        {
            ParameterCollection parameters = new ParameterCollection();
            // Keys compare case-insensitively and must be unique within one collection; adding the
            // same key twice throws.
            parameters.Add("EntityTypeId", EntityType.DataSet);
            parameters.Add("DataSetId", dataSetId);

            return UrlCreator(parameters);
        }

        public UrlCreator DataSetOutputVariable(int dataSetOutputVariableId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.DataSetOutputVariable);
            parameters.Add("DataSetOutputVariableId", dataSetOutputVariableId);

            return UrlCreator(parameters);
        }
        
        public UrlCreator DataViewItem(int dataViewItemDefinitionId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.DataViewItemDefinition);
            parameters.Add("DataViewItemDefinitionId", dataViewItemDefinitionId);

            return UrlCreator(parameters);
        }

        public UrlCreator Interval(int intervalId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.Interval);
            parameters.Add("IntervalId", intervalId);

            return UrlCreator(parameters);
        }

        public UrlCreator IntervalVariableGroup(int intervalId, int? variableGroupId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.IntervalVariableGroup);
            parameters.Add("IntervalId", intervalId);
            // A null variableGroupId is stored as null and serialized as an empty value, giving
            // VariableGroupId= in the parameter text.
            parameters.Add("VariableGroupId", variableGroupId);

            return UrlCreator(parameters);
        }

        public UrlCreator ReferenceableEntity(int referenceableEntity, EntityType entityType)
        {
            ParameterCollection parameters = new ParameterCollection();
            // Unlike the fixed-type methods, this one takes the entity type from the caller, and
            // the id travels under the generic ReferenceableEntity name.
            parameters.Add("EntityTypeId", entityType);
            parameters.Add("ReferenceableEntity", referenceableEntity);

            return UrlCreator(parameters);
        }

        public UrlCreator UniversalSubjectVariable(int variableId)
        {
            ParameterCollection parameters = new ParameterCollection();
            // This is the one method without an EntityTypeId; the flag is stored as the text True,
            // from bool.ToString.
            parameters.Add("IsUniversalSubjectVariable", true);
            parameters.Add("VariableId", variableId);
            return UrlCreator(parameters);
        }

        public UrlCreator VariableGroup(int projectId, int variableGroupId)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.VariableGroup);
            // Variable and variable-group links carry the project id as well, unlike the other
            // entity kinds here.
            parameters.Add("ProjectId", projectId);
            parameters.Add("VariableGroupId", variableGroupId);

            return UrlCreator(parameters);
        }

        public UrlCreator Variable(int projectId, Common.Core.DataTypes.Identity variableIdentity)
        {
            ParameterCollection parameters = new ParameterCollection();
            parameters.Add("EntityTypeId", EntityType.Variable);
            parameters.Add("ProjectId", projectId);
            // The identity is stored as whatever its ToString returns.
            parameters.Add("VariableIdentity", variableIdentity);

            return UrlCreator(parameters);
        }
    }
}
