/*
 * Shared accessors, one per global resource class, each created once when the class is first used;
 * ResourceAccessor.GetIconImagePath depends on Image.
 */
namespace CymeVik.Common.Core.Applications.Resources
{
    public static class ResourceAccessors
    {
        public static ResourceAccessor Page = new ResourceAccessor("Page");
        public static ResourceAccessor Toolbar = new ResourceAccessor("ToolbarButton");
        public static ImageResourceAccessor Image = new ImageResourceAccessor("Images");
        public static ListItemResourceAccessor ListItem = new ListItemResourceAccessor("EntityLists");
    }
}
