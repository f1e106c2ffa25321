/*
 * Builds links to a find-usages page for one kind of entity at a time. Each method sets
 * EntityTypeId to that kind and adds the entity's id under a key named for it. ProjectId or usage
 * flags are added where the kind calls for them. Every method starts from an empty collection and
 * goes through the inherited UrlCreator. UniversalSubjectVariable is the one method that sends no
 * EntityTypeId at all.
 */
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages
{
	public class FindUsagesPageLink : PageLink
	{
		public FindUsagesPageLink(string url, string rootUrl) : base(url, rootUrl) { }

		public UrlCreator DataSet(int dataSetId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			// The enum value itself is added here; none of the methods in this class cast the
			// entity type to int.
			parameters.Add("EntityTypeId", EntityType.DataSet);
			parameters.Add("DataSetId", dataSetId);
			return UrlCreator(parameters);
		}

		public UrlCreator DataSetOutputVariable(int dataSetOutputVariableId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.DataSetOutputVariable);
			parameters.Add("DataSetOutputVariableId", dataSetOutputVariableId);
			return UrlCreator(parameters);
		}

		public UrlCreator DataViewItem(int dataViewItemDefinitionId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.DataViewItem);
			parameters.Add("DataViewItemDefinitionId", dataViewItemDefinitionId);
			return UrlCreator(parameters);
		}

		public UrlCreator Interval(int intervalId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.Interval);
			parameters.Add("IntervalId", intervalId);
			return UrlCreator(parameters);
		}

		/// <summary>
		/// variableGroupId may be null, and it is still added under VariableGroupId.
		/// </summary>
		public UrlCreator IntervalVariableGroup(int intervalId, int? variableGroupId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.IntervalVariableGroup);
			parameters.Add("IntervalId", intervalId);
			parameters.Add("VariableGroupId", variableGroupId);
			return UrlCreator(parameters);
		}

		/// <summary>
		/// The caller supplies the entity type, so this one method serves any kind. The id always
		/// goes under ReferenceableEntity, whatever the type.
		/// </summary>
		public UrlCreator ReferenceableEntity(int referenceableEntity, EntityType entityType)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", entityType);
			parameters.Add("ReferenceableEntity", referenceableEntity);
			return UrlCreator(parameters);
		}

		public UrlCreator UniversalSubjectVariable(int variableId, bool usedInDependency, bool usedInLayout)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			// This flag takes the place of an EntityTypeId, so the link carries no entity type.
			parameters.Add("IsUniversalSubjectVariable", true);
			parameters.Add("VariableId", variableId);
			// Both usage flags are passed through as given, here and in Variable.
			parameters.Add("UsedInDependency", usedInDependency);
			parameters.Add("UsedInLayout", usedInLayout);
			return UrlCreator(parameters);
		}

		/// <summary>
		/// Besides the id, this method and Variable also send the project id.
		/// </summary>
		public UrlCreator VariableGroup(int projectId, int variableGroupId)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.VariableGroup);
			parameters.Add("ProjectId", projectId);
			parameters.Add("VariableGroupId", variableGroupId);
			return UrlCreator(parameters);
		}

		/// <summary>
		/// This is the only method here whose id is an Identity rather than an int. It is added as
		/// is under VariableIdentity, together with ProjectId and the two usage flags.
		/// </summary>
		public UrlCreator Variable(int projectId, Identity variableIdentity, bool usedInDependency, bool usedInLayout)
		{
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("EntityTypeId", EntityType.Variable);
			parameters.Add("ProjectId", projectId);
			parameters.Add("VariableIdentity", variableIdentity);
			parameters.Add("UsedInDependency", usedInDependency);
			parameters.Add("UsedInLayout", usedInLayout);
			return UrlCreator(parameters);
		}
	}
}
