using System;

namespace CymeVik.Web.UI.Core.Mvc
{
	/// <summary>
	/// Marker attribute for properties and fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
	public class DoNotEncryptParametersAttribute : Attribute
	{ }
}
