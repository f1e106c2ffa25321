/*
 * Pairs an enrollment limit value with the source that imposes it: license key, project or site.
 */
namespace CymeVik.Business.SubjectsNS
{
  public class MaxEnrollment
  {
    public MaxEnrollmentSource LimitedBy { get; set; }

    public int Value { get; set; }

    public MaxEnrollment(MaxEnrollmentSource limitedBy, int value)
    {
      LimitedBy = limitedBy;
      Value = value;
    }

    public enum MaxEnrollmentSource
    {
      LicenseKey,
      Project,
      Site
    }
  }
}
