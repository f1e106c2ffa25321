/*
 * Applies simple patch operations to an object by reflection, where each operation gives an op, a
 * property path and a string value. A dotted path is walked one segment at a time, and each
 * segment's first letter is upper-cased to match a property name. At the last segment the op is
 * applied: "replace" converts the string with DataTypeConvert to the property's type, "remove"
 * sets the property to null, and any other op or an unresolved property throws. The static Apply
 * runs a sequence of operations in order against one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CymeVik.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class PatchOperationsWithChangeReason
    {
        public string ChangeReason { get; set; }
        public IEnumerable<PatchOperationModel> Changes { get; set; }
    }

    public class PatchOperationModel
    {
        public PatchOperationModel()
        { }

        public PatchOperationModel(string op, string path, string value)
        {
            Op = op;
            Path = path;
            Value = value;
        }

        public string Op { get; set; }

        public string Path { get; set; }

        public string Value { get; set; }

        public void Apply(object dest)
        {
            Apply(dest, Path);
        }

        public void Apply(object dest, string path)
        {
            // For a dotted path this lookup finds nothing, because the name still contains dots;
            // it is looked up again below from the first segment.
            var property = dest.GetType().GetProperty(GetProperCasedName(path));
            var pathParts = path.Split('.');
            if (pathParts.Length == 1)
            {
                Apply(dest, property);
                return;
            }

            // For "subject.name", Subject is read from dest and "name" is then applied to that
            // object as Name. A null intermediate value fails in the recursive call.
            property = dest.GetType().GetProperty(GetProperCasedName(pathParts[0]));
            var subObj = property.GetValue(dest);
            var subObjPath = string.Join(".", pathParts.Skip(1).ToArray());
            Apply(subObj, subObjPath);
        }

        public static void Apply(IEnumerable<PatchOperationModel> changes, object dest)
        {
            foreach (var patch in changes)
            {
                patch.Apply(dest);
            }
        }

        private void Apply(object dest, PropertyInfo property)
        {
            if (property == null)
            {
                // The message reports the whole original Path, not the remaining sub-path, so
                // nested failures show the full path that was sent.
                throw new Exception($"Unknown Path: {{ op: {Op}, path: {Path}, value: {Value} }}");
            }

            switch (Op)
            {
                case "replace":
                    var convertedValue = DataTypeConvert.Convert(Value, property.PropertyType);
                    property.SetValue(dest, convertedValue);
                    break;
                case "remove":
                    property.SetValue(dest, null);
                    break;
                default:
                    throw new Exception($"Invalid Operation: {{ op: {Op}, path: {Path}, value: {Value} }}");
            }
        }

        private static string GetProperCasedName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            // Only the first character changes, so "lastUpdateDate" becomes "LastUpdateDate" and
            // "last_update" becomes "Last_update".
            return char.ToUpper(name[0]) + name.Substring(1);
        }
    }
}
