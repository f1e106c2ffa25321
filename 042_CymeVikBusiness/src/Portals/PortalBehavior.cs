using System;

using CymeVik.Common.Core;

namespace CymeVik.Business.Portals
{
    /// <summary>
    /// This helper class is used to package the name of a page redirect action along with a type of 
    /// condition that can be used to invoke the target action.
    /// </summary>
    public class PortalBehavior
    {
        public PortalBehavior(PortalRedirectCondition type, string action)
        {
            Type = type;
            Action = action;
        }

        /// <summary>
        /// The action name should not be fully qualified, but just a controller name and an action.
        /// </summary>
        public string Action { get; private set; }

        public PortalRedirectCondition Type { get; private set; }

        /// <summary>
        /// Expects "Condition:Action". A value with no colon throws IndexOutOfRangeException, and
        /// any text after a second colon is dropped. None is the fallback for an unrecognised
        /// condition.
        /// </summary>
        public static PortalBehavior Parse(string value)
        {
            var pieces = value.Split(':');
            var type = TypeConvert.ChangeType<PortalRedirectCondition>((object)pieces[0], PortalRedirectCondition.None);

            return new PortalBehavior(type, pieces[1]);
        }
        
        /// <summary>
        /// Produces the format Parse reads, for example "None:Home/Index".
        /// </summary>
        public override string ToString()
        {
            return Type.ToString() + ":" + Action;
        }
    }
}
