namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Whether a GET returns an entity's full model (Normal) or its summary model.
    /// </summary>
    public enum EntitySummaryType
    {
        Normal,
        Summary
    }
}
