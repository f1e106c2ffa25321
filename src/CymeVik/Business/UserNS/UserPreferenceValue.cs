/*
 * Holds one named user preference, stored as trimmed text, and tracks whether it has changed and
 * whether it may be saved. The typed properties and SetValue overloads all route through Value, so
 * trimming, blank-to-null conversion and the dirty flag apply to every kind of write.
 * ShouldPersist combines the dirty flag with the persist flag from construction. ClassMetadata is
 * a single shared instance that describes the stored fields.
 */
using CymeVik.Data.Xsd;
using System;
using System.Globalization;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.UserNS
{
  /// <summary>
  /// Summary description for UserPreference
  /// </summary>
  public sealed class UserPreferenceValue : IUserPreference
  {
    private readonly int _userId;
    private readonly int? _customerId;
    private readonly string _name;
    private string _component;
    private string _value;
    private bool _isDirty;
    private readonly bool _isPersisted;

    public UserPreferenceValue(int customerId, int userId, string component, string name, bool isPersisted)
    {
      // The customer id is kept only when UserPreferenceCategorizer classes this component and
      // name as per-customer. Otherwise the preference applies to the user across customers and
      // CustomerId is null.
      _customerId = UserPreferenceCategorizer.IsByCustomerId(component, name) ? (int?)customerId : null;
      _userId = userId;
      _component = component;
      _name = name;
      _isPersisted = isPersisted;
    }

    /// <summary>
    /// Used for values loaded from storage: they start persisted and not dirty. Their value is
    /// stored as given, without trimming.
    /// </summary>
    public UserPreferenceValue(int userPreferenceId, int customerId, int userId, string component, string name,
                               string value)
    {
      UserPreferenceId = userPreferenceId;
      _customerId = UserPreferenceCategorizer.IsByCustomerId(component, name) ? (int?)customerId : null;
      _userId = userId;
      _component = component;
      _name = name;
      _value = value;
      _isPersisted = true;
    }

    public bool ShouldPersist
    {
      // Both flags must hold, so a transient preference is never saved, however often it changes.
      get { return _isPersisted && _isDirty; }
    }

    public void ResetIsDirtyFlag()
    {
      _isDirty = false;
    }

    public void SetDirtyFlag()
    {
      _isDirty = true;
    }


    /// <summary>
    /// Clears the id and the dirty flag but keeps the value and the persist flag.
    /// </summary>
    public void SetStateToNew()
    {
      ResetIsDirtyFlag();
      UserPreferenceId = null;
    }

    public int? UserPreferenceId { get; set; }

    public int? CustomerId
    {
      get { return _customerId; }
    }

    public int UserId
    {
      get { return _userId; }
    }

    public string Component
    {
      get { return _component; }

      set { _component = value; }
    }

    public string Name
    {
      get { return _name; }
    }

    public string Value
    {
      get
      {
        // A blank stored value reads as null, the same as an unset one.
        if (!string.IsNullOrWhiteSpace(_value))
        {
          return _value;
        }

        return null;
      }

      set
      {
        // Assigning "  x " when the value is already "x" is not a change, so the dirty flag stays
        // as it was.
        var trimmedNewValue = string.IsNullOrWhiteSpace(value) ? null : value.Trim();

        if (_value != trimmedNewValue)
        {
          _isDirty = true;
          _value = trimmedNewValue;
        }
      }
    }

    public bool BooleanValue
    {
      // Unset reads as false. Any stored text other than "True" or "False" in any case makes
      // bool.Parse throw.
      get { return Value != null && bool.Parse(Value); }

      // False is stored as null rather than "False", so clearing a flag and never setting it read
      // the same.
      set { Value = !value ? null : true.ToString(); }
    }

    public DateTime DateTimeValue
    {
      set
      {
        // ToShortDateString and the later DateTime.Parse both use the current culture, so a value
        // written under one culture may fail to parse, or parse differently, under another.
        Value = value.ToShortDateString();
      }
    }

    public DateTime? DateTimeNullableValue
    {
      get { return Value != null ? (DateTime?)DateTime.Parse(Value) : null; }

      set { Value = value == null ? null : value.Value.ToShortDateString(); }
    }

    public int IntValue
    {
      // The invariant culture keeps the stored digits stable, and int.Parse in IntNullableValue
      // reads them back.
      set { Value = value.ToString(CultureInfo.InvariantCulture); }
    }

    public int? IntNullableValue
    {
      get { return Value != null ? (int?)int.Parse(Value) : null; }

      set { Value = value == null ? null : value.Value.ToString(CultureInfo.InvariantCulture); }
    }

    public string NonNullStringValue
    {
      get { return Value ?? ""; }
    }

    internal bool IsPersisted
    {
      get { return _isPersisted; }
    }

    public void SetValue(string value)
    {
      Value = value;
    }

    public void SetValue(bool value)
    {
      BooleanValue = value;
    }

    public void SetValue(DateTime value)
    {
      DateTimeValue = value;
    }

    public void SetValue(DateTime? value)
    {
      DateTimeNullableValue = value;
    }

    public void SetValue(int value)
    {
      IntValue = value;
    }

    public void SetValue(int? value)
    {
      IntNullableValue = value;
    }

    public override string ToString()
    {
      // This reads the raw field, so unlike Value it can show untrimmed text set by the loading
      // constructor.
      return "Name: " + _name + ", Value: " + _value;
    }

    public ClassMetadata Metadata
    {
      get { return ClassMetadata.Instance; }
    }

    /// <summary>
    /// A singleton with a private constructor, so every UserPreferenceValue returns the same
    /// metadata object.
    /// </summary>
    public class ClassMetadata
    {
      public static ClassMetadata Instance => _instance;

      private static readonly ClassMetadata _instance = new ClassMetadata();
      public PropertyMetadata UserPreferenceId = new PropertyMetadata("UserPreferenceId", true, null, typeof(int), false);
      public PropertyMetadata CustomerId = new PropertyMetadata("CustomerId", true, null, typeof(int), false);
      public PropertyMetadata UserId = new PropertyMetadata("UserId", true, null, typeof(int), false);
      public PropertyMetadata Component = new PropertyMetadata("Component", false, 80, typeof(string), false);
      public PropertyMetadata Name = new PropertyMetadata("Name", true, 255, typeof(string), false);
      public PropertyMetadata Value = new PropertyMetadata("Value", true, 1024, typeof(string), false);

      private ClassMetadata()
      {
      }
    }
  }
}
