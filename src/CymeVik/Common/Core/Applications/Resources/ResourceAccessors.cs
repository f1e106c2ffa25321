/*
 * Typed accessors over the resource provider. Shared static instances cover page, toolbar, image
 * and list-item resources. ResourceAccessor adds fixed suffixes to a base name to choose
 * confirmation, description, icon, text and tool-tip entries. ListItemResourceAccessor builds keys
 * of the form "Type.value", and ImageResourceAccessor turns an image name into an absolute URL.
 * Icon paths go from ResourceAccessor through the shared Image accessor.
 */
using System;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.Applications.Resources
{
    public static class ResourceAccessors
    {
        /// <summary>
        /// These class keys must be ones GetResourceType knows: "Page", "ToolbarButton", "Images"
        /// and "EntityLists" map to Page, ToolbarButton, Images and EntityList.
        /// </summary>
        public static ResourceAccessor Page = new ResourceAccessor("Page");

        public static ResourceAccessor Toolbar = new ResourceAccessor("ToolbarButton");

        public static ImageResourceAccessor Image = new ImageResourceAccessor("Images");

        public static ListItemResourceAccessor ListItem = new ListItemResourceAccessor("EntityLists");
    }

    public class ImageResourceAccessor : ResourceAccessorBase
    {
        public ImageResourceAccessor(string classKey) : base(classKey) { }

        public string GetImageUrl(string resourceName, ImageResolution resolution)
        {
            string imageName = GetResourceString(resourceName, true);

            // A missing image name falls back to the "Error" image entry. That entry is read
            // without allowing empty, so if it is missing too, the result is the invalid-resource
            // marker.
            if (String.IsNullOrEmpty(imageName))
                imageName = GetResourceString("Error", false);

            // The stored name is a format string that takes the pixel size, e.g. a name
            // "Save{0}.png" with R24 becomes "Save24.png".
            imageName = String.Format(imageName, (int)resolution);             // When NotSet, then add 0 to the end of the file name

            // The path from UrlUtils is made absolute against the web application's virtual root.
            return VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath(imageName));
        }
    }

    public class ListItemResourceAccessor : ResourceAccessorBase
    {
        public ListItemResourceAccessor(string classKey) : base(classKey) { }

        /// <summary>
        /// bool.ToString gives "True" or "False", so the keys read are "YesNo.True" and
        /// "YesNo.False".
        /// </summary>
        public string GetYesNoText(bool value)
        {
            return GetText("YesNo", value.ToString());
        }

        /// <summary>
        /// Keys use the enum's type name and then either its member name or its number, e.g. a
        /// member Red = 2 of an enum Color gives "Color.Red" or "Color.2".
        /// </summary>
        public string GetText(Enum enumValue, bool useEnumName = false)
        {
            if (useEnumName)
                return GetResourceString(enumValue.GetType().Name + "." + enumValue?.ToString(), false);

            return GetResourceString(enumValue.GetType().Name + "." + EnumUtils.ToInt(enumValue).ToString(), false);
        }

        public string GetText(string resourceName, string value)
        {
            return GetResourceString(resourceName + "." + value, false);
        }

        /// <summary>
        /// Same key form as the int overload, with the number taken from the enum value.
        /// </summary>
        public string GetText(string resourceName, Enum value)
        {
            return GetResourceString(resourceName + "." + TypeConvert.ChangeType<int>(value).ToString(), false);
        }

        public string GetText(string resourceName, int value)
        {
            return GetResourceString(resourceName + "." + value.ToString(), false);
        }
    }

    public class ResourceAccessor : ResourceAccessorBase
    {
        /// <summary>
        /// Suffixes added to a base resource name, e.g. "Save" passed to GetToolTip reads
        /// "Save__ToolTip".
        /// </summary>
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

        public string GetIconImagePath(string resourceName, ImageResolution resolution = ImageResolution.R16, bool allowEmptyValues = false, params object[] parameters)
        {
            // The icon name is read with empty values allowed, so when empty values are not
            // allowed this method can replace a missing name with "Error" itself. The name is then
            // resolved to a URL by the shared Image accessor, under the Images class key.
            string imageName = Get(resourceName + IconSuffix, true, parameters);

            if (!allowEmptyValues && String.IsNullOrEmpty(imageName))
                imageName = "Error";

            return ResourceAccessors.Image.GetImageUrl(imageName, resolution);
        }

        /// <summary>
        /// Unlike the other getters here, this one passes no format parameters.
        /// </summary>
        public string GetText(string resourceName, bool allowEmptyValues = false)
        {
            return GetResourceString(resourceName + TextSuffix, allowEmptyValues);
        }

        /// <summary>
        /// Returns the icon's resource name itself, not a URL, or the marker when the name is
        /// missing.
        /// </summary>
        public string GetIconResourceName(string resourceName)
        {
            return GetResourceString(resourceName + IconSuffix, false);
        }

        public string GetToolTip(string resourceName, bool allowEmptyValues = false, params object[] parameters)
        {
            return GetResourceString(resourceName + ToolTipSuffix, allowEmptyValues, parameters);
        }
    }
}
