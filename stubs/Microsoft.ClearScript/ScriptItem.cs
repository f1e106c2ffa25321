// Stand-in for ClearScript (namespace Microsoft.ClearScript): a script object as host code sees it, a
// DynamicObject over the object's properties (copied from the Jint interpreter). Written for this
// project from the calls its code makes; it is not the vendor's code.
using System.Collections.Generic;
using System.Dynamic;

namespace Microsoft.ClearScript
{
    internal sealed class ScriptItem : DynamicObject
    {
        private readonly IDictionary<string, object> _properties;

        public ScriptItem(IDictionary<string, object> properties)
        {
            _properties = properties;
        }

        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return _properties.Keys;
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            object value;
            if (!_properties.TryGetValue(binder.Name, out value))
            {
                result = Undefined.Value;
                return true;
            }
            var nested = value as IDictionary<string, object>;
            result = nested != null ? new ScriptItem(nested) : value;
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            _properties[binder.Name] = value;
            return true;
        }
    }
}
