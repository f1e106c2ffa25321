/*
 * Adds validation attributes to MVC model metadata from a per-class metadata description. For
 * every property MVC asks about, CreateMetadata copies the declared attributes and finds the
 * container type's PropertyMetadata entry through reflection. It then appends Required, AllowHtml,
 * StringLength or Range attributes that the property does not already declare, and hands the list
 * to the base provider. Only the copied list changes, so the attributes on the type itself stay as
 * they are.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using ModelMetadataExtensions;
using NLog;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Web.UI.Core.Mvc {
  public class CymeVikModelMetaDataProvider : ConventionalModelMetadataProvider {
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    public CymeVikModelMetaDataProvider(bool requireConventionAttribute)
      : base(requireConventionAttribute) {

    }

    public CymeVikModelMetaDataProvider(bool requireConventionAttribute, Type defaultResourceType)
      : base(requireConventionAttribute, defaultResourceType) {

    }

    protected override ModelMetadata CreateMetadata(IEnumerable<System.Attribute> attributes, Type containerType,
                                                    Func<object> modelAccessor, Type modelType, string propertyName) {
      List<System.Attribute> attributeList = attributes.ToList();
      // containerType is null for top-level models, which have no property entry to look up.
      if (containerType != null) {
        PropertyMetadata meta = GetMetadataProperty(containerType, propertyName);
        if (meta != null)
          AddAttributes(containerType, attributeList, meta);
      }

      return base.CreateMetadata(attributeList, containerType, modelAccessor, modelType, propertyName);
    }

    private PropertyMetadata GetMetadataProperty(Type containerType, string propertyName) {
      // The metadata class is the type of a public static Metadata field or, failing that, a
      // nested type named ClassMetadata; a container with neither gets no extra attributes.
      FieldInfo metadataField = containerType.GetField("Metadata", BindingFlags.Public | BindingFlags.Static);

      Type type = metadataField == null ? null : metadataField.FieldType;
      if (type == null) {
        type = containerType.GetNestedType("ClassMetadata");
      }

      if (type == null)
        return null;

      // Instance is static, so the object passed to GetValue is ignored; the instance holds one
      // public field per model property, named after that property.
      PropertyInfo property = type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
      object instance = property.GetValue(type, null);
      if (instance == null)
        return null;

      FieldInfo field = type.GetField(propertyName);
      if (field == null)
        return null;

      return (PropertyMetadata)field.GetValue(instance);
    }

    private static void AddAttributes(Type containerType, List<System.Attribute> attributeList,
                                      PropertyMetadata value) {

      PropertyInfo realProperty = null;
      // A property carrying a MetadataFieldAttribute with a matching Name wins over a property of
      // that name, so a model property can map to a differently named metadata entry.
      foreach (PropertyInfo prop in containerType.GetProperties()) {
        var metadataFieldAttribute = (MetadataFieldAttribute)System.Attribute.GetCustomAttribute(prop, typeof(MetadataFieldAttribute));
        if (metadataFieldAttribute != null && metadataFieldAttribute.Name == value.Name) {
          realProperty = prop;
          break;
        }
      }
      if (realProperty == null) {
        realProperty = containerType.GetProperty(value.Name);
      }

      // NotRequiredAttribute on the property overrides IsRequired, and an explicit
      // RequiredAttribute is never duplicated.
      if (System.Attribute.GetCustomAttribute(realProperty, typeof(NotRequiredAttribute)) == null &&
          value.IsRequired && !attributeList.Any(v => v is RequiredAttribute)) {

        Logger.Trace("Adding RequiredAttribute for {0}.", value.Name);
        attributeList.Add(new RequiredAttribute());
      }

      if (value.Name == "Html") {
        Logger.Trace("Adding AllowHtmlAttribute for {0}.", value.Name);
        attributeList.Add(new AllowHtmlAttribute());
      }

      if (value.Type == typeof(string) && value.Length != null && !attributeList.Any(v => v is StringLengthAttribute)) {
        var smp = (StringLengthAttribute)attributeList.SingleOrDefault(v => v is StringLengthAttribute);
        if (smp == null) {
          Logger.Trace("Adding StringLengthAttribute for {0}.", value.Name);
          attributeList.Add(new StringLengthAttribute((int)value.Length));
        }
      }

      // Bounds come from MinValue and MaxValue cast to the property's type; an explicit
      // RangeAttribute on the property takes precedence.
      if (value.Type == typeof(double) && !attributeList.Any(v => v is RangeAttribute)) {
        Logger.Trace("Adding RangeAttribute for double: {0}.", value.Name);
        attributeList.Add(new RangeAttribute((double) value.MinValue, (double) value.MaxValue));
      }

      if (value.Type == typeof(int) && !attributeList.Any(v => v is RangeAttribute)) {
        Logger.Trace("Adding RangeAttribute for int: {0}.", value.Name);
        attributeList.Add(new RangeAttribute((int) value.MinValue, (int) value.MaxValue));
      }

      if (value.Type == typeof(DateTime) && !attributeList.Any(v => v is RangeAttribute)) {
        Logger.Trace("Adding RangeAttribute for DateTime: {0}.", value.Name);
        // DateTime bounds are passed as short date strings in the current culture, which
        // RangeAttribute converts back to DateTime when validating.
        attributeList.Add(new RangeAttribute(value.Type, ((DateTime)value.MinValue).ToShortDateString(), ((DateTime)value.MaxValue).ToShortDateString()));
      }
    }
  }
}
