/*
 * Maps each ResourceType to the resx class name used both for global resource lookups and for
 * resource file paths; any type without a case throws.
 */
using System;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Resources
{
	[Obsolete]
	public static class ResourceUtils
	{
		internal static string GetResourceClass(ResourceType type) {
			switch (type) {
				case ResourceType.Entity:
					return "Entities";
				case ResourceType.EntityList:
					return "EntityLists";
				case ResourceType.ErrorMessage:
					return "ErrorMessages";
				case ResourceType.Images:
					return "Images";
				case ResourceType.Help:
					return "Help";
				case ResourceType.Label:
					return "Labels";
				case ResourceType.MasterPage:
					return "MasterPage";
				case ResourceType.Page:
					return "Pages";
				case ResourceType.ToolbarButton:
					return "ToolbarButtons";
				// A new ResourceType member needs a case here, or every lookup for it fails.
				default:
					throw new Exception("Unknown ResourceType: " + type.ToString());
			}
		}
	}
}
