/*
 * Derives a page's identity from the request file path. The application path and extension are
 * removed and slashes become dots. Id is the lowercased dotted path, Name is its last segment and
 * NameSpace is the rest. For a "default" page, Name is taken from the enclosing folder instead.
 * DisplayName comes from the page's resource text, or from Name with spaces added.
 */
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core
{
	public class PageInfo
	{
		private readonly string _id;
		private readonly string _name;
		private readonly string _nameSpace;
		private string _displalyName;

		public string Description
		{
			get
			{
				// Looked up on every access, not cached.
				string description = ApplicationContext.ResourceProvider.GetDescription(ResourceType.Page, Id);
				return description;
			}
		}

		public string DisplayName
		{
			get { return _displalyName; }
			set { _displalyName = value; }
		}

		public string Id
		{
			get { return _id; }
		}

		public string Name
		{
			get { return _name; }
		}

		public string NameSpace
		{
			get { return _nameSpace; }
		}

		/// <summary>
		/// Needs a current HttpContext; outside a request this throws.
		/// </summary>
		public PageInfo()
			: this(System.Web.HttpContext.Current.Request)
		{	}

		public PageInfo(System.Web.HttpRequest request)
		{
			string filePath = request.FilePath;

			int startOfAppPath = filePath.IndexOf(request.ApplicationPath, 0, StringComparison.CurrentCultureIgnoreCase);

			// Example: with application path "/app" and file path "/app/Admin/Users/Edit.aspx",
			// this skips 0+4+1 characters and leaves "Admin/Users/Edit.aspx"; an application path
			// of "/" trims to length 0, so only the leading slash is skipped.
			filePath = filePath.Substring(startOfAppPath + request.ApplicationPath.TrimEnd('/').Length + 1);

			_nameSpace = FileUtils.RemoveExtension(filePath);

			_nameSpace = _nameSpace.Replace('/', '.');

			_id = _nameSpace.ToLower();

			int pos = _nameSpace.LastIndexOf('.');

			// When there is no dot, the whole path is used as the name.
			if(pos > 0)
			{
				_name = _nameSpace.Substring(pos+1);

				// For "Admin.Users.Edit" this gives Name "Edit", NameSpace "Admin.Users" and Id
				// "admin.users.edit".
				_nameSpace = _nameSpace.Substring(0, pos);
			}
			else
			{
				_name = _nameSpace;
			}
			
			if(_name.ToLower() == "default")
			{
				// Example: "Admin/Default.aspx" gives NameSpace "Admin", which has no dot, so Name
				// becomes "Admin".
				pos = _nameSpace.LastIndexOf('.');
				if(pos > 0)
				{
					_name = _nameSpace.Substring(pos + 1);
				}
				else
				{
					_name = _nameSpace;
				}
			}

			var displalyName = ApplicationContext.ResourceProvider.GetText(ResourceType.Page, Id);

			if(string.IsNullOrEmpty(displalyName))
			{
				displalyName = Name;
				displalyName = displalyName.AddSpacesBeforeCapitalsAndUppercaseId();
			}

			_displalyName = displalyName;
		}
	}
}
