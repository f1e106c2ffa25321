/*
 * Turns an image resource name into an application-absolute image URL.
 */
namespace CymeVik.Common.Core.Applications.Resources
{
    using System.Web;
    using CymeVik.Common.Core.Utils;

    public class ImageResourceAccessor : ResourceAccessorBase
    {
        public ImageResourceAccessor(string classKey) : base(classKey) { }

        public string GetImageUrl(string resourceName, ImageResolution resolution)
        {
            string defaultIcon = GetResourceString(resourceName, allowEmptyValues: true);

            if (string.IsNullOrEmpty(defaultIcon))
            {
                defaultIcon = GetResourceString("Error");
            }
            // The resource value is a pattern whose {0} takes the resolution's number:
            // "save_{0}.png" with value 16 gives "save_16.png". A missing entry falls back to the
            // "Error" image.
            defaultIcon = string.Format(defaultIcon, (int)resolution);

            return VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath(defaultIcon));
        }
    }
}
