/*
 * Numbers project stages from test through closed, plus hold and cancelled.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ProjectStatus
    {
        NotSet = 0,
        Test = 1,
        DataCollection = 2,
        Analysis = 3,
        Closed = 4,
        Hold = 5,
        Cancelled = 6
    }
}
