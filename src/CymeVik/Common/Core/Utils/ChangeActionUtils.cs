/*
 * Maps one-letter and word change codes to ChangeAction: "I" or "Added" gives Insert, "U" or
 * "Modified" gives Update, and "D" or "Deleted" gives Delete.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Utils
{
    public static class ChangeActionUtils
    {
        public static ChangeAction Convert(string actionTaken)
        {
            // Matching is exact and case-sensitive; "i", "" or null fall to the default and give
            // None.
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
                default:
                    return ChangeAction.None;
            }
        }
    }
}
