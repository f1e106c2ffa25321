/*
 * Holds the id, type, code and name of a workspace entity, and maps a WorkspaceEntityType onto the
 * general EntityType enum through an extension method called as value.ToEntityType().
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Workspaces
{
    public class WorkspaceEntity
    {
        public int EntityId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public WorkspaceEntityType Type { get; set; }

        /// <summary>
        /// Arguments come as id, type, code, name, an order that differs from the property
        /// declarations; code and name are not checked.
        /// </summary>
        public WorkspaceEntity(int entityId, WorkspaceEntityType type, string code, string name)
        {
            EntityId = entityId;
            Type = type;
            Code = code;
            Name = name;
        }
    }

    public static class WorkspaceEntityTypeUtils
    {
        /// <summary>
        /// Each of File, Table, Chart, DataView and Report maps to its same-named EntityType; any
        /// other value falls through to UnKnown.
        /// </summary>
        public static EntityType ToEntityType(this WorkspaceEntityType workspaceEntityType)
        {
            switch (workspaceEntityType)
            {
                case WorkspaceEntityType.File:
                    return EntityType.File;
                case WorkspaceEntityType.Table:
                    return EntityType.Table;
                case WorkspaceEntityType.Chart:
                    return EntityType.Chart;
                case WorkspaceEntityType.DataView:
                    return EntityType.DataView;
                case WorkspaceEntityType.Report:
                    return EntityType.Report;
            }

            return EntityType.UnKnown;
        }
    }
}
