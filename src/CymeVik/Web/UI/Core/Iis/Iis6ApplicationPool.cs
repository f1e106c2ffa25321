/*
 * Plain pool record whose name callers set and read directly.
 */
namespace CymeVik.Web.UI.Core.Iis
{
    public class Iis6ApplicationPool : IIisApplicationPool
    {
        public string Name { get; set; }
    }
}
