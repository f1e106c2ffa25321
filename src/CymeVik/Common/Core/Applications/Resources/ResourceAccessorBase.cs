/*
 * Base for accessors that read text resources under one class key. On each lookup the key is
 * mapped to a ResourceType, and the text comes from whichever provider ResourceContext holds at
 * that moment. Subclasses build the resource names and pass them to GetResourceString.
 */
using System;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Common.Core.Applications.Resources
{
    public abstract class ResourceAccessorBase
    {
        /// <summary>
        /// The class key is stored unchecked; GetResourceType checks it on each lookup.
        /// </summary>
        protected ResourceAccessorBase(string classKey)
        {
            _classKey = classKey;
        }

        private string _classKey;

        /// <summary>
        /// Read from ResourceContext on every access, so it always follows the provider that
        /// is current at that moment.
        /// </summary>
        protected static IResourceProvider ResourceProvider
        {
            get { return ResourceContext.ResourceProvider; }
        }

        protected string GetResourceString(string resourceName, bool allowEmptyValues, params object[] formatParameters)
        {
            var value = ResourceContext.ResourceProvider.GetText(GetResourceType(_classKey), resourceName, formatParameters);
            // A missing text is shown as the standard marker, unless the caller allows empty values.
            if (!allowEmptyValues && string.IsNullOrEmpty(value))
                return ResourceConstants.CreateInvalidResourceMessage(GetResourceType(_classKey), resourceName, "");
            return value;
        }

        /// <summary>
        /// Maps a class key to a resource type, ignoring case. For example, "Images" and
        /// "ScriptControls" both give Images, and "Enums", "List" and "EntityLists" all give
        /// EntityList. A key not listed here throws. Because the mapping runs on every lookup, a
        /// bad key passed to the constructor fails at the first read, not at construction.
        /// </summary>
        protected ResourceType GetResourceType(string classKey)
        {
            switch (classKey.ToUpper())
            {
                case "CONTROLOPTIONS":
                    return ResourceType.Page;

                case "ENTITY":
                    return ResourceType.Entity;

                case "ENTITYLISTS":
                    return ResourceType.EntityList;

                case "ENUMS":
                    return ResourceType.EntityList;

                case "ERRORMESSAGES":
                    return ResourceType.ErrorMessage;

                case "EXCEPTIONS":
                    return ResourceType.ErrorMessage;

                case "HELP":
                    return ResourceType.Help;

                case "IMAGES":
                    return ResourceType.Images;

                case "LABELS":
                    return ResourceType.Label;

                case "LIST":
                    return ResourceType.EntityList;

                case "MASTERPAGE":
                    return ResourceType.MasterPage;

                case "PAGE":
                    return ResourceType.Page;

                case "SCRIPTCONTROLS":
                    return ResourceType.Images;

                case "TOOLBARBUTTON":
                    return ResourceType.ToolbarButton;

                case "TOOLBARBUTTONS":
                    return ResourceType.ToolbarButton;
            }

            throw new Exception("The class key, " + classKey + ", is not supported");
        }
    }
}
