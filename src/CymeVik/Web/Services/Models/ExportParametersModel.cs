namespace CymeVik.Web.Services.Models
{
    /// <summary>
    /// Body for a project export: the export type ("xml" when empty, "datadictionary" or "raw").
    /// </summary>
    public class ExportParametersModel
    {
        public string Type { get; set; }
    }
}
