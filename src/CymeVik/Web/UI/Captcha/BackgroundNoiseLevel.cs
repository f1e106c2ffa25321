namespace Cymevik.Web.UI.Captcha {

    /// <summary>
    /// Background noise level for the captcha display
    /// </summary>
    public enum BackgroundNoiseLevel {
        /// <summary>
        /// Zero means no background noise, and higher values add more.
        /// </summary>
        None = 0 ,
        Low = 1, 
        Medium = 2,
        High = 3, 
        Extreme = 4
    }
}
