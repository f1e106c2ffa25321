/*
 * Names expiration parameters; with no explicit values they take 0, 1 and 2 in declared order.
 */
namespace CymeVik.Business.Batch
{
    public enum EmailTemplateTagParameters
    {
        ExpirationDays,
        ExpirationHours,
        ExpirationMinutes,
    }
}
