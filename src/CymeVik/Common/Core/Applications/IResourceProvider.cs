using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications
{
    public enum ImageResolution
    {
        NotSet = 0,

        R16 = 16,

        R24 = 24,

        R32 = 32,

        R48 = 48,

        R64 = 64,

        R96 = 96,

        /// <summary>
        /// Indicates that the size of the image will be determined by the container
        /// instead of being locked to a file naming convention.
        /// </summary>
        Custom = 97,
    }

    public enum ResourceType
    {
        /// <summary>
        /// e.g. Texts.xml
        /// </summary>
        Entity = 0,

        /// <summary>
        /// ListItems.xml
        /// </summary>
        EntityList = 1,

        /// <summary>
        /// e.g. ErrorMessages.xml
        /// </summary>
        ErrorMessage = 2,

        /// <summary>
        /// Help.xml
        /// </summary>
        Help = 3,

        /// <summary>
        /// e.g. Label.xml
        /// </summary>
        Label = 4,

        /// <summary>
        /// Images.xml or ScriptControls.xml
        /// </summary>
        Images = 5,

        /// <summary>
        /// MasterPageContent.xml
        /// </summary>
        MasterPage = 6,

        /// <summary>
        /// e.g. Pages.xml
        /// </summary>
        Page = 7,

        /// <summary>
        /// ToolbarButtons.xml
        /// </summary>
        ToolbarButton = 8,
    }

    [Obsolete]
    public static class IResourceProviderExtensions
    {
        /// <summary>
        /// Looks the value up by its enum name first, then falls back to its integer value.
        /// </summary>
        public static string GetListItemText(this IResourceProvider provider, ResourceType type, string resourceName, Enum value)
        {
            // get the name of the enum
            string text = provider.GetListItemText(type, resourceName, value.ToString());

            // if the name isn't found then try the numeric value
            if (string.IsNullOrEmpty(text))
            {
                // Used only when the name lookup returns null or empty. A null result here passes
                // straight to the caller.
                text = provider.GetListItemText(type, resourceName, TypeConvert.ChangeType<int>(value));
            }

            return text;
        }

        /// <summary>
        /// Uses reflection to determine the name of the enum
        /// </summary>
        public static string GetListItemText<T>(this IResourceProvider provider, ResourceType type, T value) 
        {
            // The runtime type name serves as the resource name, so renaming the enum changes the
            // lookup key.
            string resourceName = value.GetType().Name;

            return GetListItemText(provider, type, resourceName, (Enum)(object)value);
        }
    }

    /// <summary>
    /// Looks up localized strings, lists and image paths. The type picks the resource set and the
    /// name picks the entry; format parameters are inserted into the text.
    /// </summary>
    public interface IResourceProvider
    {
        IDictionary<TKey, string> GetList<TKey>(ResourceType type, string listId);

        string GetListItemText(ResourceType type, string resourceName, string value);

        string GetListItemText(ResourceType type, string resourceName, int value);

        string GetConfirmation(ResourceType type, string resourceName, params object[] formatParameters);

        string GetDescription(ResourceType type, string resourceName, params object[] formatParameters);

        string GetErrorMessage(ResourceType type, string errorMessageId, params object[] formatParameters);

        /// <summary>
        /// The resolution selects the file size variant of the image.
        /// </summary>
        string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters);

        string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters);

        string GetText(ResourceType type, string resourceName, params object[] formatParameters);

        string GetToolTip(ResourceType type, string resourceName, params object[] formatParameters);

        string GetUrl(ResourceType type, string resourceName, params object[] formatParameters);
    }
}
