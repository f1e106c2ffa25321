namespace CymeVik.Common.Core.Security
{
    /// <summary>
    /// The ids that scope a permission check (taken from a request's arguments or model). A null id
    /// matches any assignment scope.
    /// </summary>
    public class SignificantEntityKey
    {
        public int? CustomerId { get; set; }
        public int? ProjectId { get; set; }
        public int? SiteId { get; set; }
        public int? SubjectId { get; set; }
        public int? UserId { get; set; }
    }
}
