/// <summary>
/// Holds parameter-name strings, each equal to its field's name, as static fields shared by all
/// callers.
/// </summary>
public static class WebParameters
{
    public static string CustomerId = "CustomerId";

    public static string CustomerGroupName = "CustomerGroupName";

    public static string CustomerNumber = "CustomerNumber";

    public static string InstitutionName = "InstitutionName";

    public static string EntityId = "EntityId";
}
