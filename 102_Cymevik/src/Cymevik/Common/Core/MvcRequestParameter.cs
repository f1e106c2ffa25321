/*
 * Names of request parameters. Values run from zero in declaration order, so inserting or
 * reordering a member shifts the number of every member after it.
 */
namespace CymeVik.Common.Core
{
    /// <summary>
    /// Summarizes <see cref="System.Web.HttpRequest"/> parameters.
    /// </summary>
    public enum MvcRequestParameter
    {
        CustomerId,

        DataSetId,

        EncounterId,

        ExpirationDate,

        Id,

        P,

        PortalPageId,

        PortalPageType,
        
        PortalId,

        ProjectId,

        ReferenceId,
        
        ReportTemplateId,

        ResetPassword,

        SiteId,

        SubjectId,

        TemplateType,

        UserId
    }

}
