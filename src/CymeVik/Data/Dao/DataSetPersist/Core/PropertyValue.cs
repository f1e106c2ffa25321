/*
 * Pairs a reflected property with a value; both are set only by the constructor and cannot be
 * reassigned afterwards.
 */
namespace CymeVik.Data.Dao.DataSetPersist.Core
{
    using System.Reflection;

    public class PropertyValue
    {
        public PropertyInfo Property { get; private set; }

        public object Value { get; private set; }

        public PropertyValue(PropertyInfo property, object value)
        {
            Property = property;
            Value = value;
        }
    }
}
