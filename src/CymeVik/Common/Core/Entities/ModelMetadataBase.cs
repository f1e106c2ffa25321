/*
 * Keeps PropertyMetadata in a dictionary and exposes each entry as a dynamic member, so code can
 * use metadata.Name for an entry called "Name". The constructor reads every public instance field
 * of the given object and stores it under the field's name. Later additions are keyed by
 * PropertyMetadata.Name instead. Add, Remove and Rename edit the dictionary. Add throws for a key
 * already present, and Remove throws for a missing one. Dynamic reads and writes succeed only for
 * keys that already exist.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.Reflection;

namespace CymeVik.Common.Core.Entities
{
    public class ModelMetadataBase : DynamicObject
    {
        public readonly Dictionary<string, PropertyMetadata> Properties;

        public ModelMetadataBase(object instance)
        {
            Properties = new Dictionary<string, PropertyMetadata>();
            var fieldInfo = instance.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            foreach (var field in fieldInfo)
            {
                // Each public field must hold a PropertyMetadata, otherwise the cast throws; a
                // null field value is stored as null.
                var pm = (PropertyMetadata)field.GetValue(instance);
                Properties.Add(field.Name, pm);
            }
        }

        public PropertyMetadata Add(PropertyMetadata metadata)
        {
            Properties.Add(metadata.Name, metadata);
            return metadata;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return Properties.Keys;
        }

        public PropertyMetadata Remove(string fieldName)
        {
            var pm = Properties[fieldName];
            Properties.Remove(fieldName);
            return pm;
        }

        public PropertyMetadata Rename(string fieldName, string newFieldName)
        {
            // The entry is removed before it is re-added, so if the new name already exists, Add
            // throws and the old entry stays removed.
            var pm = Remove(fieldName);
            pm.Name = newFieldName;
            return Add(pm);
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            if (Properties.ContainsKey(binder.Name))
            {
                result = Properties[binder.Name];
                return true;
            }
            result = null;
            return false;
        }

        /// <summary>
        /// Returning false for an unknown name makes the dynamic call fail at runtime, so new
        /// entries can only be added through Add.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            if (Properties.ContainsKey(binder.Name))
            {
                // A value that is not a PropertyMetadata makes the cast throw.
                Properties[binder.Name] = (PropertyMetadata)value;
                return true;
            }
            return false;
        }
    }
}
