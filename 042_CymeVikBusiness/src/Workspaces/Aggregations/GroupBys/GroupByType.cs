/*
 * Values are numbered implicitly: NotSet 0, Column 1, Row 2, Item 3.
 */
namespace CymeVik.Business.Workspaces.Aggregations.GroupBys {

    public enum GroupByType {
        NotSet = 0,
        Column,
        Row,
        Item
    }
}
