/*
 * Declares three five-step scales, each ordered None through Extreme, with default integer values
 * 0 to 4.
 */
namespace Cymevik.Web.UI.Captcha
{
    public enum BackgroundNoiseLevel
    {
        None,
        Low,
        Medium,
        High,
        Extreme
    }

    public enum FontWarpFactor
    {
        None,
        Low,
        Medium,
        High,
        Extreme
    }

    public enum LineNoiseLevel
    {
        None,
        Low,
        Medium,
        High,
        Extreme
    }
}
