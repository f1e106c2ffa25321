/*
 * Reflection helpers that work on the runtime types of the objects passed in and keep no state.
 * CopyProperties and Equals match members between two objects by name. FormatObject renders
 * readable properties as text. GetPropertyValue, SetPropertyValue and HasProperty look members up
 * by case-insensitive name. CreateObject instantiates a type through Activator, and the remaining
 * helpers return the caller's method name, a property name from a lambda, or whether a type is
 * Nullable<T>.
 */
namespace CymeVik.Common.Core.Utils
{
  using System;
  using System.Diagnostics;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Reflection;
  using System.Text;

  /// <summary>
  /// A very handy reflection based set of functions.
  /// </summary>
  public static class ReflectionUtils
  {
    public static string CurrentMethodName()
    {
      // Frame 1 is the caller of this method, so the name returned is that of the method that
      // called CurrentMethodName.
      var stackTrace = new StackFrame(1);
      return stackTrace.GetMethod().Name;
    }

    /// <summary>
    /// Properties are matched by name on the runtime types. One is copied only when the source can
    /// read it and the destination can write it under the same visibility, so read-only or missing
    /// destination properties are skipped. Values are assigned as returned, with no deep copy, and
    /// dest is returned for chaining.
    /// </summary>
    public static TDest CopyProperties<TSrc, TDest>(TSrc src, TDest dest, bool copyNonPublic = false)
    {
      BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
      if(copyNonPublic)
        bindingFlags |= BindingFlags.NonPublic;

      PropertyInfo[] properties = src.GetType().GetProperties(bindingFlags);
      Type type = dest.GetType();
      foreach(PropertyInfo info in properties)
      {
        PropertyInfo destPropInfo = type.GetProperty(info.Name, bindingFlags);
        if(destPropInfo != null && destPropInfo.GetSetMethod(copyNonPublic) != null &&
           info.GetGetMethod(copyNonPublic) != null)
        {
          object value = info.GetValue(src, null);
          destPropInfo.SetValue(dest, value, null);
        }
      }
      return dest;
    }

    /// <summary>
    /// Compares two object for functional equality. Uses reflection to 
    /// compare the two objects. Compares non-public members when includeNonPublic is set.
    /// </summary>
    /// <typeparam name="TSrc"></typeparam>
    /// <typeparam name="TDest"></typeparam>
    /// <param name="src"></param>
    /// <param name="dest"></param>
    /// <returns></returns>
    public static bool Equals<TSrc, TDest>(TSrc src, TDest dest, bool includeNonPublic = false)
    {
      BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
      if(includeNonPublic)
        bindingFlags |= BindingFlags.NonPublic;

      // Two nulls are equal and a single null is not, decided before any member is read.
      if(src == null && dest == null)
        return true;
      if(src == null || dest == null)
        return false;

      Type tDest = dest.GetType();

      // Compare all of the fields
      FieldInfo[] srcFields = src.GetType().GetFields(bindingFlags);
      FieldInfo[] destFields = tDest.GetFields(bindingFlags);
      // Differing member counts end the comparison early; after that, each source member must
      // exist by name on the destination.
      if(srcFields.Count() != destFields.Count())
        return false;

      foreach(FieldInfo srcFieldInfo in srcFields)
      {
        FieldInfo destFieldInfo = tDest.GetField(srcFieldInfo.Name, bindingFlags);
        // A destination without a field of the same name is unequal.
        if(destFieldInfo == null)
          return false;
        object srcValue = srcFieldInfo.GetValue(src);
        object destValue = destFieldInfo.GetValue(dest);

        // Values are compared with the source value's Equals, so reference types without an
        // override are equal only when they are the same instance. Debug.WriteLine names the first
        // difference in DEBUG builds only.
        if(srcValue == null && destValue != null || srcValue != null && destValue == null ||
           srcValue != null && !srcValue.Equals(destValue))
        {
          Debug.WriteLine("Difference found on property: " + srcFieldInfo.Name);
          return false;
        }
      }

      PropertyInfo[] srcProps = src.GetType().GetProperties(bindingFlags);
      PropertyInfo[] destProps = dest.GetType().GetProperties(bindingFlags);
      if(srcProps.Count() != destProps.Count())
        return false;

      foreach(PropertyInfo srcPropInfo in srcProps)
      {
        PropertyInfo destPropInfo = tDest.GetProperty(srcPropInfo.Name, bindingFlags);
        if(destPropInfo == null)
          return false;
        // Only properties the source can read under the chosen visibility are compared; the rest
        // are skipped, not counted as differences.
        if(srcPropInfo.GetGetMethod(includeNonPublic) != null)
        {
          object srcValue = srcPropInfo.GetValue(src, null);
          object destValue = destPropInfo.GetValue(dest, null);

          if(srcValue == null && destValue != null || srcValue != null && destValue == null ||
             srcValue != null && !srcValue.Equals(destValue))
          {
            Debug.WriteLine("Difference found on property: " + srcPropInfo.Name);
            return false;
          }
        }
      }
      return true;
    }

