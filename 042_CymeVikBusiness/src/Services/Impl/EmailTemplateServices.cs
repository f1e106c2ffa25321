/*
 * Thin service over EmailTemplateDAO that reads templates by id, by type, or as lists for a portal
 * or project, deletes by id, and validates templates before updating them.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Data.Dao;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Settings;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
	public class EmailTemplateServices
		: IEmailTemplateServices
	{
		#region Implementation of IEmailTemplateServices

		public void Update( EmailTemplate template, SqlContext context = null )
		{
			 // Validation runs first; any errors are thrown together as a WebApiException and
			 // nothing is written.
			 IList<CymeVikError> errors = EmailTemplateValidator.Validate( template );
			if( errors.Count > 0 )
			{
				throw new WebApiException( errors );
			}

			EmailTemplateDAO.Update( template, context );
		}

		public void Delete( int templateId )
		{
			EmailTemplateDAO.Delete( templateId );
		}

		public EmailTemplate Get( int templateId )
		{
			return EmailTemplateDAO.GetEmailTemplate( templateId );
		}

		public EmailTemplate GetByType( int? projectId, int? portalId, EmailTemplateType templateType, SqlContext context = null )
		{
			// Either id may be null; EmailSender passes a project id or a portal id, never both.
			return EmailTemplateDAO.GetEmailTemplateByType( projectId, portalId, templateType, context );
		}

		public IList< EmailTemplate > GetPortalTemplates( int portalId )
		{
			// The unused id and the third filter are passed as null.
			return EmailTemplateDAO.GetEmailTemplateList( null, portalId, null );
		}

		public IList< EmailTemplate > GetProjectTemplates( int projectId )
		{
			return EmailTemplateDAO.GetEmailTemplateList( projectId, null, null );
		}

		#endregion
	}
}
