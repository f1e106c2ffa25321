namespace Cymevik.Web.UI.Captcha {
    
    /// <summary>
    /// How much line noise is applied to the captcha display
    /// </summary>
    public enum LineNoiseLevel {
        /// <summary>
        /// Zero means no line noise, and higher values add more.
        /// </summary>
        None = 0,
        Low = 1, 
        Medium = 2,
        High = 3, 
        Extreme = 4
    }
}
