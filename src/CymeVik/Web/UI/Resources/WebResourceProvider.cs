/*
 * Resolves localized strings from the application's global resources. ResourceUtils chooses the
 * resx class, and each key is a base name plus a suffix such as ".Text" or ".Url". Strings go
 * through String.Format only when format arguments are given. The text getters return null for a
 * missing resource, while GetErrorMessage substitutes a message from ResourceConstants and the
 * image methods return an empty string. GetList pairs the cached names from ResourceNameCache with
 * their texts, and the image methods turn a stored file name into an absolute application path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Resources
{
	public class WebResourceProvider : IResourceProvider
	{
		public IDictionary<TKey, string> GetList<TKey>(ResourceType type, string resourceName) {
			var resourceNameList = ResourceNameCache.GetResourceNameList(type);
			var resourceNameWithPeriod = resourceName + ".";
			// Names are matched on "resourceName.", and the rest of each name becomes the key.
			// With resourceName "StandardReportName", the name "StandardReportName.-4" gives the
			// int key -4.
			var items = resourceNameList.Where(s => s.StartsWith(resourceNameWithPeriod));
			IDictionary<TKey, string> list = new Dictionary<TKey, string>();
			foreach (var item in items) {
				var text = GetResourceString(type, item);
				var key = (TKey)ParseKey<TKey>(item.Substring(resourceNameWithPeriod.Length));
				// Two names whose remainders parse to the same key, such as "01" and "1" for int,
				// make Add throw.
				list.Add(key, text);
			}
			return list;
		}

		public string GetListItemText(ResourceType type, string resourceName, string value) {
			var name = resourceName + "." + value;
			return GetResourceString(type, name);
		}

		public string GetListItemText(ResourceType type, string resourceName, int value) {
			var name = resourceName + "." + value;
			return GetResourceString(type, name);
		}

		public string GetConfirmation(ResourceType type, string resourceName, params object[] formatParameters) {
			var text = GetResourceString(type, resourceName, ".Confirmation", formatParameters);
			return JavaScriptUtils.PrepareStringForMessageBox(text);
		}

		public string GetDescription(ResourceType type, string resourceName, params object[] formatParameters) {
			return GetResourceString(type, resourceName, ".Description", formatParameters);
		}

		public string GetErrorMessage(ResourceType type, string resourceName, params object[] formatParameters) {
			var message = GetResourceString(type, resourceName, formatParameters);
			if (message == null) {
				message = ResourceConstants.CreateInvalidResourceMessage(type, resourceName, "");
			}
			return message;
		}

		public string GetImage(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters) {
			// Always reads from the Images resources, whatever type is passed.
			var fileName = GetResourceString(ResourceType.Images, resourceName, "", formatParameters);
			if (String.IsNullOrEmpty(fileName)) {
				return "";
			}
			var filePath = fileName;
			if (resolution != ImageResolution.NotSet) {
				// Applied after formatParameters, so the resolution fills {0} only if the first
				// pass left a placeholder, which it does when no formatParameters are given.
				filePath = String.Format(fileName, (int)resolution);
			}
			return VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath(filePath));
		}

		public string GetIcon(ResourceType type, string resourceName, ImageResolution resolution, params object[] formatParameters) {
			// Binds to the suffix overload and looks up resourceName + ".Icon" to get an image
			// resource name, which is then resolved in the Images resources.
			var imageName = GetResourceString(type, resourceName, ".Icon");
			if (String.IsNullOrEmpty(imageName)) {
				return "";
			}
			var fileName = GetResourceString(ResourceType.Images, imageName, "", formatParameters);
			if (String.IsNullOrEmpty(fileName)) {
				return "";
			}
			// Unlike GetImage, this always formats the resolution in, even when it is NotSet.
			return VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath(String.Format(fileName, (int)resolution)));
		}

		public string GetText(ResourceType type, string resourceName, params object[] formatParameters) {
			return GetResourceString(type, resourceName, ".Text", formatParameters);
		}

		public string GetToolTip(ResourceType type, string resourceName, params object[] formatParameters) {
			return GetResourceString(type, resourceName, ".ToolTip", formatParameters);
		}

		public string GetUrl(ResourceType type, string resourceName, params object[] formatParameters) {
			return GetResourceString(type, resourceName, ".Url", formatParameters);
		}

		private static string GetResourceString(ResourceType type, string resourceName, params object[] formatParameters) {
			var format = (string)HttpContext.GetGlobalResourceObject(ResourceUtils.GetResourceClass(type), resourceName);
			// With no arguments the text is returned unformatted, so literal braces stay as
			// written. The cast throws if the resource is not a string.
			if (formatParameters.Length != 0) {
				format = format != null ? String.Format(format, formatParameters) : null;
			}
			return format;
		}

		private static string GetResourceString(ResourceType type, string resourceName, string resourceNameSuffix, params object[] formatParameters) {
			string name = resourceName + resourceNameSuffix;
			return GetResourceString(type, name, formatParameters);
		}

		private static object ParseKey<T>(string key) {
			if (typeof(T) == typeof(int)) {
				return Int32.Parse(key);
			}
			if (typeof(T) == typeof(string)) {
				return key;
			}
			throw new Exception("Method expect types of int or string only, but was called with: " + typeof(T));
		}
	}
}
