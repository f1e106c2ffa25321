using CymeVik.Common.Core.Enums;

using System;

namespace CymeVik.Web.Services.Core
{
	/// <summary>
	/// Maps a parameter name to an id used for validating authorization.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class MapAuthorizationParameterAttribute: Attribute
	{
		/// <summary>
		/// Gets the parameter name.
		/// </summary>
		public string ParameterName {
			// AllowMultiple lets one action map several parameters, each to its own entity type.
			get; private set;
		}

		/// <summary>
		/// Gets the entity type associated with the parameter.
		/// </summary>
		public EntityType EntityType {
			get; private set;
		}

		/// <param name="entityType">Indicates the type of parameter id that will be used for validating access.</param>
		/// <param name="parameterName">Indicates the name of the parameter.</param>
		public MapAuthorizationParameterAttribute(EntityType entityType, string parameterName)
		{
			// The name must match the action parameter's name for the mapping to apply.
			ParameterName = parameterName;
			EntityType = entityType;
		}
	}
}
