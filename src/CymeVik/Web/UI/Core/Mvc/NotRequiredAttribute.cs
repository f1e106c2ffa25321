/*
 * Declares a marker attribute that carries no data and can be placed only on properties.
 */
using System;
using System.Web.Mvc;

namespace CymeVik.Web.UI.Core.Mvc
{
	[AttributeUsage(AttributeTargets.Property)]
	public class NotRequiredAttribute : Attribute
	{
	}
}
