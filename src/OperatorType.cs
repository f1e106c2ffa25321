/*
 * Defines a fixed set of comparison operators as type-safe enum values, each pairing an id and
 * name with the symbol text used to write it.
 */
using CymeVik.Common.Core.Enums;

public class OperatorType : TypeSafeEnumBase<OperatorType>
{
    private readonly string _operatorSymbol;

    public string OperatorSymbol
    {
        get { return _operatorSymbol; }
    }

    public OperatorType(int id, string name, string operatorSymbol)
        : base(id, name)
    {
        _operatorSymbol = operatorSymbol;
    }

    /// <summary>
    /// AllValues carries an empty symbol, unlike the comparison operators after it.
    /// </summary>
    public static OperatorType AllValues = new OperatorType(1, "AllValues", "");
    /// <summary>
    /// The field is named Equal but the name passed to the base is "Equals", so anything matching
    /// by name must use that string.
    /// </summary>
    public static OperatorType Equal = new OperatorType(2, "Equals", "=");
    public static OperatorType NotEquals = new OperatorType(3, "NotEquals", "!=");
    public static OperatorType LessThan = new OperatorType(4, "LessThan", "<");
    public static OperatorType LessThanEquals = new OperatorType(5, "LessThanEquals", "<=");
    public static OperatorType GreaterThan = new OperatorType(6, "GreaterThan", ">");
    public static OperatorType GreaterThanEquals = new OperatorType(7, "GreaterThanEquals", ">=");
}
