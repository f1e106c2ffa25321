using System.Collections.Generic;

namespace CymeVik.Common.Core.Applications
{
    /// <summary>
    /// Describes functions that a centralized resource provider class must specify.
    /// </summary>
    /// <exception cref="CymeVik.Common.Core.ResourceException">
    /// On missing or empty resource.
    /// </exception>
    public interface IResourceProvider
    {
        /// <summary>
        /// Gets a dictionary of key/value pairs used primarily in HtmlHelpers and associated HtmlTags such as dropdown lists.
        /// </summary>
        /// <typeparam name="TKey">Read from the resource as string and returned strongly typed if not <see cref="System.String"/>. If
        /// key type is string, it returns the same value as its value IDictionary entry</typeparam>
        /// <param name="type">The resource type</param>
        /// <param name="listId">Name of the general resource</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException"></exception>
        IDictionary<TKey, string> GetList<TKey>(ResourceType type, string listId);

        /// <exception cref="Common.Core.ResourceException">
        /// If the passed type <paramref name="type"/> does not contain <paramref name="resourceName"/>.
        /// </exception>
        string GetListItemText(ResourceType type, string resourceName, string value);

        /// <exception cref="Common.Core.ResourceException">
        /// If the passed type <paramref name="type"/> does not contain <paramref name="resourceName"/>.
        /// </exception>
        string GetListItemText(ResourceType type, string resourceName, int value);

        /// <summary>
        /// Gets the confirmation.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">Name of the confirmation</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetConfirmation(ResourceType type, string resourceName, params object[] formatParameters);

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">Name of the general resource</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetDescription(ResourceType type, string resourceName, params object[] formatParameters);

        /// <summary>
        /// Gets the resource text from the error resource accessory.
        /// </summary>
        /// <param name="type">Identifies any resource from which to select an error message</param>
        /// <param name="errorMessageId">Identifies the content</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">When missing or invalid resource.</exception>
        string GetErrorMessage(ResourceType type, string errorMessageId, params object[] formatParameters);

        /// <summary>
        /// Gets a full image file name from the image resource accessory. The image's resource
        /// is a file name. The name given here must match what is in the appropriate
        /// image.resx file, hence it is pluralized where other resources are singularized.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">The image name from Core.Images.resx file and its base folder.</param>
        /// <param name="resolution">Size of the image.</param>
        /// <remarks>
        /// This function assembles a full file name from the parameters provided and returns that name. This
        /// string represents the full (including base folders) portion of the file, including the file extension.
        /// </remarks>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters);

        /// <summary>
        /// Gets the full icon file name from the image resource accessory. The icon's image resource is
        /// a file name.  The name given here must match what is in the appropriate image.resx file, 
        /// hence it is pluralized where other resources are singularized.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">The image name from Core.Images.resx file and its base folder.</param>
        /// <param name="resolution">Size of the icon.</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters);

        /// <summary>
        /// Loads a text resource from a file based on the name of a resource from the
        /// string resource accessory.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">The resource's name, defining its path in the string resource file.</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetText(ResourceType type, string resourceName, params object[] formatParameters);

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">Name of the general resource</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetToolTip(ResourceType type, string resourceName, params object[] formatParameters);

        /// <summary>
        /// Gets the url.
        /// </summary>
        /// <param name="type">The resource type</param>
        /// <param name="resourceName">Name of the url</param>
        /// <exception cref="CymeVik.Common.Core.ResourceException">On missing resource.</exception>
        string GetUrl(ResourceType type, string resourceName, params object[] formatParameters);
    }
}
