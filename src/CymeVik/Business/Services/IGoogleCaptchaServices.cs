using System.Threading.Tasks;

namespace CymeVik.Business.Services
{
  /// <summary>
  /// Services against Google reCaptcha API.  
  /// Helps validate a token.
  /// </summary>
  public interface IGoogleCaptchaServices
  {
    /// <summary>
    /// Verifies a human value for a token using Google reCaptcha v3 API.
    /// </summary>
    /// <param name="token">The token to verify.  If null, returns false.</param>
    /// <param name="remoteIpAddress">The visitors remote ip address.  If null, returns false.</param>
    Task<bool> Verify(string token, string remoteIpAddress);
  }
}
