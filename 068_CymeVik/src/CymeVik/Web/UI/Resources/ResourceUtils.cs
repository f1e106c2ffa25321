/*
 * Maps each ResourceType value to the resource class name used for lookups.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.Primitives;

namespace CymeVik.Web.UI.Resources
{
    public static class ResourceUtils
    {
        /// <summary>
        /// Label, Page and ToolbarButton map to plural names. Every other listed value maps to its
        /// own name.
        /// </summary>
        internal static string GetResourceClass(ResourceType type) {
            switch (type) {
            case ResourceType.Entities: return "Entities";
            case ResourceType.EntityLists: return "EntityLists";
            case ResourceType.ErrorMessages: return "ErrorMessages";
            case ResourceType.Images: return "Images";
            case ResourceType.GifSizedByResolution: return "GifSizedByResolution";
            case ResourceType.Help: return "Help";
            case ResourceType.Label: return "Labels";
            case ResourceType.MasterPage: return "MasterPage";
            case ResourceType.Page: return "Pages";
            case ResourceType.ToolbarButton: return "ToolbarButtons";
            default:
                // Any value not listed throws, with the value in the message.
                throw new Exception("Unknown ResourceType: " + type);
            }            
        }
    }
}
