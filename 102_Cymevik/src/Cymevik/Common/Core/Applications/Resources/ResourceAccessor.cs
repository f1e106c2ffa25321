/*
 * Reads one global resource class through ResourceAccessorBase, deriving entry names by appending
 * a fixed suffix to a base name, so "Save" maps to "Save__Text", "Save__ToolTip", "Save__Icon" and
 * so on. A missing entry comes back as the base class's not-defined text unless empty values are
 * allowed. Icon names go on through ResourceAccessors.Image to become URLs.
 */
namespace CymeVik.Common.Core.Applications.Resources
{
    using System.Web;
    using System.Web.Routing;
    using CymeVik.Common.Core.Utils;

    public class ResourceAccessor : ResourceAccessorBase
    {
        private const string ConfirmationSuffix = "__Confirmation";
        private const string DescriptionSuffix = "__Description";
        private const string IconSuffix = "__Icon";
        private const string TextSuffix = "__Text";
        private const string ToolTipSuffix = "__ToolTip";

        public ResourceAccessor(string classKey) : base(classKey) { }
        
        public string Get(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceString(resourceName, allowEmptyValues, parameters);
        }

        public string GetConfirmation(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceString(resourceName + ConfirmationSuffix, allowEmptyValues, parameters);
        }

        public string GetDescription(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceString(resourceName + DescriptionSuffix, allowEmptyValues, parameters);
        }

        public string GetIconImagePath(string resourceName, ImageResolution resolution = ImageResolution.R16, 
            bool allowEmptyValues = false, params object[] parameters)
        {
            // The icon name is read with empties allowed, so a missing icon becomes the "Error"
            // image below rather than the not-defined text. When the caller allows empties, the
            // empty name is passed on unchanged.
            string imageName = Get(resourceName + IconSuffix, allowEmptyValues: true, parameters: parameters) ;
            if (!allowEmptyValues && string.IsNullOrEmpty(imageName))
            {
                imageName = "Error";
            }

            // imageName is a key in the Images resource class, not a path; GetImageUrl resolves
            // it.
            return ResourceAccessors.Image.GetImageUrl(imageName, resolution);
        }

        /// <summary>
        /// Unlike its sibling getters, this one takes no format parameters.
        /// </summary>
        public string GetText(string resourceName, bool allowEmptyValues = false)
        {
            return GetResourceString(resourceName + TextSuffix, allowEmptyValues);
        }

        public string GetIconResourceName(string resourceName)
        {
            return GetResourceString(resourceName + IconSuffix);
        }

        public string GetToolTip(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceString(resourceName + ToolTipSuffix, allowEmptyValues, parameters);
        }
    }
}
