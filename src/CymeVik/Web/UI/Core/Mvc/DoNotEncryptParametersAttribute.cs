using System;

namespace CymeVik.Web.UI.Core.Mvc
{
	/// <summary>
	/// Marker attribute for model types, properties and fields (CymeVikModelBinder reads it from both).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
	public class DoNotEncryptParametersAttribute : Attribute
	{ }
}