    public static T CreateObject<T>()
    {
      return (T) CreateObject(typeof (T));
    }

    public static object CreateObject(Type objectType)
    {
      try
      {
        // Needs a parameterless constructor. A MissingMethodException is rethrown with the type
        // name appended, e.g. '... : Customer'.
        return Activator.CreateInstance(objectType);
      }
      catch(MissingMethodException e)
      {
        throw new Exception(e.Message + " : " + objectType.Name);
      }
    }

    /// <summary>
    /// Non-public properties are included by default, and indexers are skipped since they cannot be
    /// read without arguments. With the default format each property becomes a line like
    /// '\tName:\tBob\r\n', and a null value prints as empty.
    /// </summary>
    public static string FormatObject(object objectToTrace, bool copyNonPublic = true, string propertyFormat = "\t{0}:\t{1}\r\n")
    {
      var builder = new StringBuilder();
      BindingFlags bindingFlags = BindingFlags.Instance | BindingFlags.Public;
      if(copyNonPublic)
        bindingFlags |= BindingFlags.NonPublic;
      PropertyInfo[] properties = objectToTrace.GetType().GetProperties(bindingFlags);
      foreach (PropertyInfo info in properties)
      {
        if (info.GetGetMethod(copyNonPublic) != null && info.GetIndexParameters().Length == 0)
        {
          object value = info.GetValue(objectToTrace, null);
          builder.AppendFormat(propertyFormat, info.Name, value);
        }
      }
      return builder.ToString();
    }

    /// <summary>
    /// type safe implementation that returns the property name 
    /// $class.GetPropertyName(x=>x.SomeProperty);
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="TReturn"></typeparam>
    /// <param name="expression"></param>
    /// <returns></returns>
    public static string GetPropertyName<T, TReturn>(Expression<Func<T, TReturn>> expression)
    {
      // The lambda body must be a direct member access such as x => x.Name; any other body fails
      // the cast.
      return ((MemberExpression) expression.Body).Member.Name;
    }

    public static T GetPropertyValue<T>(object entity, string fieldName, T defaultValue)
    {
      // Reads the raw value and passes it, with defaultValue, to TypeConvert.ChangeType for
      // conversion to T.
      return TypeConvert.ChangeType(GetPropertyValue(entity, fieldName), defaultValue);
    }

    public static object GetPropertyValue(object entity, string fieldName)
    {
      // Only public instance properties are searched, with the name matched case-insensitively. An
      // unknown name makes GetProperty return null, and the call throws NullReferenceException.
      return entity.GetType().
        GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).
        GetValue(entity, null);
    }

    public static void SetPropertyValue<T>(object entity, string fieldName, T value)
    {
      // Uses the same lookup as GetPropertyValue. The value is passed as object, so its type must
      // be assignable to the property.
      entity.GetType().
        GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase).
        SetValue(entity, value);
    }

    public static bool HasProperty(object value, string name)
    {
      // Broader than GetPropertyValue: static and non-public members count, and fields as well as
      // properties, all matched case-insensitively.
      return
        value.GetType().GetProperty(name,
                                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                    BindingFlags.Static | BindingFlags.IgnoreCase) != null ||
        value.GetType().GetField(name,
                                 BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance |
                                 BindingFlags.Static | BindingFlags.IgnoreCase) != null;
    }

    public static bool IsNullable(Type type)
    {
      // True only for a closed Nullable<T> such as int?; reference types and plain value types
      // give false.
      return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }
  }
}
