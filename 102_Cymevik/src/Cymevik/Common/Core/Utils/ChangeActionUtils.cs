/*
 * Maps change-action codes to ChangeAction: "I" or "Added" gives Insert, "U" or "Modified" gives
 * Update, and "D" or "Deleted" gives Delete.
 */
namespace CymeVik.Common.Core.Utils
{
    using System;
    using CymeVik.Common.Core.Enums;

    public static class ChangeActionUtils
    {
        public static ChangeAction Convert(string actionTaken)
        {
            switch (actionTaken)
            {
                case "I":
                case "Added":
                    return ChangeAction.Insert;
                case "U":
                case "Modified":
                    return ChangeAction.Update;
                case "D":
                case "Deleted":
                    return ChangeAction.Delete;
                // Anything else gives None, including null and other casing such as "added".
                default:
                    return ChangeAction.None;
            }
        }
    }
}
