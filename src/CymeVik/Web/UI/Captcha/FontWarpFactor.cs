namespace Cymevik.Web.UI.Captcha {

    /// <summary>
    /// How much warping is applied to font characters in the captach display
    /// </summary>
    public enum FontWarpFactor {
        /// <summary>
        /// Zero means no warping, and higher values warp more.
        /// </summary>
        None = 0, 
        Low = 1, 
        Medium = 2, 
        High = 3, 
        Extreme = 4
    }

    }
