/*
 * A Silverlight-based file upload control whose document info lives in the session data cache
 * rather than in view state. The cache key is "vid" plus VariableId, or the ClientID when no
 * variable is set. FileName reads the cached info and is the validation property. On postback, a
 * change flag on the cached info raises DocumentChanged once and is then cleared. Render registers
 * a startup script that loads the upload component and passes it the cache key and a download URL.
 * The client writes each new value into the element's value attribute.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Data.Value;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

namespace CymeVik.Web.UI.Controls.Input
{
	[ValidationProperty("FileName")]
	public class SilverlightFileUpload : Panel, INamingContainer
	{
		public string FileName
		{
			get
			{
				if (DocumentInfo != null)
					return DocumentInfo.FileName;
				else
					return "";
			}
		}

		public int? VariableId { get; set; }

		private string InternalCacheId
		{
			get
			{
				// Example: VariableId 42 gives "vid42", so two controls bound to the same variable
				// share one cache entry.
				if (VariableId != null)
					return "vid" + VariableId;
				else
					return ClientID;
			}
		}

		public BinaryDocumentInfo DocumentInfo
		{
			get { return ContextManager.Current.SessionManager.DataCache.GetCachedObject<BinaryDocumentInfo>(InternalCacheId); }
			set 
			{ 
				// Assigning null removes the cache entry instead of storing null.
				if (value == null) 
				{
					ContextManager.Current.SessionManager.DataCache.Remove(InternalCacheId);
					return; 
				}
				ContextManager.Current.SessionManager.DataCache.ReplaceCachedObject(InternalCacheId, value); 
			}
		}

		public event EventHandler<EventArgs> DocumentChanged;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (!this.Page.IsPostBack)
			{
				// The value attribute is filled only on first load; on postback the client script
				// keeps it current.
				this.Attributes["value"] = this.FileName;
			}

			if (this.Page.IsPostBack && DocumentChanged != null && DocumentInfo != null && DocumentInfo.IsChanged)
			{
				DocumentChanged(this, EventArgs.Empty);
				DocumentInfo.IsChanged = false;
			}

			base.OnPreRender(e);
		}

		/// <summary>
		/// Braces are doubled because this text is passed through string.Format.
		/// </summary>
		const string JavaScriptTemplate = @"
$(document).one('pageLoad', function() {{
	var silverlightControl = stx.Controls.loadSilverlightControl('#{0}', 'CymeVik.Silverlight.Client.Upload.FileUpload', null, null, '');
	$(silverlightControl).bind('objectLoaded', function() {{
		silverlightControl.content.FileUpload.Handle = '{1}';
		silverlightControl.content.FileUpload.DownloadUrl = '{2}';
		silverlightControl.content.FileUpload.ValueChanged = function(sender, args) {{
			$('#{0}').attr('value', args.Value);
		}}

   	}});
}});";
		protected override void Render(HtmlTextWriter writer)
		{
			string downloadUrl = Navigation.Pages.PageLinks.Documents.Download.CachedDocumentInfo(this.InternalCacheId, true).Create();
			string javaScriptCode = string.Format(JavaScriptTemplate, 
									this.ClientID, this.InternalCacheId, downloadUrl, this.FileName);

            ScriptManager.RegisterStartupScript(
                this,
                this.GetType(),
                "FileUpload=" + this.ClientID,
                javaScriptCode,
                true);

			base.Render(writer);
		}
	}
}
