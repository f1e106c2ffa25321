/*
 * Holds a redirect condition paired with an action string, written as and read back from
 * "Condition:Action" text.
 */
using CymeVik.Common.Core;

namespace CymeVik.Business.Portals
{
    public class PortalBehavior
    {
        public string Action { get; private set; }
        public PortalRedirectCondition Type { get; private set; }

        public PortalBehavior(PortalRedirectCondition type, string action)
        {
            Type = type;
            Action = action;
        }

        public static PortalBehavior Parse(string value)
        {
            // Text without a colon throws IndexOutOfRangeException at split[1]; with extra colons,
            // everything after the second part is dropped.
            var split = value.Split(':');
            return new PortalBehavior(
                split[0].ChangeType<PortalRedirectCondition>(PortalRedirectCondition.None), 
                split[1]
                );
        }

        public override string ToString() { return Type + ":" + Action; }
    }
}
