/*
 * Request parameter names with implicit values 0 to 16 in declaration order, so reordering changes
 * their numbers.
 */
namespace CymeVik.Common.Core
{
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
