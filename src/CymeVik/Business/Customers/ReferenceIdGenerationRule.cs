namespace CymeVik.Business.Customers
{
    /// <summary>
    /// DoNotGenerate is 0, so it is also the default value.
    /// </summary>
    public enum ReferenceIdGenerationRule
    {
        DoNotGenerate = 0,
        Allow = 1,
        Force = 2
    }
}
